/*
 * Models a line as y = a*x + b, built either from a slope and intercept or from two points. It can
 * evaluate the line, solve it for x or y, build a perpendicular through a point, and intersect it
 * with another line.
 */
using UnityEngine;

public class LineEquation {

	public float a;
	public float b;

	public LineEquation(float a, float b){
		this.a = a;
		this.b = b;
	}

	public LineEquation(Vector2 point1, Vector2 point2){
		a = (point2.y - point1.y)/(point2.x - point1.x);
		b = point1.y - a * point1.x;
	}

	public LineEquation GetPerpendicularLine(Vector2 pointOnLine){
		float ac = -1/ a;
		float bc = pointOnLine.y - ac * pointOnLine.x;
		return new LineEquation(ac, bc);
	}

	public float GetValue(Vector2 point){
		return a * point.x - point.y + b;
	}

	public float GetYFromX(float x){
		return  a * x + b;
	}
	public float GetXFromY(float y){
		return (y - b )/a;
	}

	public Vector2 GetLineEquation(){
		return new Vector2(a, b);
	}

	public Vector2 GetIntersectionPoint(LineEquation le2){
		// Equal slopes, meaning parallel or identical lines, return Vector2.zero rather than a
		// crossing point.
		if (le2.a == a) {
			return Vector2.zero;
		} else {
			float x = (le2.b - b) / (a - le2.a);
			float y = x * a + b;
			return new Vector2(x, y);
		}
	}
}
