// Stand-in for Poly2Tri's shapes (ITriangulatable, Polygon, PolygonSet, PointSet, ConstrainedPointSet):
// they hold points and receive triangles; DTSweep hands the triangulation to NetTopologySuite.
using System.Collections.Generic;

namespace Poly2Tri
{
    /// <summary>
    /// A shape P2T can triangulate: its points in, its triangles out.
    /// </summary>
    public interface ITriangulatable
    {
        IList<TriangulationPoint> Points { get; }
        IList<DelaunayTriangle> Triangles { get; }
    }

    /// <summary>
    /// A set of points, triangulated as a plain Delaunay triangulation.
    /// </summary>
    public class PointSet : ITriangulatable
    {
        public IList<TriangulationPoint> Points { get; private set; }
        public IList<DelaunayTriangle> Triangles { get; private set; }

        public PointSet(List<TriangulationPoint> points)
        {
            Points = new List<TriangulationPoint>(points);
            Triangles = new List<DelaunayTriangle>();
        }
    }

    /// <summary>
    /// A point set whose result keeps the given edges (pairs of point indices in index).
    /// </summary>
    public class ConstrainedPointSet : PointSet
    {
        internal readonly int[] EdgeIndex;

        public ConstrainedPointSet(List<TriangulationPoint> points, int[] index) : base(points)
        {
            EdgeIndex = index;
        }
    }

    /// <summary>
    /// A simple polygon (its outline in Points) with holes.
    /// </summary>
    public class Polygon : ITriangulatable
    {
        public IList<TriangulationPoint> Points { get; private set; }
        public IList<DelaunayTriangle> Triangles { get; private set; }
        /// <summary>Holes added with AddHole.</summary>
        public readonly List<Polygon> Holes = new List<Polygon>();

        public Polygon(IEnumerable<PolygonPoint> points)
        {
            Points = new List<TriangulationPoint>(points);
            Triangles = new List<DelaunayTriangle>();
        }

        public void AddHole(Polygon hole)
        {
            Holes.Add(hole);
        }
    }

    /// <summary>
    /// Polygons triangulated one by one.
    /// </summary>
    public class PolygonSet
    {
        /// <summary>The polygons added.</summary>
        public readonly List<Polygon> Polygons = new List<Polygon>();

        public PolygonSet()
        {
        }

        public PolygonSet(Polygon poly)
        {
            Polygons.Add(poly);
        }

        public void Add(Polygon p)
        {
            Polygons.Add(p);
        }
    }
}
