/*
 * Marks a colour pie as the six-colour one.
 */
using UnityEngine;

public class ColorPie6 : ColorPiePanel
{
}
