/*
 * Marks a cake panel as part A.
 */
using UnityEngine;

public class CakePanelA : CakePanel
{
	public override CAKE_TYPE Type { get { return CAKE_TYPE.A; } }
}
