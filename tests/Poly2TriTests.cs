/*
 * Triangulates each kind of Poly2Tri input and checks how many triangles result and that every
 * corner comes from the input points. Poly builds a Polygon from a flat run of x,y values.
 */
using System.Collections.Generic;
using System.Linq;
using Poly2Tri;
using Xunit;

/// <summary>
/// P2T.Triangulate of each kind of shape; the triangles' corners are the shapes' own points.
/// </summary>
public class Poly2TriTests
{
    /// <summary>
    /// Value i pairs xy[2i] with xy[2i+1]. An odd last value is dropped by the integer division.
    /// </summary>
    private static Polygon Poly(params double[] xy)
    {
        return new Polygon(Enumerable.Range(0, xy.Length / 2).Select(i => new PolygonPoint(xy[2 * i], xy[2 * i + 1])).ToList());
    }

    [Fact]
    public void PolygonWithHole()
    {
        Polygon square = Poly(0, 0, 4, 0, 4, 4, 0, 4);
        Polygon hole = Poly(1, 1, 1, 3, 3, 3, 3, 1);
        square.AddHole(hole);
        P2T.Triangulate(square);
        // Eight points and one hole give 8 + 2·1 − 2 = 8 triangles covering the ring between the
        // two squares.
        Assert.Equal(8, square.Triangles.Count);
        Assert.All(square.Triangles.SelectMany(t => t.Points), p => Assert.Contains(p, square.Points.Concat(hole.Points)));
        // No triangle has all three corners on the hole, so none of them fills it.
        Assert.DoesNotContain(square.Triangles, t => t.Points.All(p => hole.Points.Contains(p)));
    }

    [Fact]
    public void PolygonSetOneEach()
    {
        PolygonSet set = new PolygonSet(Poly(0, 0, 1, 0, 0, 1));
        set.Add(Poly(5, 5, 6, 5, 5, 6));
        P2T.Triangulate(set);
        // A triangle yields exactly one triangle. Its corners, sorted by the polygon's own order,
        // must match the polygon's points, so the two shapes stay apart.
        Assert.All(set.Polygons, p => Assert.Equal(p.Points, Assert.Single(p.Triangles).Points.OrderBy(q => p.Points.IndexOf(q))));
    }

    [Fact]
    public void PointSetOfFour()
    {
        List<TriangulationPoint> points = new List<TriangulationPoint> { new TriangulationPoint(0, 0), new TriangulationPoint(3, 0), new TriangulationPoint(3, 2), new TriangulationPoint(0, 2) };
        PointSet set = new PointSet(points);
        P2T.Triangulate(set);
        // A rectangle's four points give two triangles, and all four points are used.
        Assert.Equal(2, set.Triangles.Count);
        Assert.Equal(points.ToHashSet(), set.Triangles.SelectMany(t => t.Points).ToHashSet());
    }

    [Fact]
    public void ConstrainedEdgeKept()
    {
        // The README's rectangle: left to itself Delaunay joins (3,0)-(0,2); the constraint keeps (0,0)-(3,2).
        List<TriangulationPoint> points = new List<TriangulationPoint> { new TriangulationPoint(0, 0), new TriangulationPoint(3, 0), new TriangulationPoint(3, 2), new TriangulationPoint(0, 2) };
        // The constraint is an index pair into points, here the diagonal from (0,0) to (3,2).
        ConstrainedPointSet set = new ConstrainedPointSet(points, new[] { 0, 2 });
        P2T.Triangulate(set);
        Assert.Equal(2, set.Triangles.Count);
        Assert.All(set.Triangles.SelectMany(t => t.Points), p => Assert.Contains(p, points));
        // Both triangles share the constrained diagonal's two ends.
        Assert.All(set.Triangles, t => Assert.True(t.Points.Contains(points[0]) && t.Points.Contains(points[2])));
    }
}
