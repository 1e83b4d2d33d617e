/*
 * Marks a burst cake panel as part C; all other behavior comes from BurstCakePanel.
 */
using UnityEngine;

/// <summary>
/// BurstCakeのアイテムパネルC
/// 
/// Rootのアイテムパネルの横のパネルで、左固定。
/// 
/// when left is destroyable, it'll be destroyed
/// 
/// 
/// </summary>
[AddComponentMenu("JMF/Panels/BurstCakePanelC")]
public class BurstCakePanelC : BurstCakePanel
{
    public override BURST_CAKE_TYPE Type {
		get {
			return BURST_CAKE_TYPE.C;
		}
	}
}
