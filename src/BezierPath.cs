using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A smooth curve through world points, each reached at its pointTime. Between two points it is a
/// cubic bezier whose handles CalculatePoints derives from the neighbouring points, so the curve
/// passes every point without a kink in speed.
/// </summary>
public class BezierPath : MonoBehaviour
{
	[System.Serializable]
	public class BezierPoint
	{
		public Vector3 p1;

		public float pointTime;

		/// <summary>
		/// Handles before and after p1, set by CalculatePoints.
		/// </summary>
		[HideInInspector]
		public Vector3 p0, p2;
	}

	public List<BezierPoint> points = new List<BezierPoint>();

	private void Awake()
	{
		CalculatePoints();
	}

	/// <summary>
	/// The velocity at a point is the step from the previous point to the next one over its time
	/// (one-sided at the ends), and each handle sits a third of the neighbouring segment's time
	/// along it. Call again after moving a point.
	/// </summary>
	public void CalculatePoints()
	{
		for (int i = 0; i < points.Count; i++)
		{
			BezierPoint prev = points[Mathf.Max(i - 1, 0)];
			BezierPoint next = points[Mathf.Min(i + 1, points.Count - 1)];
			Vector3 velocity = Vector3.zero;
			if (next.pointTime > prev.pointTime)
			{
				velocity = (next.p1 - prev.p1) / (next.pointTime - prev.pointTime);
			}
			if (i > 0)
			{
				points[i].p0 = points[i].p1 - velocity * ((points[i].pointTime - points[i - 1].pointTime) / 3f);
			}
			if (i < points.Count - 1)
			{
				points[i].p2 = points[i].p1 + velocity * ((points[i + 1].pointTime - points[i].pointTime) / 3f);
			}
		}
	}

	/// <summary>
	/// Before the first pointTime this is the first point and after the last one the last point.
	/// </summary>
	public Vector3 GetPositionByTime(float time)
	{
		if (time <= points[0].pointTime)
		{
			return points[0].p1;
		}
		for (int i = 0; i < points.Count - 1; i++)
		{
			BezierPoint a = points[i];
			BezierPoint b = points[i + 1];
			if (time < b.pointTime)
			{
				float t = (time - a.pointTime) / (b.pointTime - a.pointTime);
				float u = 1f - t;
				return u * u * u * a.p1 + 3f * u * u * t * a.p2 + 3f * u * t * t * b.p0 + t * t * t * b.p1;
			}
		}
		return points[points.Count - 1].p1;
	}
}
