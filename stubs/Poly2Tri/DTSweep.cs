// Stand-in for Poly2Tri's TriangulationAlgorithm, TriangulationContext, DTSweepContext and DTSweep: the
// sweep is not reimplemented; DTSweep hands the shape to NetTopologySuite and maps the triangles back.
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Triangulate.Polygon;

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
    /// Delaunay triangulator, a point set by the Delaunay builder, a constrained point set by the conforming
    /// builder. Triangle corners are the shape's own points; Steiner points the builder adds are new ones.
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
                int[] index = ((ConstrainedPointSet)t).EdgeIndex;
                LineString[] edges = new LineString[index.Length / 2];
                for (int i = 0; i < edges.Length; i++)
                {
                    edges[i] = factory.CreateLineString(new[] { Coord(t.Points[index[2 * i]]), Coord(t.Points[index[2 * i + 1]]) });
                }
                ConformingDelaunayTriangulationBuilder builder = new ConformingDelaunayTriangulationBuilder();
                builder.SetSites(factory.CreateMultiPointFromCoords(t.Points.Select(Coord).ToArray()));
                builder.Constraints = factory.CreateMultiLineString(edges);
                result = builder.GetTriangles(factory);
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
                t.Triangles.Add(new DelaunayTriangle(Find(known, c[0]), Find(known, c[1]), Find(known, c[2])));
            }
        }

        private static Coordinate Coord(TriangulationPoint p)
        {
            return new Coordinate(p.X, p.Y);
        }

        private static LinearRing Ring(GeometryFactory factory, IList<TriangulationPoint> points)
        {
            return factory.CreateLinearRing(points.Select(Coord).Append(Coord(points[0])).ToArray());
        }

        // The shape's point at c, or a new (Steiner) point kept for the next triangle that shares it.
        private static TriangulationPoint Find(Dictionary<(double, double), TriangulationPoint> known, Coordinate c)
        {
            TriangulationPoint p;
            if (!known.TryGetValue((c.X, c.Y), out p))
            {
                p = new TriangulationPoint(c.X, c.Y);
                known.Add((c.X, c.Y), p);
            }
            return p;
        }
    }
}
