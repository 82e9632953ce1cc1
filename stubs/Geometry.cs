// Stand-in for Dynamo's geometry library, whose kernel belongs to the host. It handles flat
// shapes with straight edges only: a curve is a chain of points, a surface a list of closed loops
// (the first its outer boundary, the others openings), and every figure is computed from them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public abstract class Geometry : IDisposable
    {
        internal abstract IEnumerable<Point> Corners { get; }

        /// <summary>The host's kernel frees its native object here; this stand-in holds none.</summary>
        public void Dispose() { }

        public BoundingBox BoundingBox => new(Corners);
    }

    public class BoundingBox
    {
        internal BoundingBox(IEnumerable<Point> points)
        {
            MinPoint = Point.ByCoordinates(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z));
            MaxPoint = Point.ByCoordinates(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z));
        }

        public Point MinPoint { get; }
        public Point MaxPoint { get; }
    }

    public class Point : Geometry
    {
        private const double Tolerance = 1e-6;

        private Point(double x, double y, double z) => (X, Y, Z) = (x, y, z);

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        internal override IEnumerable<Point> Corners => new[] { this };

        public static Point ByCoordinates(double x, double y, double z) => new(x, y, z);
        public bool IsAlmostEqualTo(Point other) => Distance(this, other) <= Tolerance;
        internal static double Distance(Point a, Point b)
            => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y) + (a.Z - b.Z) * (a.Z - b.Z));
    }

    public class Curve : Geometry
    {
        internal Curve(IReadOnlyList<Point> vertices) => Vertices = vertices;

        internal IReadOnlyList<Point> Vertices { get; }
        internal override IEnumerable<Point> Corners => Vertices;
        internal bool IsClosed => Vertices.Count > 3 && Vertices[0].IsAlmostEqualTo(Vertices[^1]);
        internal double Length => Vertices.Zip(Vertices.Skip(1), Point.Distance).Sum();

        public bool IsAlmostEqualTo(Curve other)
            => Vertices.Count == other.Vertices.Count && Vertices.Zip(other.Vertices).All(p => p.First.IsAlmostEqualTo(p.Second));
    }

    public class Line : Curve
    {
        private Line(Point start, Point end) : base(new[] { start, end }) { }

        public static Line ByStartPointEndPoint(Point startPoint, Point endPoint) => new(startPoint, endPoint);
    }

    public class PolyCurve : Curve
    {
        private PolyCurve(IReadOnlyList<Point> vertices) : base(vertices) { }

        /// <summary>
        /// Chains the curves where their ends meet within joinTolerance, in any order and turning
        /// those that run the other way; null where they do not make one chain.
        /// </summary>
        public static PolyCurve ByJoinedCurves(IEnumerable<Curve> curves, double joinTolerance, bool trimCurves)
        {
            var rest = curves.ToList();
            var chain = rest[0].Vertices.ToList();
            rest.RemoveAt(0);
            var turned = false;
            while (rest.Count > 0)
            {
                bool Meets(Point p) => Point.Distance(p, chain[^1]) <= joinTolerance;
                var next = rest.FirstOrDefault(c => Meets(c.Vertices[0]) || Meets(c.Vertices[^1]));
                if (next is null)
                {
                    // Nothing more meets this end: grow the chain from its other end, once.
                    if (turned) return null;
                    chain.Reverse();
                    turned = true;
                    continue;
                }

                rest.Remove(next);
                chain.AddRange((Meets(next.Vertices[0]) ? next.Vertices : next.Vertices.Reverse()).Skip(1));
            }

            return new PolyCurve(chain);
        }
    }

    public class Surface : Geometry
    {
        private readonly IReadOnlyList<Curve> _loops;

        private Surface(IReadOnlyList<Curve> loops) => _loops = loops;

        public double Area => LoopArea(_loops[0]) - _loops.Skip(1).Sum(LoopArea);
        public double Perimeter => _loops.Sum(l => l.Length);
        public Face[] Faces => new[] { new Face(_loops) };
        internal override IEnumerable<Point> Corners => _loops[0].Vertices;

        public static Surface ByPatch(Curve closedCurve)
            => closedCurve.IsClosed ? new(new[] { closedCurve }) : throw new ArgumentException("The curve is not closed.");

        /// <summary>A new surface bounded by the first loop, each further loop an opening in it.</summary>
        public Surface TrimWithEdgeLoops(IEnumerable<PolyCurve> loops) => new(loops.Select(l => ByPatch(l)._loops[0]).ToList());

        // Half the length of the sum of the edges' cross products, for a flat loop in any plane.
        private static double LoopArea(Curve loop)
        {
            double x = 0, y = 0, z = 0;
            foreach (var (a, b) in loop.Vertices.Zip(loop.Vertices.Skip(1)))
            {
                x += a.Y * b.Z - a.Z * b.Y;
                y += a.Z * b.X - a.X * b.Z;
                z += a.X * b.Y - a.Y * b.X;
            }

            return Math.Sqrt(x * x + y * y + z * z) / 2;
        }
    }

    public class Face
    {
        internal Face(IReadOnlyList<Curve> loops) => Loops = loops.Select((l, i) => new Loop(l, i == 0)).ToArray();

        public Loop[] Loops { get; }
    }

    public class Loop
    {
        internal Loop(Curve curve, bool isExternal)
        {
            IsExternal = isExternal;
            CoEdges = curve.Vertices.Zip(curve.Vertices.Skip(1), (a, b) => new CoEdge(Line.ByStartPointEndPoint(a, b))).ToArray();
        }

        public bool IsExternal { get; }
        public CoEdge[] CoEdges { get; }
    }

    public class CoEdge
    {
        internal CoEdge(Curve curve) => Edge = new Edge(curve);

        public Edge Edge { get; }
    }

    public class Edge
    {
        internal Edge(Curve curve) => CurveGeometry = curve;

        public Curve CurveGeometry { get; }
    }
}
