/*
 * Checks Bezier paths sampled by time. A helper builds a path whose points sit at times 0, 1, 2
 * and so on. The tests check that sampling hits each point at its time and clamps outside that
 * range, and that a controller holding several paths samples only the first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Rules
{
    public class BezierRules
    {
        public BezierRules() { TestSupport.CleanWorld(); }

        /// <summary>
        /// Points are added while the object is inactive, and it is activated only once all of them
        /// are in place.
        /// </summary>
        static BezierPath Path(params Vector3[] pointsAtWholeSeconds)
        {
            GameObject go = TestSupport.Inactive("path");
            BezierPath path = go.AddComponent<BezierPath>();
            for (int i = 0; i < pointsAtWholeSeconds.Length; i++)
                path.points.Add(new BezierPath.BezierPoint { p1 = pointsAtWholeSeconds[i], pointTime = i });
            go.SetActive(true);
            return path;
        }

        [Fact]
        public void PathPassesItsPointsAtTheirTimesAndClampsOutside()
        {
            BezierPath path = Path(new Vector3(0, 0, 0), new Vector3(10, 4, 0), new Vector3(20, 0, 0));
            // Time -1 clamps to the first point, and time 9 clamps to the last.
            Assert.True(path.GetPositionByTime(-1f) == new Vector3(0, 0, 0));
            Assert.True(path.GetPositionByTime(1f) == new Vector3(10, 4, 0));
            Assert.True(path.GetPositionByTime(9f) == new Vector3(20, 0, 0));
            Vector3 between = path.GetPositionByTime(0.5f);
            // Between (0,0) and (10,4) at t 0.5, x is the midpoint 5, while y must lie strictly
            // inside 0..4 and not at either endpoint.
            Assert.Equal(5f, between.x, 3);
            Assert.InRange(between.y, 0.1f, 3.9f);
        }

        [Fact]
        public void ControllerReadsTheFirstPath()
        {
            var controller = new GameObject("controller").AddComponent<BezierController>();
            controller.path = new List<BezierPath> { Path(Vector3.zero, Vector3.up), Path(Vector3.right, Vector3.left) };
            // At time 1 the first path gives Vector3.up, while the second path would give
            // Vector3.left.
            Assert.True(controller.GetPosByTime(1f) == Vector3.up);
        }
    }
}
