/*
 * Solves a*x^2 + b*x + c = 0 over the reals, returning null when no root exists.
 */
using UnityEngine;

public class QuadraticEquation {

	public float a;
	public float b;
	public float c;

	public QuadraticEquation(float a, float b, float c){
		this.a = a;
		this.b = b;
		this.c = c;
	}

	public float[] FindRoot(){
		float x0 = 0f, x1 = x0, x2 = x0;
		float delta = b * b - 4 * a * c;
		// When a is 0 the equation is treated as linear. If b is 0 and c is nonzero it returns
		// null; otherwise x = -c/b, so b = 2 and c = 4 give -2.
		if (a == 0) {
			if (b == 0 && c != 0) {
				return null;
			}
			x0 = -c / b;
			return new float[] { x0 };
		} else {
			if (delta < 0) {
				return null;
			}
			if (delta == 0) {
				x0 = -b / (2 * a);
				return new float[] { x0 };
			} else {
				// Two roots come back with the minus-sqrt root first; for example, x*x - 1 gives
				// delta 4 and the array {-1, 1}.
				x2 = (-b - Mathf.Sqrt (delta)) / (2 * a);
				x1 = (-b + Mathf.Sqrt (delta)) / (2 * a);
				return new float[] { x2, x1 };
			}
		}
	}
}
