/*
 * Marks a colour pie as the five-colour one.
 */
using UnityEngine;

public class ColorPie5 : ColorPiePanel
{
}
