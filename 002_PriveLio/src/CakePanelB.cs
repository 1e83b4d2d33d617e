/*
 * Marks a cake panel as part B.
 */
using UnityEngine;

public class CakePanelB : CakePanel
{
	public override CAKE_TYPE Type { get { return CAKE_TYPE.B; } }
}
