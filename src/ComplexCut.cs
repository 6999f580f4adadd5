/*
 * Turns a polyline into a closed outline of points around it, with pointed caps at both ends.
 * Create stores the points and a base size, and GetPointsList scales that size by its multiplier.
 * For each run of three points, it intersects the two offset segment lines to get a corner. It
 * does this first on one side, then again with the offset negated. The result lists one side's
 * corners, the end cap, the other side's corners reversed, then the start cap.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Linq;
using System;


public class ComplexCut
{
	public List<Vector2D> pointsList;
	float size = 1f;

	public ComplexCut ()
	{

	}

	public static ComplexCut Create(List<Vector2D> pointsList, float size)
	{
		return new ComplexCut () {
			size = size,
			pointsList = pointsList};
	}

	public List<Vector2D> GetPointsList(float multiplier = 1f)
	{
		if (pointsList == null) {
			Debug.LogError ("Complex Cut generation issue");
			return new List<Vector2D> ();
		}

		// With size 1 and multiplier 2, corners are offset by 2 and cap points sit 4 from each
		// endpoint.
		float length = size * multiplier;
		float fatLength = 2f * length;

		List<Vector2D> pList = new List<Vector2D> (pointsList);

		// Fewer than two points gives an empty list. Exactly two skips the corner loops, so only
		// the four cap points are returned.
		if (pList.Count < 2) {
			return new List<Vector2D> ();
		}

		List<Vector2D> leftPart = new List<Vector2D> ();
		List<Vector2D> rightPart = new List<Vector2D> ();

		if (pList.Count > 2) {
			List<DoublePair2D> listDP = DoublePair2D.GetList (pList, true);
			foreach(var p in listDP)
			{
				float dir = (float)Vector2D.Atan2 (p.B, p.A);
				float dir2 = (float)Vector2D.Atan2 (p.B, p.C);

				var pA = new Vector2D (p.A);
				pA.Push (dir - Mathf.PI / 2f, length);
				var pC = new Vector2D (p.C);
				pC.Push (dir2 + Mathf.PI / 2f, length);

				// Both lines are copies of A–B and C–B shifted sideways by the same length, so
				// their crossing is the offset corner at B. A null intersection adds no corner.
				var pBtmp = new Vector2D (p.B);
				pBtmp.Push (dir - Mathf.PI / 2f, length);
				pBtmp.Push (dir, 10);

				var pB2tmp = new Vector2D (p.B);
				pB2tmp.Push (dir2 + Mathf.PI / 2f, length);
				pB2tmp.Push (dir2, 10);

				Vector2D pr = Math2D.GetPointLineIntersectLine (new Pair2D (pA, pBtmp), new Pair2D (pC, pB2tmp));
				if(pr != null)
				{
					leftPart.Add (pr);
				}
			}
			// When more than two corners were collected, the first and last are dropped.
			if(leftPart.Count > 2)
			{
				leftPart.Remove (leftPart.First ());
				leftPart.Remove (leftPart.Last ());
			}

			// Same construction with the offset negated, which puts these corners on the opposite
			// side of the polyline.
			listDP = DoublePair2D.GetList (pList, false);
			foreach(var p in listDP)
			{
				float dir = (float)Vector2D.Atan2 (p.B, p.A);
				float dir2 = (float)Vector2D.Atan2 (p.B, p.C);

				var pA = new Vector2D (p.A);
				pA.Push (dir - Mathf.PI / 2f, -length);
				var pC = new Vector2D (p.C);
				pC.Push (dir2 + Mathf.PI / 2f, -length);

				var pBtmp = new Vector2D (p.B);
				pBtmp.Push (dir - Mathf.PI / 2f, -length);
				pBtmp.Push (dir, 10);

				var pB2tmp = new Vector2D (p.B);
				pB2tmp.Push (dir2 + Mathf.PI / 2f, -length);
				pB2tmp.Push (dir2, 10);

				Vector2D pr = Math2D.GetPointLineIntersectLine (new Pair2D (pA, pBtmp), new Pair2D (pC, pB2tmp));
				if(pr != null)
				{
					rightPart.Add (pr);
				}
			}
			if(rightPart.Count > 2)
			{
				rightPart.Remove (rightPart.First ());
				rightPart.Remove (rightPart.Last ());
			}
		}
			
		List<Vector2D> ret = new List<Vector2D> ();

		foreach(var p in leftPart)
		{
			ret.Add (p);
		}
		var p1 = new Vector2D ( pList.ElementAt(pList.Count - 2));
		var p2 = new Vector2D ( pList.Last ());
		// Both cap points lie fatLength from the last point, 30 degrees either side of the
		// direction from the second-to-last point.
		p2.Push (Vector2D.Atan2 (p2, p1) - Mathf.PI / 6f, fatLength);
		ret.Add (p2);

		p2 = new Vector2D ( pList.Last ());
		p2.Push (Vector2D.Atan2 (p2, p1) + Mathf.PI / 6f, fatLength);
		ret.Add (p2);
		// Reversed so this side is walked back from the end cap toward the start.
		rightPart.Reverse ();

		foreach(var p in rightPart)
		{
			ret.Add (p);
		}

		// The start cap is built the same way from the first and second points.
		p1 = new Vector2D ( pList.ElementAt(1));
		p2 = new Vector2D ( pList.First ());
		p2.Push (Vector2D.Atan2 (p2, p1) - Mathf.PI / 6f, fatLength);
		ret.Add (p2);

		p2 = new Vector2D ( pList.First ());
		p2.Push (Vector2D.Atan2 (p2, p1) + Mathf.PI / 6f, fatLength);
		ret.Add (p2);

		return ret;
	}
}
