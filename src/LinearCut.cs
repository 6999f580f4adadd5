/*
 * Returns four points around a single cut segment, or an empty list when no pair is set. Each
 * endpoint is pushed by size times multiplier at 45 degrees either side of the segment direction.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


public class LinearCut
{
	public Pair2D pairCut;
	float size = 1f;

	public LinearCut ()
	{
		
	}

	public static LinearCut Create(Pair2D pair, float size)
	{
		return new LinearCut () {
			size = size,
			pairCut = pair};
	}

	public List<Vector2D> GetPointsList(float multiplier = 1f)
	{
		if (pairCut == null) {
			return new List<Vector2D> ();
		}

		double dir = Vector2D.Atan2 (pairCut.A, pairCut.B);
		var pA = pairCut.A.Copy ();
		var pA2 = pairCut.A.Copy ();
		var pB = pairCut.B.Copy ();
		var pB2 = pairCut.B.Copy ();

		pA.Push (dir + Mathf.PI / 4f, size * multiplier);
		pA2.Push (dir - Mathf.PI / 4f, size * multiplier);
		// Adding PI turns B's offsets half a turn, so they point away from A's side.
		pB.Push (dir + Mathf.PI / 4f + Mathf.PI, size * multiplier);
		pB2.Push (dir - Mathf.PI / 4f + Mathf.PI, size * multiplier);

		List<Vector2D> ret = new List<Vector2D> ();
		ret.Add (pA);
		ret.Add (pA2);
		ret.Add (pB);
		ret.Add (pB2);

		return ret;
	}

}
