/*
 * Marks a cake panel as part C.
 */
using UnityEngine;

public class CakePanelC : CakePanel
{
	public override CAKE_TYPE Type { get { return CAKE_TYPE.C; } }
}
