// Stand-in for Poly2Tri's TriangulationPoint, PolygonPoint and DelaunayTriangle: the points a shape is
// made of and the triangles a caller reads; the triangulation itself is NetTopologySuite's (DTSweep.cs).
namespace Poly2Tri
{
    /// <summary>
    /// A point of a shape, or one added by the triangulation.
    /// </summary>
    public class TriangulationPoint
    {
        /// <summary>Coordinates.</summary>
        public double X, Y;

        public TriangulationPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }

    /// <summary>
    /// A point of a polygon's outline or hole.
    /// </summary>
    public class PolygonPoint : TriangulationPoint
    {
        public PolygonPoint(double x, double y) : base(x, y)
        {
        }
    }

    /// <summary>
    /// One triangle of a result; its three points, counter-clockwise, are the shape's own point objects.
    /// </summary>
    public class DelaunayTriangle
    {
        /// <summary>The corners, [0..2].</summary>
        public readonly TriangulationPoint[] Points;

        public DelaunayTriangle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c)
        {
            bool clockwise = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X) < 0;
            Points = clockwise ? new[] { a, c, b } : new[] { a, b, c };
        }
    }
}
