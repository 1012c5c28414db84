/*
 * Tests for PlatformPoint, the pieces of a trail laid by Program.LayTrail. They check which points
 * are first and last, where the default Bezier handles are placed, how a removed handle comes back
 * at the position recorded while gizmos were drawn, and how the curve between two points is
 * sampled and drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrailTests : SceneTest
{
    [Fact]
    public void PointsKnowFirstAndLastAndGetHandlesAtTheirDefaults()
    {
        PlatformPoint[] points = Program.LayTrail();
        // The trail has three points, and only the first and the last are flagged as such.
        Assert.Equal(new[] { true, false, false }, points.Select(point => point.IsFirst));
        Assert.Equal(new[] { false, false, true }, points.Select(point => point.IsLast));
        // The first point gets only a start handle, placed at (1, 5, 0). The second point's end
        // handle is placed at (-1, 5, 0), and its BezierHelper has ID 1.
        PlatformPoint.BezierHandle start = points[0].GetHandle(), end = points[1].GetHandle();
        Assert.True(start.startTangent.localPosition == new Vector3(1, 5, 0));
        Assert.True(start.endTangent == null);
        Assert.True(end.endTangent.localPosition == new Vector3(-1, 5, 0));
        Assert.Equal(1, end.endTangent.GetComponent<BezierHelper>().ID);

        // A point below an in-between object still belongs to the builder's trail.
        var group = new GameObject("Group");
        // The group shares the trail's parent, so the nested point created under it counts as part
        // of the same trail. After both points are checked again, the nested point is last and
        // points[2] is not.
        group.transform.parent = points[0].transform.parent;
        PlatformPoint nested = PlatformPoint.CreatePoint(3, group.transform).GetComponent<PlatformPoint>();
        nested.CheckForFirstOrLast();
        points[2].CheckForFirstOrLast();
        Assert.True(nested.IsLast);
        Assert.False(points[2].IsLast);
    }

    [Fact]
    public void RemovedHandleComesBackWhereGizmosLastSawIt()
    {
        PlatformPoint point = Program.LayTrail()[0];
        PlatformPoint.BezierHandle handle = point.GetHandle();
        handle.startTangent.localPosition = new Vector3(2, 3, 0);
        Printed();
        // Drawing gizmos prints the point's icon and records the start handle's local position in
        // handle.start. LoadStartHandle later rebuilds the removed handle from that value.
        point.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal(new[] { "[Gizmos] icon Point1 at (0.0, 0.0, 0.0)" }, Printed());
        Assert.True(handle.start == new Vector3(2, 3, 0));

        point.RemoveStartHandle();
        Assert.True(handle.startTangent == null);
        point.LoadStartHandle();
        Assert.True(handle.startTangent.localPosition == new Vector3(2, 3, 0));
    }

    [Fact]
    public void CurveIsSampledFromTheFirstStepToTheEndPointAndDrawnInRed()
    {
        PlatformPoint[] points = Program.LayTrail();
        Vector3 start = points[0].transform.position, startHandle = points[0].GetHandle().startTangent.position;
        Vector3 end = points[1].transform.position, endHandle = points[1].GetHandle().endTangent.position;
        Vector3[] curve = points[0].GetBezierPoints(end, endHandle);
        // There are 20 samples at t = 1/20, 2/20, up to 1. The start point itself is not sampled,
        // and the last sample equals the end point exactly.
        Assert.Equal(20, curve.Length);
        Assert.True(curve[19] == end);
        // At t = 1/20 the weights are (1-t)^3, 3(1-t)^2 t, 3(1-t) t^2 and t^3.
        Assert.True(curve[0] == 0.857375f * start + 0.135375f * startHandle + 0.007125f * endHandle + 0.000125f * end);

        Printed();
        PlatformPoint.DrawBezier(curve);
        string[] lines = Printed();
        // DrawBezier draws one line between each pair of neighbouring samples, so 20 samples give
        // 19 lines, all in red.
        Assert.Equal(19, lines.Length);
        Assert.All(lines, line => Assert.EndsWith(" in " + Color.red, line));
    }
}
