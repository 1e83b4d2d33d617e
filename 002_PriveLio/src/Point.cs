/*
 * A cell's place on the board: X counts columns from the left, Y rows from the bottom. A value,
 * so a copy can be moved without moving the cell; x and y are the same two numbers.
 */
using System;

public struct Point : IEquatable<Point>
{
	public int x;
	public int y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public int X { get { return x; } set { x = value; } }
	public int Y { get { return y; } set { y = value; } }

	public static bool operator ==(Point a, Point b) { return a.x == b.x && a.y == b.y; }
	public static bool operator !=(Point a, Point b) { return !(a == b); }
	public bool Equals(Point other) { return this == other; }
	public override bool Equals(object obj) { return obj is Point && this == (Point)obj; }
	public override int GetHashCode() { return x * 31 + y; }
	public override string ToString() { return string.Format("({0},{1})", x, y); }
}
