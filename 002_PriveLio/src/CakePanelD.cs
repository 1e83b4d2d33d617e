/*
 * Marks a cake panel as part D.
 */
using UnityEngine;

public class CakePanelD : CakePanel
{
	public override CAKE_TYPE Type { get { return CAKE_TYPE.D; } }
}
