/*
 * Marks a burst cake panel as part A.
 */
using UnityEngine;

/// <summary>
/// BurstCakeのアイテムパネルA
/// 
/// Rootのアイテムパネルであり、横のBurstCakePanelBの木や上のBurstCakePanelAの木が
/// すべて破壊されると、自分も破壊される特徴を持つ
/// </summary>
[AddComponentMenu("JMF/Panels/BurstCakePanelA")]
public class BurstCakePanelA : BurstCakePanel
{
	public override BURST_CAKE_TYPE Type {
		get {
			return BURST_CAKE_TYPE.A;
		}
	}

    /// <summary>
    /// An empty override, so destroying part A runs nothing at this level.
    /// </summary>
    protected override void OnPanelDestroy(BoardPanel bp)
    {
    }
}
