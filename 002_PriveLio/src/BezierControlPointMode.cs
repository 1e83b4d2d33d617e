/// <summary>
/// Names a Bezier spline's control point modes: Free 0, Aligned 1, Mirrored 2.
/// </summary>
public enum BezierControlPointMode
{
	Free,
	Aligned,
	Mirrored
}
