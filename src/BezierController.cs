using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds bezier paths; positions are read from the first one.
/// </summary>
public class BezierController : MonoBehaviour
{
	public List<BezierPath> path = new List<BezierPath>();

	public Vector3 GetPosByTime(float time)
	{
		return path[0].GetPositionByTime(time);
	}
}
