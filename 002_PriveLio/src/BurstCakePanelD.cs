/*
 * Marks a burst cake panel as part D; all other behavior comes from BurstCakePanel.
 */
using UnityEngine;

/// <summary>
/// BurstCakeのアイテムパネルD
/// 
/// Rootのアイテムパネルの横のパネルで、右固定。
/// 
/// when right is destroyable, it'll be destroyed
/// 
/// 
/// </summary>
[AddComponentMenu("JMF/Panels/BurstCakePanelD")]
public class BurstCakePanelD : BurstCakePanel
{
    public override BURST_CAKE_TYPE Type {
		get {
			return BURST_CAKE_TYPE.D;
		}
	}
}
