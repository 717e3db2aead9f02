// Stand-in for Poly2Tri's TriangulationAlgorithm, TriangulationContext, DTSweepContext and DTSweep: the
// sweep is not reimplemented; DTSweep hands the shape to NetTopologySuite and maps the triangles back.
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Triangulate.Polygon;
using NetTopologySuite.Triangulate.QuadEdge;

namespace Poly2Tri
{
    /// <summary>
    /// The algorithms P2T can choose from.
    /// </summary>
    public enum TriangulationAlgorithm
    {
        DTSweep
    }

    /// <summary>
    /// One triangulation's state: the shape and all of its points (holes included).
    /// </summary>
    public abstract class TriangulationContext
    {
        /// <summary>The shape being triangulated.</summary>
        public ITriangulatable Triangulatable;
        /// <summary>The shape's points, holes included.</summary>
        public readonly List<TriangulationPoint> Points = new List<TriangulationPoint>();

        /// <summary>
        /// Loads the shape's points and clears its earlier triangles.
        /// </summary>
        public virtual void PrepareTriangulation(ITriangulatable t)
        {
            Triangulatable = t;
            t.Triangles.Clear();
            Points.Clear();
            Points.AddRange(t.Points);
            Polygon polygon = t as Polygon;
            if (polygon != null)
            {
                foreach (Polygon hole in polygon.Holes)
                {
                    Points.AddRange(hole.Points);
                }
            }
        }
    }

    /// <summary>
    /// The context DTSweep takes.
    /// </summary>
    public class DTSweepContext : TriangulationContext
    {
    }

    /// <summary>
    /// Triangulates a prepared context through NetTopologySuite: a polygon (with holes) by its constrained
    /// Delaunay triangulator, a point set by the Delaunay builder, a constrained point set by the Delaunay
    /// builder with edges swapped until each constraint is an edge. Triangle corners are the shape's own
    /// points.
    /// </summary>
    public static class DTSweep
    {
        public static void Triangulate(DTSweepContext tcx)
        {
            GeometryFactory factory = new GeometryFactory();
            ITriangulatable t = tcx.Triangulatable;
            Geometry result;
            if (t is Polygon)
            {
                Polygon p = (Polygon)t;
                LinearRing[] holes = p.Holes.Select(h => Ring(factory, h.Points)).ToArray();
                result = ConstrainedDelaunayTriangulator.Triangulate(factory.CreatePolygon(Ring(factory, p.Points), holes));
            }
            else if (t is ConstrainedPointSet)
            {
                DelaunayTriangulationBuilder builder = new DelaunayTriangulationBuilder();
                builder.SetSites(t.Points.Select(Coord).ToArray());
                QuadEdgeSubdivision subdivision = builder.GetSubdivision();
                int[] index = ((ConstrainedPointSet)t).EdgeIndex;
                List<LineSegment> constraints = new List<LineSegment>();
                List<QuadEdge> made = new List<QuadEdge>();
                for (int i = 0; i + 1 < index.Length; i += 2)
                {
                    LineSegment c = new LineSegment(Coord(t.Points[index[i]]), Coord(t.Points[index[i + 1]]));
                    constraints.Add(c);
                    // An edge that crosses the constraint is swapped once its two triangles make a convex
                    // quadrilateral, and waits again while it still crosses.
                    Queue<QuadEdge> crossing = new Queue<QuadEdge>(subdivision.GetEdges().Where(e => Crosses(e.ToLineSegment(), c)));
                    while (crossing.Count > 0)
                    {
                        QuadEdge e = crossing.Dequeue();
                        if (Crosses(e.ToLineSegment(), new LineSegment(e.OPrev.Dest.Coordinate, e.Sym.OPrev.Dest.Coordinate)))
                        {
                            QuadEdge.Swap(e);
                            made.Add(e);
                        }
                        if (Crosses(e.ToLineSegment(), c))
                        {
                            crossing.Enqueue(e);
                        }
                    }
                }
                // The new edges that are not (parts of) constraints are swapped back while the far corner
                // lies inside the circle of the other triangle, so the result is the constrained Delaunay one.
                bool swapped = true;
                while (swapped)
                {
                    swapped = false;
                    foreach (QuadEdge e in made.Where(e => !constraints.Any(c => On(c, e.Orig.Coordinate) && On(c, e.Dest.Coordinate))))
                    {
                        if (TrianglePredicate.IsInCircleRobust(e.Orig.Coordinate, e.Dest.Coordinate, e.Sym.OPrev.Dest.Coordinate, e.OPrev.Dest.Coordinate))
                        {
                            QuadEdge.Swap(e);
                            swapped = true;
                        }
                    }
                }
                result = subdivision.GetTriangles(factory);
            }
            else
            {
                DelaunayTriangulationBuilder builder = new DelaunayTriangulationBuilder();
                builder.SetSites(t.Points.Select(Coord).ToArray());
                result = builder.GetTriangles(factory);
            }

            Dictionary<(double, double), TriangulationPoint> known = new Dictionary<(double, double), TriangulationPoint>();
            foreach (TriangulationPoint point in tcx.Points)
            {
                known.TryAdd((point.X, point.Y), point);
            }
            for (int i = 0; i < result.NumGeometries; i++)
            {
                Coordinate[] c = result.GetGeometryN(i).Coordinates;
                t.Triangles.Add(new DelaunayTriangle(known[(c[0].X, c[0].Y)], known[(c[1].X, c[1].Y)], known[(c[2].X, c[2].Y)]));
            }
        }

        private static Coordinate Coord(TriangulationPoint p)
        {
            return new Coordinate(p.X, p.Y);
        }

        // Whether the two segments cross at a point inside both.
        private static bool Crosses(LineSegment p, LineSegment q)
        {
            return (int)p.OrientationIndex(q.P0) * (int)p.OrientationIndex(q.P1) < 0 && (int)q.OrientationIndex(p.P0) * (int)q.OrientationIndex(p.P1) < 0;
        }

        // Whether p lies on the segment, ends included.
        private static bool On(LineSegment c, Coordinate p)
        {
            return (int)c.OrientationIndex(p) == 0 && c.ProjectionFactor(p) >= 0 && c.ProjectionFactor(p) <= 1;
        }

        private static LinearRing Ring(GeometryFactory factory, IList<TriangulationPoint> points)
        {
            return factory.CreateLinearRing(points.Select(Coord).Append(Coord(points[0])).ToArray());
        }
    }
}
