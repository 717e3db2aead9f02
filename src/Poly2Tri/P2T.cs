namespace Poly2Tri
{
    /// <summary>
    /// Entry point for triangulation; every shape goes through the sweep algorithm.
    /// </summary>
    public static class P2T
    {
        private static TriangulationAlgorithm _defaultAlgorithm = TriangulationAlgorithm.DTSweep;

        /// <summary>
        /// Each polygon is triangulated on its own in a fresh context; an empty set does nothing.
        /// </summary>
        public static void Triangulate(PolygonSet ps)
        {
            foreach (Polygon p in ps.Polygons)
            {
                Triangulate(p);
            }
        }

        public static void Triangulate(Polygon p)
        {
            Triangulate(_defaultAlgorithm, p);
        }

        public static void Triangulate(ConstrainedPointSet cps)
        {
            Triangulate(_defaultAlgorithm, cps);
        }

        public static void Triangulate(PointSet ps)
        {
            Triangulate(_defaultAlgorithm, ps);
        }

        /// <summary>
        /// Create a triangulation context using the specified algorithm.
        /// </summary>
        /// <param name="algorithm">Triangulation algorithm</param>
        public static TriangulationContext CreateContext(TriangulationAlgorithm algorithm)
        {
            // The algorithm argument is ignored; a DTSweepContext is always returned, which the
            // cast in Triangulate(TriangulationContext) relies on.
            return new DTSweepContext();
        }

        /// <summary>
        /// Triangulate the specified ITriangulatable.
        /// 
        /// A Triangulatable is any instance that implements the ITriangulatable interface. 
        /// The built in poly2tri shape classes (Polygon, ConstrainedPointSet, PointSet) are Triangulatable.
        /// </summary>
        /// <param name="algorithm">Triangulation algorithm</param>
        /// <param name="t">ITriangulatable instance</param>
        public static void Triangulate(TriangulationAlgorithm algorithm, ITriangulatable t)
        {
            TriangulationContext tcx = CreateContext(algorithm);
            // Preparation loads the shape's points into the context and must precede the sweep.
            tcx.PrepareTriangulation(t);
            Triangulate(tcx);
        }

        /// <summary>
        /// Triangulate the specified triangulation context. 
        /// 
        /// This assumes that the triangulation context has already been prepared and that points have been added.
        /// (Use this when you need to re-triangulate the same polygon or perform other operations between steps.)
        /// </summary>
        /// <param name="tcx">Triangulation context to use</param>
        public static void Triangulate(TriangulationContext tcx)
        {
            // Throws InvalidCastException for any context not created as a DTSweepContext.
            DTSweep.Triangulate((DTSweepContext)tcx);
        }

        /// <summary>
        /// Will do a warmup run to let the JVM optimize the triangulation code.
        /// 
        /// This function currently does nothing in the .NET implementation and exists
        /// for compatibility with the Java library.
        /// </summary>
        public static void Warmup()
        {

        }
    }
}
