/*
 * Marks a burst cake panel as part B; all other behavior comes from BurstCakePanel.
 */
using UnityEngine;

/// <summary>
/// BurstCakeのアイテムパネルB
/// 
/// Rootのアイテムパネルの横のパネルで、下固定。
/// 
/// when right is destroyable, it'll be destroyed
/// 
/// 
/// </summary>
[AddComponentMenu("JMF/Panels/BurstCakePanelB")]
public class BurstCakePanelB : BurstCakePanel
{
    public override BURST_CAKE_TYPE Type {
		get {
			return BURST_CAKE_TYPE.B;
		}
	}
}
