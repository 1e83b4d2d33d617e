/*
 * Line offset choices Centered, Inner and Outer in the SeltaVex namespace. Centered is 0 and so the
 * default.
 */
namespace SeltaVex
{
	public enum LineOffset
	{
		Centered,
		Inner,
		Outer
	}
}
