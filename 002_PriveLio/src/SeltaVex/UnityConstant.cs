/*
 * The game's holder of engine constants in the SeltaVex namespace. ItemButton.cs names it through
 * a using alias and reads nothing from it.
 */
namespace SeltaVex
{
	public static class UnityConstant
	{
	}
}
