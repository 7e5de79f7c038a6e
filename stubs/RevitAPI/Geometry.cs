// Stand-in for Revit (RevitAPI.dll): points, transforms, curves and the plain solids and faces the
// add-in reads. Real vector math; no solid modelling beyond prisms and boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Immutable point or vector in decimal feet.</summary>
    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public static XYZ Zero { get; } = new XYZ(0, 0, 0);
        public static XYZ BasisX { get; } = new XYZ(1, 0, 0);
        public static XYZ BasisY { get; } = new XYZ(0, 1, 0);
        public static XYZ BasisZ { get; } = new XYZ(0, 0, 1);
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double b) => new XYZ(a.X * b, a.Y * b, a.Z * b);
        public static XYZ operator /(XYZ a, double b) => new XYZ(a.X / b, a.Y / b, a.Z / b);

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;
        public XYZ CrossProduct(XYZ source) => new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public double DistanceTo(XYZ source) => (this - source).GetLength();
        public bool IsAlmostEqualTo(XYZ source, double tolerance) => DistanceTo(source) <= tolerance;

        public XYZ Normalize()
        {
            double length = GetLength();
            return length < 1e-12 ? Zero : this / length;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z);
    }

    public class UV
    {
        public UV(double u, double v) { U = u; V = v; }
        public double U { get; }
        public double V { get; }
    }

    public class BoundingBoxUV
    {
        public BoundingBoxUV(double minU, double minV, double maxU, double maxV) { Min = new UV(minU, minV); Max = new UV(maxU, maxV); }
        public UV Min { get; }
        public UV Max { get; }
    }

    /// <summary>Min and Max are in the coordinates of Transform (local to model).</summary>
    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;

        internal BoundingBoxXYZ Copy() => new BoundingBoxXYZ { Min = Min, Max = Max, Transform = Transform.Copy() };

        internal static BoundingBoxXYZ Around(IEnumerable<XYZ> points)
        {
            var list = points.ToList();
            return new BoundingBoxXYZ
            {
                Min = new XYZ(list.Min(p => p.X), list.Min(p => p.Y), list.Min(p => p.Z)),
                Max = new XYZ(list.Max(p => p.X), list.Max(p => p.Y), list.Max(p => p.Z))
            };
        }
    }

    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint) { MinimumPoint = minimumPoint; MaximumPoint = maximumPoint; }
        public XYZ MinimumPoint { get; }
        public XYZ MaximumPoint { get; }
    }

    /// <summary>Affine map: OfPoint(p) = Origin + BasisX·x + BasisY·y + BasisZ·z.</summary>
    public class Transform
    {
        public static Transform Identity => new Transform();
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;

        internal Transform Copy() => new Transform { Origin = Origin, BasisX = BasisX, BasisY = BasisY, BasisZ = BasisZ };

        internal static Transform Frame(XYZ origin, XYZ x, XYZ y, XYZ z) => new Transform { Origin = origin, BasisX = x, BasisY = y, BasisZ = z };

        public static Transform CreateRotation(XYZ axis, double angle)
        {
            XYZ u = axis.Normalize();
            XYZ Rotate(XYZ v) => v * Math.Cos(angle) + u.CrossProduct(v) * Math.Sin(angle) + u * (u.DotProduct(v) * (1 - Math.Cos(angle)));
            return new Transform { BasisX = Rotate(XYZ.BasisX), BasisY = Rotate(XYZ.BasisY), BasisZ = Rotate(XYZ.BasisZ) };
        }

        public XYZ OfVector(XYZ vec) => BasisX * vec.X + BasisY * vec.Y + BasisZ * vec.Z;
        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);

        /// <summary>this.Multiply(right) applies right first, then this.</summary>
        public Transform Multiply(Transform right) => new Transform
        {
            Origin = OfPoint(right.Origin),
            BasisX = OfVector(right.BasisX),
            BasisY = OfVector(right.BasisY),
            BasisZ = OfVector(right.BasisZ)
        };

        public Transform Inverse
        {
            get
            {
                double det = BasisX.DotProduct(BasisY.CrossProduct(BasisZ));
                if (Math.Abs(det) < 1e-12) throw new Exceptions.InvalidOperationException("The transform is not invertible.");
                // Rows of the inverse linear part are the reciprocal basis vectors.
                XYZ r0 = BasisY.CrossProduct(BasisZ) / det, r1 = BasisZ.CrossProduct(BasisX) / det, r2 = BasisX.CrossProduct(BasisY) / det;
                var inverse = new Transform { BasisX = new XYZ(r0.X, r1.X, r2.X), BasisY = new XYZ(r0.Y, r1.Y, r2.Y), BasisZ = new XYZ(r0.Z, r1.Z, r2.Z) };
                inverse.Origin = -inverse.OfVector(Origin);
                return inverse;
            }
        }
    }

    public class TransformWithBoundary
    {
        private readonly Transform transform;
        internal TransformWithBoundary(Transform transform) { this.transform = transform; }
        public Transform GetModelToProjectionTransform() => transform.Copy();
    }

    public class GeometryObject { }

    public abstract class Curve : GeometryObject
    {
        public abstract double Length { get; }
        public abstract XYZ GetEndPoint(int index);
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public abstract Curve CreateReversed();
        public abstract IList<XYZ> Tessellate();
        internal abstract Curve Transformed(Transform transform);
    }

    public class Line : Curve
    {
        /// <summary>Revit's short-curve tolerance in feet (about 0.8 mm).</summary>
        internal const double ShortCurveTolerance = 0.00256;
        private readonly XYZ start, end;

        private Line(XYZ start, XYZ end) { this.start = start; this.end = end; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new Exceptions.ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2);
        }

        public XYZ Direction => (end - start).Normalize();
        public override double Length => start.DistanceTo(end);
        public override XYZ GetEndPoint(int index) => index == 0 ? start : index == 1 ? end : throw new ArgumentOutOfRangeException(nameof(index));
        public override XYZ Evaluate(double parameter, bool normalized) => start + (end - start) * (normalized ? parameter : parameter / Length);
        public override Curve CreateReversed() => new Line(end, start);
        public override IList<XYZ> Tessellate() => new List<XYZ> { start, end };
        internal override Curve Transformed(Transform transform) => new Line(transform.OfPoint(start), transform.OfPoint(end));
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (Curve c in curves) loop.Append(c);
            return loop;
        }

        /// <summary>Each curve must start where the previous one ends.</summary>
        public void Append(Curve curve)
        {
            if (curves.Count > 0 && curves[curves.Count - 1].GetEndPoint(1).DistanceTo(curve.GetEndPoint(0)) > Line.ShortCurveTolerance)
                throw new Exceptions.ArgumentException("The curve is not contiguous with the loop.");
            curves.Add(curve);
        }

        internal bool IsClosed => curves.Count > 2 && curves[curves.Count - 1].GetEndPoint(1).DistanceTo(curves[0].GetEndPoint(0)) <= Line.ShortCurveTolerance;

        internal CurveLoop Transformed(Transform transform) => Create(curves.Select(c => c.Transformed(transform)).ToList());

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CurveArray : IEnumerable
    {
        private readonly List<Curve> curves = new List<Curve>();
        public void Append(Curve curve) => curves.Add(curve);
        public IEnumerator GetEnumerator() => curves.GetEnumerator();
    }

    public class GeometryElement : IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;
        internal GeometryElement(IEnumerable<GeometryObject> objects) { this.objects = objects.ToList(); }
        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement symbol;
        private readonly Transform transform;
        internal GeometryInstance(GeometryElement symbol, Transform transform) { this.symbol = symbol; this.transform = transform; }
        public GeometryElement GetSymbolGeometry() => symbol;
        /// <summary>
        /// Only the Solid objects of the symbol geometry are carried over, moved by the instance
        /// transform. Curves, faces and nested instances are dropped, whereas Revit's
        /// GetInstanceGeometry returns all of the symbol's geometry objects in model coordinates.
        /// </summary>
        public GeometryElement GetInstanceGeometry() => new GeometryElement(symbol.OfType<Solid>().Select(s => s.Transformed(transform)));
    }

    public class Mesh
    {
        internal Mesh(IList<XYZ> vertices) { Vertices = vertices; }
        public IList<XYZ> Vertices { get; }
    }

    public class Face : GeometryObject
    {
        internal Face(IList<XYZ> polygon, Reference reference) { Polygon = polygon; Reference = reference; }
        internal IList<XYZ> Polygon { get; }
        public Reference Reference { get; }
        /// <summary>
        /// No triangulation happens in this stub: the mesh just holds the face's polygon vertices
        /// in order. Revit's Triangulate returns a real triangle mesh, whose vertices and triangles
        /// can differ from the face boundary points.
        /// </summary>
        public Mesh Triangulate() => new Mesh(Polygon.ToList());
    }

    /// <summary>A flat polygon; the normal follows the vertex order (counter-clockwise seen from outside).</summary>
    public class PlanarFace : Face
    {
        internal PlanarFace(IList<XYZ> polygon, Reference reference) : base(polygon, reference) { }
        public XYZ Origin => Polygon[0];
        public XYZ FaceNormal
        {
            get
            {
                XYZ n = XYZ.Zero;
                for (int i = 0; i < Polygon.Count; i++)
                    n += Polygon[i].CrossProduct(Polygon[(i + 1) % Polygon.Count]);
                return n.Normalize();
            }
        }
    }

    public class Edge
    {
        private readonly XYZ start, end;
        internal Edge(XYZ start, XYZ end) { this.start = start; this.end = end; }
        public IList<XYZ> Tessellate() => new List<XYZ> { start, end };
    }

    public class FaceArray : IEnumerable
    {
        private readonly List<Face> faces;
        internal FaceArray(IEnumerable<Face> faces) { this.faces = faces.ToList(); }
        public IEnumerator GetEnumerator() => faces.GetEnumerator();
        internal IEnumerable<Face> Items => faces;
    }

    public class EdgeArray : IEnumerable
    {
        private readonly List<Edge> edges;
        internal EdgeArray(IEnumerable<Edge> edges) { this.edges = edges.ToList(); }
        public IEnumerator GetEnumerator() => edges.GetEnumerator();
    }

    /// <summary>A closed polyhedron given by its planar faces.</summary>
    public class Solid : GeometryObject
    {
        private readonly List<PlanarFace> faces;
        internal Solid(IEnumerable<PlanarFace> faces) { this.faces = faces.ToList(); }

        public FaceArray Faces => new FaceArray(faces);
        /// <summary>
        /// Edges are built face by face from consecutive polygon vertices, so an edge shared by two
        /// faces is listed twice, once in each direction. Revit's Solid.Edges gives each edge of
        /// the solid once.
        /// </summary>
        public EdgeArray Edges => new EdgeArray(faces.SelectMany(f => f.Polygon.Select((p, i) => new Edge(p, f.Polygon[(i + 1) % f.Polygon.Count]))));

        /// <summary>Divergence theorem over the faces.</summary>
        public double Volume
        {
            get
            {
                double v = 0;
                foreach (PlanarFace f in faces)
                    for (int i = 1; i + 1 < f.Polygon.Count; i++)
                        v += f.Polygon[0].DotProduct(f.Polygon[i].CrossProduct(f.Polygon[i + 1]));
                return Math.Abs(v) / 6.0;
            }
        }

        internal Solid Transformed(Transform transform) => new Solid(faces.Select(f => new PlanarFace(f.Polygon.Select(transform.OfPoint).ToList(), f.Reference)));

        internal IList<PlanarFace> PlanarFaces => faces;

        /// <summary>A vertical prism over a counter-clockwise plan polygon, faces listed bottom, top, then sides.</summary>
        internal static Solid Prism(IList<XYZ> plan, double bottom, double top)
        {
            var faces = new List<PlanarFace>
            {
                new PlanarFace(plan.Reverse().Select(p => new XYZ(p.X, p.Y, bottom)).ToList(), null),
                new PlanarFace(plan.Select(p => new XYZ(p.X, p.Y, top)).ToList(), null)
            };
            for (int i = 0; i < plan.Count; i++)
            {
                XYZ a = plan[i], b = plan[(i + 1) % plan.Count];
                faces.Add(new PlanarFace(new List<XYZ> { new XYZ(a.X, a.Y, bottom), new XYZ(b.X, b.Y, bottom), new XYZ(b.X, b.Y, top), new XYZ(a.X, a.Y, top) }, null));
            }
            return new Solid(faces);
        }
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
        public ViewDetailLevel DetailLevel { get; set; }
    }

    /// <summary>A reference to an element, or to one face of it.</summary>
    public class Reference
    {
        private readonly Element element;

        public Reference(Element element) : this(element, -1) { }
        internal Reference(Element element, int faceIndex) { this.element = element; FaceIndex = faceIndex; }
        public ElementId ElementId => element.Id;
        internal int FaceIndex { get; }

        public string ConvertToStableRepresentation(Document document) => FaceIndex < 0 ? element.UniqueId : element.UniqueId + ":" + FaceIndex + ":SURFACE";
    }

    public class ReferenceArray : IEnumerable
    {
        private readonly List<Reference> references = new List<Reference>();
        public void Append(Reference reference) => references.Add(reference);
        public IEnumerator GetEnumerator() => references.GetEnumerator();
        internal IList<Reference> Items => references;
    }
}
