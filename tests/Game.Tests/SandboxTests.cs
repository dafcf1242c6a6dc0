using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Line prototypes and debug helpers, through the Sandbox scene.</summary>
public class SandboxTests : GameTest
{
    [Fact]
    public void DragOnTheCanvasDrawsLines()
    {
        Play("Sandbox", "drag 480 540 560 700 0.2");

        Line line = Find<Line>("Line(Clone)");
        Vector2[] points = line.GetComponent<EdgeCollider2D>().points;
        Assert.True(points.Length >= 3);
        Assert.All(points.Zip(points.Skip(1)), pair => Assert.True(Vector2.Distance(pair.First, pair.Second) > 0.1f));
        Assert.Equal(points.Length, line.GetComponent<LineRenderer>().positionCount);

        LineRenderer brushLine = Find<LineRenderer>("Brush Line(Clone)");
        Assert.True(brushLine.positionCount > 3);
        Assert.Equal(new Vector3(-4.44f, 0, 0).x, brushLine.GetPosition(0).x, 2);
    }

    [Fact]
    public void APlayerHitEndsTheLine()
    {
        // Over the Player area the line ends; coming back while held does not resume it.
        Play("Sandbox", "mouse 480 540\ndown Mouse0\nframes 1\nmouse 700 540\nframes 1\nmouse 1500 540\nframes 1\nmouse 600 540\nframes 1\nup Mouse0\nframes 1");
        Assert.Equal(2, Find<EdgeCollider2D>("Line(Clone)").points.Length);

        // Released off every collider, both lines end: a drag onto the canvas from outside adds to
        // neither, and Brush has no line to add to.
        Play("Sandbox", "frames 1\nmouse 480 540\ndown Mouse0\nframes 1\nmouse 500 600\nframes 1\nmouse 960 540\nframes 1\nup Mouse0\nframes 1\n"
            + "down Mouse0\nframes 1\nmouse 600 700\nframes 1\nup Mouse0\nframes 1");
        Assert.Equal(2, Find<EdgeCollider2D>("Line(Clone)").points.Length);
        Assert.Equal(4, Find<LineRenderer>("Brush Line(Clone)").positionCount);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ResolutionIsLoggedEachFrameAndTheCameraGizmoFollowsItsProjection()
    {
        Play("Sandbox", "screen 3840 2160\nframes 3\ngizmos");
        Assert.Equal(3, Count("3840 x 2160 @ 60Hz"));
        Assert.Equal(1, Count("Gizmo wire cube"));

        Find<Camera>("Gizmo Camera").orthographic = false;
        Play(null, "gizmos");
        Assert.Equal(1, Count("Gizmo frustum"));
        Assert.Contains(Engine.Output, l => l.Contains("fov 60.0, near 0.30, far 1000.00, aspect 1.778"));
    }
}
