// Stand-in: the old Clipper C# API (namespace ClipperLib, Clipper 4.x/5.x) isn't served by NuGet,
// so these members, only the ones the add-in calls, hand the work on to Clipper2 (Clipper2Lib).
// No clipping or offsetting is done here.
using System.Collections.Generic;
using System.Linq;
using C2 = Clipper2Lib;

namespace ClipperLib
{
    public enum PolyType { ptSubject, ptClip }

    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor }

    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative }

    public enum JoinType { jtSquare, jtRound, jtMiter }

    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long x, long y)
        {
            X = x;
            Y = y;
        }
    }

    public class Clipper
    {
        private readonly C2.Paths64 _subjects = new C2.Paths64();
        private readonly C2.Paths64 _clips = new C2.Paths64();

        public Clipper() { }

        /// <summary>Queues the polygons as subject or clip; true when at least one has 3 or more points.</summary>
        public bool AddPolygons(List<List<IntPoint>> polygons, PolyType polyType)
        {
            if (polygons == null) return false;
            var target = polyType == PolyType.ptSubject ? _subjects : _clips;
            bool added = false;
            foreach (var poly in polygons)
            {
                if (poly == null || poly.Count < 3) continue;
                target.Add(ToPath(poly));
                added = true;
            }
            return added;
        }

        /// <summary>
        /// Runs the boolean operation and puts the result polygons in solution (cleared first).
        /// Clipper2 takes one fill rule for both sets; subjFillType is used.
        /// </summary>
        public bool Execute(ClipType clipType, List<List<IntPoint>> solution,
                            PolyFillType subjFillType, PolyFillType clipFillType)
        {
            if (solution == null) return false;
            solution.Clear();
            var engine = new C2.Clipper64();
            if (_subjects.Count > 0) engine.AddSubject(_subjects);
            if (_clips.Count > 0) engine.AddClip(_clips);
            var result = new C2.Paths64();
            bool ok = engine.Execute(ToClipType(clipType), ToFillRule(subjFillType), result);
            solution.AddRange(FromPaths(result));
            return ok;
        }

        /// <summary>True when the signed area is positive (counter-clockwise with Y up).</summary>
        public static bool Orientation(List<IntPoint> poly) => C2.Clipper.IsPositive(ToPath(poly));

        /// <summary>Signed area; positive for counter-clockwise with Y up.</summary>
        public static double Area(List<IntPoint> poly) => C2.Clipper.Area(ToPath(poly));

        /// <summary>Offsets closed polygons by delta (miter limit 2).</summary>
        public static List<List<IntPoint>> OffsetPolygons(List<List<IntPoint>> polys, double delta, JoinType jointype)
        {
            var paths = new C2.Paths64(polys.Select(ToPath));
            var result = C2.Clipper.InflatePaths(paths, delta, ToJoinType(jointype), C2.EndType.Polygon, 2.0);
            return FromPaths(result);
        }

        private static C2.Path64 ToPath(List<IntPoint> poly) =>
            new C2.Path64(poly.Select(p => new C2.Point64(p.X, p.Y)));

        private static List<List<IntPoint>> FromPaths(C2.Paths64 paths) =>
            paths.Select(path => path.Select(p => new IntPoint(p.X, p.Y)).ToList()).ToList();

        private static C2.ClipType ToClipType(ClipType ct)
        {
            switch (ct)
            {
                case ClipType.ctIntersection: return C2.ClipType.Intersection;
                case ClipType.ctUnion: return C2.ClipType.Union;
                case ClipType.ctDifference: return C2.ClipType.Difference;
                default: return C2.ClipType.Xor;
            }
        }

        private static C2.FillRule ToFillRule(PolyFillType ft)
        {
            switch (ft)
            {
                case PolyFillType.pftEvenOdd: return C2.FillRule.EvenOdd;
                case PolyFillType.pftNonZero: return C2.FillRule.NonZero;
                case PolyFillType.pftPositive: return C2.FillRule.Positive;
                default: return C2.FillRule.Negative;
            }
        }

        private static C2.JoinType ToJoinType(JoinType jt)
        {
            switch (jt)
            {
                case JoinType.jtSquare: return C2.JoinType.Square;
                case JoinType.jtRound: return C2.JoinType.Round;
                default: return C2.JoinType.Miter;
            }
        }
    }
}
