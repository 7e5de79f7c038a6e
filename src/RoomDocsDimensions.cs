/*
 * Adds linear dimensions to room floor plans and elevations, measuring between the outermost
 * room-bounding wall faces and, in elevations, between floor and ceiling faces. Generate picks the
 * selected views and checks each one's options with Validate. Each view, or each elevation
 * direction, gets its own SubTransaction. Any geometry failure rolls that unit back and is
 * recorded in the result's Review list rather than thrown. Resolve places every dimension line and
 * moves outside positions inward when they fall beyond the view crop. An existing dimension on the
 * same pair of references is counted as retained instead of being duplicated.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace Interior_View_Generator;

public static class RoomDocsDimensions
{
    /// <summary>
    /// Lowercase fragments matched against type names by Rank; any match sends the type to the end
    /// of the list.
    /// </summary>
    private static readonly string[] Unsuitable = ["arc", "angular", "radial", "diameter", "spot",
        "bogen", "winkel", "łuk", "kąt"];
    /// <summary>
    /// An Unsuitable match wins over a linear match, so a name containing both ranks 2. Linear-like
    /// names rank 0 and all others rank 1.
    /// </summary>
    private static int Rank(DimensionType t)
    {
        var n = (t.Name ?? "").ToLowerInvariant();
        return Unsuitable.Any(u => n.Contains(u)) ? 2
            : n.Contains("linear") || n.Contains("lineal") || n.Contains("liniow") ? 0 : 1;
    }
    /// <summary>
    /// Only types with the Linear style are returned, sorted by Rank and then by name, so
    /// linear-named types come first.
    /// </summary>
    public static List<DimensionType> Types(Document doc)
        => [.. new FilteredElementCollector(doc).OfClass(typeof(DimensionType)).Cast<DimensionType>()
            .Where(t => t.StyleType == DimensionStyleType.Linear)
            .OrderBy(Rank).ThenBy(t => t.Name)];
    /// <summary>
    /// The array index is the HorizontalPosition value passed to At: 0 to 2 are inside or centre, 3
    /// and 4 are outside.
    /// </summary>
    public static readonly string[] HorizontalPositionNames =
        ["Bottom (inside)", "Centre", "Top (inside)", "Below room (outside)", "Above room (outside)"];
    /// <summary>
    /// Indexed the same way as the horizontal names, with left and right mapped onto lo and hi of
    /// At.
    /// </summary>
    public static readonly string[] VerticalPositionNames =
        ["Left (inside)", "Centre", "Right (inside)", "Left of room (outside)", "Right of room (outside)"];
    /// <summary>
    /// Only these two positions are offset inward from an edge, so only they need the room to be
    /// wider than twice the inset; centre is not checked.
    /// </summary>
    private static bool Inside(int position) => position is 0 or 2;
    /// <summary>
    /// Maps a position to a coordinate across the dimension line. For example, with lo 0, hi 10 and
    /// inset 0.656: 0 gives 0.656, 1 gives 5, 2 gives 9.344, 3 gives -0.656, and 4 or any other
    /// value gives 10.656.
    /// </summary>
    private static double At(int position, double lo, double hi, double inset) => position switch
    {
        3 => lo - inset,
        2 => hi - inset,
        1 => (lo + hi) / 2,
        0 => lo + inset,
        _ => hi + inset
    };
    /// <summary>
    /// Moves an outside position to the inside position on the same side (below to bottom, above to
    /// top); every other value is returned unchanged.
    /// </summary>
    private static int InsideCounterpart(int position) => position switch { 4 => 2, 3 => 0, _ => position };
    // The dimension line lies across the view's along-direction (RightDirection for vertical
    // plan dims, UpDirection for horizontal ones); a coordinate beyond the crop is off-view.
    private static bool WithinCrop(View view, bool alongUp, double value)
        => WithinCrop(view, alongUp, value, out _);
    /// <summary>
    /// With the crop off, every coordinate counts as in view and the shortfall is 0. Otherwise the
    /// four corners of the crop box's lower face are taken into model space and projected onto the
    /// axis. The range is then shrunk by a margin of 3 mm of paper converted to feet at the view
    /// scale.
    /// </summary>
    private static bool WithinCrop(View view, bool alongUp, double value, out double shortfall)
    {
        shortfall = 0;
        if (!view.CropBoxActive) return true;
        var box = view.CropBox;
        var axis = alongUp ? view.UpDirection : view.RightDirection;
        var edges = new List<double>();
        for (var i = 0; i < 2; ++i)
            for (var j = 0; j < 2; ++j)
                edges.Add(box.Transform.OfPoint(new XYZ(i == 0 ? box.Min.X : box.Max.X,
                    j == 0 ? box.Min.Y : box.Max.Y, box.Min.Z)).DotProduct(axis));
        // Example: a scale of 50 gives 150 mm, about 0.49 ft, off each crop edge.
        var offset = view.Scale * 3 / 304.8;
        // Positive when the value lies beyond the shrunk range, measured from the edge it crosses.
        // Example: edges 0 to 20, offset 0.5, value 21 gives max(-20.5, 1.5) = 1.5.
        shortfall = Math.Max(edges.Min() + offset - value, value - (edges.Max() - offset));
        return value > edges.Min() + offset && value < edges.Max() - offset;
    }
    private static double Resolve(View view, bool alongUp, int position, double lo, double hi,
        double inset, List<string> review, string label)
    {
        // Only outside positions are tested against the crop; inside and centre positions are
        // returned as At computes them.
        var place = At(position, lo, hi, inset);
        if (position >= 3 && !WithinCrop(view, alongUp, place, out var excess))
        {
            // The excess is converted from feet to whole centimetres, rounded up: 1.5 ft is 457.2
            // mm, which becomes 46 cm.
            review.Add($"{label}: outside position is beyond the crop; placed inside instead. " +
                $"To keep it outside, increase the {(view.ViewType == ViewType.Elevation ? "elevation" : "floor plan")} crop offset (Documentation → Advanced) by about {Math.Ceiling(excess * 304.8 / 10)} cm, or reduce the dimension offset.");
            // The fallback is the inside position on the same side. The exception is an
            // elevation's horizontal dimension requested below the room, which goes to top inside
            // (2).
            place = At(view.ViewType == ViewType.Elevation && alongUp && position == 3 ? 2 : InsideCounterpart(position), lo, hi, inset);
        }
        return place;
    }
    /// <summary>
    /// Returns without checking when options are null or disabled. Otherwise it throws
    /// InvalidOperationException at the first broken rule. Positions are checked only for the
    /// directions that are enabled, and the type must exist in this document with the Linear style.
    /// </summary>
    public static void Validate(Document doc, RoomDocsDimensionOptions? options)
    {
        if (options is null || !options.Enabled) return;
        if (!options.Horizontal && !options.Vertical)
            throw new InvalidOperationException("Dimensions: select horizontal or vertical dimensions.");
        if ((options.Horizontal && (options.HorizontalPosition is < 0 or > 4))
            || (options.Vertical && (options.VerticalPosition is < 0 or > 4)))
            throw new InvalidOperationException("Dimensions: choose valid horizontal and vertical positions.");
        if (options.TypeId is null
            || doc.GetElement(options.TypeId) is not DimensionType dt
            || dt.StyleType != DimensionStyleType.Linear)
            throw new InvalidOperationException("Dimensions: select a loaded linear dimension style.");
        if (double.IsNaN(options.InsetMm) || double.IsInfinity(options.InsetMm)
            || options.InsetMm is < 50 or > 2000)
            throw new InvalidOperationException("Dimensions: offset from the wall/floor must be 50–2000 mm.");
    }

    /// <summary>
    /// Works through plans and elevations marked DimensionSelected, each Revit view once; for
    /// duplicate entries the first one's options and room are used. Failures in Validate, a missing
    /// room or a hidden dimension category are thrown out of Generate, ending the whole run.
    /// Failures inside a view's SubTransaction are rolled back and noted in Review. SubTransaction
    /// needs a Transaction already started on doc.
    /// </summary>
    public static RoomDocsDimensionResult Generate(Document doc,
        IEnumerable<IVG_VIEW> views, RoomDocsDimensionOptions? defaults)
    {
        var result = new RoomDocsDimensionResult();
        if (defaults is null || !defaults.Enabled) return result;
        foreach (var v in views.Where(v => v.DimensionSelected)
            .GroupBy(v => v.Revit_View.Id).Select(g => g.First())
            .Where(v => v.Revit_View.ViewType is ViewType.FloorPlan or ViewType.Elevation))
        {
            // Per-view options replace the defaults entirely, so a view whose own options are
            // disabled is skipped even when the defaults are enabled.
            var options = v.DimensionOptions ?? defaults;
            Validate(doc, options);
            if (!options.Enabled) continue;
            var view = v.Revit_View;
            if (doc.GetElement(v.RoomElementId) is not Room room)
                throw new InvalidOperationException("Dimensions: missing room for " + view.Name);
            if (view.GetCategoryHidden(new ElementId(BuiltInCategory.OST_Dimensions)))
                throw new InvalidOperationException("Dimensions are hidden by view/template settings in " + view.Name + ". Enable visibility or turn off dimensioning.");
            // Each elevation direction gets its own subtransaction, so a failed height dimension
            // does not discard a width dimension, or the reverse.
            if (view.ViewType == ViewType.Elevation)
            {
                foreach (var horizontal in new[] { true, false })
                {
                    if (horizontal ? !options.Horizontal : !options.Vertical) continue;
                    // A copy with one direction enabled, so GenerateElevation only gathers what
                    // that direction needs; floor and ceiling faces are searched only for the
                    // vertical pass.
                    var single = new RoomDocsDimensionOptions
                    {
                        Enabled = true,
                        Horizontal = horizontal,
                        Vertical = !horizontal,
                        TypeId = options.TypeId,
                        InsetMm = options.InsetMm,
                        HorizontalPosition = options.HorizontalPosition,
                        VerticalPosition = options.VerticalPosition
                    };
                    using var subtransaction = new SubTransaction(doc);
                    subtransaction.Start();
                    try
                    {
                        GenerateElevation(doc, view, room, single, result.Review,
                            out var createdElevation, out var retainedElevation);
                        subtransaction.Commit();
                        // Counts are added only after the commit, so a rolled-back direction
                        // contributes nothing.
                        result.Created += createdElevation;
                        result.Retained += retainedElevation;
                    }
                    catch (Exception ex)
                    {
                        subtransaction.RollBack();
                        var target = horizontal ? "horizontal" : "vertical";
                        result.Review.Add(room.Number + " / " + view.Name + ": "
                            + target + " dimension skipped — " + ex.Message);
                    }
                }
                continue;
            }
            // Plans use one subtransaction for both directions: any failure rolls both back, and
            // the local counts are discarded.
            using var transaction = new SubTransaction(doc);
            transaction.Start();
            var created = 0;
            var retained = 0;
            try
            {
                // The phase ids are compared as ElementIds; a view and room that both lack the
                // parameter compare equal.
                if (view.get_Parameter(BuiltInParameter.VIEW_PHASE)?.AsElementId()
                    != room.get_Parameter(BuiltInParameter.ROOM_PHASE)?.AsElementId())
                    throw new InvalidOperationException("Room and view phases differ.");
                var boundaries = room.GetBoundarySegments(new SpatialElementBoundaryOptions
                {
                    SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.Finish
                });
                // Exactly one loop is required, so rooms with islands, and rooms that return no
                // loops, are rejected.
                if (boundaries is null || boundaries.Count != 1)
                    throw new InvalidOperationException("Requires one rectangular room boundary without islands.");
                var segments = boundaries[0];
                var points = segments.SelectMany(s => new[] { s.GetCurve().GetEndPoint(0), s.GetCurve().GetEndPoint(1) }).ToList();
                var right = view.RightDirection; var up = view.UpDirection;
                double Hc(XYZ p) => p.DotProduct(right); double Vc(XYZ p) => p.DotProduct(up);
                // The boundary's extents in view coordinates; every wall must lie on one of these
                // four edges.
                var minH = points.Min(Hc); var maxH = points.Max(Hc); var minV = points.Min(Vc); var maxV = points.Max(Vc);
                var sidesH = new List<Side>(); var sidesV = new List<Side>();
                foreach (var s in segments)
                {
                    // Any curved segment, or one whose element is not a Wall in this document,
                    // ends dimensioning for this view.
                    if (s.GetCurve() is not Line line || doc.GetElement(s.ElementId) is not Wall wall)
                        throw new InvalidOperationException("Requires straight local room-bounding walls; links and separation lines are not supported.");
                    var mid = line.Evaluate(.5, true);
                    // A tolerance of 0.999999 allows about 0.08 degrees off an axis. A horizontal
                    // wall runs along RightDirection.
                    var horizontalWall = Math.Abs(line.Direction.DotProduct(right)) > .999999;
                    var verticalWall = Math.Abs(line.Direction.DotProduct(up)) > .999999;
                    if (!horizontalWall && !verticalWall) throw new InvalidOperationException("Room walls must align with the horizontal/vertical axes of this plan.");
                    // Walls running along up are measured across right, and walls running along
                    // right are measured across up.
                    var axis = verticalWall ? right : up; var coordinate = mid.DotProduct(axis);
                    var min = verticalWall ? minH : minV; var max = verticalWall ? maxH : maxV;
                    // The wall's midpoint must lie within 0.002 ft, about 0.6 mm, of an extreme;
                    // an inner wall of an L-shaped room fails here.
                    if (Math.Min(Math.Abs(coordinate - min), Math.Abs(coordinate - max)) > .002)
                        throw new InvalidOperationException("Nonrectangular room: dimension manually.");
                    // Side faces from both shells that face along the measured axis, nearest
                    // first; the nearest must lie within the same 0.002 ft of the boundary line.
                    var faces = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Exterior)
                        .Concat(HostObjectUtils.GetSideFaces(wall, ShellLayerType.Interior))
                        .Select(r => new { Reference = r, Face = wall.GetGeometryObjectFromReference(r) as PlanarFace })
                        .Where(f => f.Face is not null && Math.Abs(f.Face.FaceNormal.DotProduct(axis)) > .999999)
                        .OrderBy(f => Math.Abs(f.Face!.Origin.DotProduct(axis) - coordinate)).ToList();
                    if (faces.Count == 0 || Math.Abs(faces[0].Face!.Origin.DotProduct(axis) - coordinate) > .002)
                        throw new InvalidOperationException("No matching finished wall-face reference.");
                    (verticalWall ? sidesH : sidesV).Add(new Side { Reference = faces[0].Reference, Position = faces[0].Face!.Origin.DotProduct(axis) });
                }
                // Millimetres to Revit's internal feet: 200 mm is about 0.656 ft.
                var inset = options.InsetMm / 304.8;
                // A horizontal dimension is placed across the up extent, so inside positions need
                // that extent to exceed twice the inset, for example more than 1.312 ft at 200 mm.
                if ((options.Horizontal && Inside(options.HorizontalPosition) && inset * 2 >= maxV - minV)
                    || (options.Vertical && Inside(options.VerticalPosition) && inset * 2 >= maxH - minH))
                    throw new InvalidOperationException("Inset is too large for this room.");
                // Every dimension line point is set on the plane through the view origin,
                // perpendicular to the view direction.
                var z = view.Origin.DotProduct(view.ViewDirection);
                XYZ At(double x, double y) => right * x + up * y + view.ViewDirection * z;
                // Dimensions already owned by this view are used for duplicate detection. New ones
                // are appended so later passes also see them.
                var dims = new FilteredElementCollector(doc).OwnedByView(view.Id).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();
                foreach (var horizontal in new[] { true, false })
                {
                    if (horizontal ? !options.Horizontal : !options.Vertical) continue;
                    // Only the outermost pair of faces after sorting is dimensioned; faces between
                    // them are ignored.
                    var sides = (horizontal ? sidesH : sidesV).OrderBy(s => s.Position).ToList();
                    if (sides.Count < 2 || sides.Last().Position - sides.First().Position < .002)
                        throw new InvalidOperationException("No opposing wall faces.");
                    var refs = new ReferenceArray();
                    refs.Append(sides.First().Reference); refs.Append(sides.Last().Reference);
                    // Two dimensions match only when their sorted stable reference strings are
                    // equal. Same references in any order match; a dimension with extra references
                    // does not.
                    var keys = refs.Cast<Reference>().Select(r => r.ConvertToStableRepresentation(doc)).OrderBy(k => k).ToArray();
                    if (dims.Any(d => d.References is not null && d.References.Cast<Reference>().Select(r => r.ConvertToStableRepresentation(doc)).OrderBy(k => k).SequenceEqual(keys)))
                    { ++retained; continue; }
                    var label = room.Number + " / " + view.Name;
                    // Horizontal dimensions are offset across the up range, minV to maxV, and
                    // vertical ones across the right range, minH to maxH.
                    var horizontalPlace = horizontal ? Resolve(view, true, options.HorizontalPosition, minV, maxV, inset, result.Review, label) : 0;
                    var verticalPlace = horizontal ? 0 : Resolve(view, false, options.VerticalPosition, minH, maxH, inset, result.Review, label);
                    // The line spans the full boundary extent at the resolved offset.
                    var line = horizontal ? Line.CreateBound(At(minH, horizontalPlace), At(maxH, horizontalPlace)) : Line.CreateBound(At(verticalPlace, minV), At(verticalPlace, maxV));
                    var dim = doc.Create.NewDimension(view, line, refs, (DimensionType)doc.GetElement(options.TypeId));
                    // Regenerating fills in Value before the check; a missing or non-positive
                    // value throws, and the subtransaction is rolled back.
                    doc.Regenerate();
                    if (dim is null || dim.Value is null || dim.Value.Value <= 0)
                        throw new InvalidOperationException("Dimension is not measurable with this style.");
                    dims.Add(dim); ++created;
                }
                transaction.Commit();
                result.Created += created; result.Retained += retained;
            }
            catch (Exception ex)
            {
                transaction.RollBack();
                result.Review.Add(room.Number + " / " + view.Name + ": dimensioning skipped — " + ex.Message);
            }
        }
        return result;
    }
    /// <summary>
    /// A face reference and its coordinate along the measured axis; sorting by Position picks the
    /// outermost pair.
    /// </summary>
    private sealed class Side { public Reference Reference = null!; public double Position; }
    /// <summary>
    /// Walks the geometry depth first, yielding planar faces that carry a reference from solids and
    /// from each instance's symbol geometry, including nested instances. Null geometry yields
    /// nothing.
    /// </summary>
    private static IEnumerable<PlanarFace> Faces(GeometryElement geometry)
    {
        if (geometry is null) yield break;
        foreach (var o in geometry)
        {
            if (o is Solid solid) foreach (Face f in solid.Faces)
            { if (f is PlanarFace planar && planar.Reference is not null) yield return planar; }
            else if (o is GeometryInstance instance) foreach (var f in Faces(instance.GetSymbolGeometry())) yield return f;
        }
    }
    /// <summary>
    /// Throws on any failure and leaves the rollback to Generate's subtransaction. The horizontal
    /// dimension measures between side walls seen edge-on; the vertical one measures from floor to
    /// ceiling faces.
    /// </summary>
    private static void GenerateElevation(Document doc, View view, Room room, RoomDocsDimensionOptions options, List<string> review, out int created, out int retained)
    {
        retained = created = 0;
        // UpDirection must be +Z within the tolerance, so tilted or upside-down views are
        // rejected.
        if (view.UpDirection.DotProduct(XYZ.BasisZ) < .999999)
            throw new InvalidOperationException("Elevation must be upright and vertical.");
        if (view.get_Parameter(BuiltInParameter.VIEW_PHASE)?.AsElementId()
            != room.get_Parameter(BuiltInParameter.ROOM_PHASE)?.AsElementId())
            throw new InvalidOperationException("Room and view phases differ.");
        var boundaries = room.GetBoundarySegments(new SpatialElementBoundaryOptions
        {
            SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.Finish
        });
        if (boundaries is null || boundaries.Count != 1)
            throw new InvalidOperationException("Requires one rectangular local room boundary.");
        var right = view.RightDirection; var up = view.UpDirection; var normal = view.ViewDirection;
        double H(XYZ p) => p.DotProduct(right);
        var segments = boundaries[0];
        var points = segments.SelectMany(s => new[] { s.GetCurve().GetEndPoint(0), s.GetCurve().GetEndPoint(1) }).ToList();
        var west = points.Min(H); var east = points.Max(H);
        // The room's bounding box heights are the default bottom and top. They limit horizontal
        // dimension placement, because the vertical search below runs only when Vertical is set.
        var bounds = room.get_BoundingBox(null) ?? throw new InvalidOperationException("Room has no height.");
        var bottom = bounds.Min.Z; var top = bounds.Max.Z;
        var sidesH = new List<Side>(); var sidesV = new List<Side>();
        foreach (var s in segments)
        {
            if (s.GetCurve() is not Line line || doc.GetElement(s.ElementId) is not Wall wall)
                throw new InvalidOperationException("Requires straight local room-bounding walls.");
            // Walls running along right are seen face-on and add nothing. Walls running along the
            // view direction are seen edge-on and form the left and right limits.
            var verticalWall = Math.Abs(line.Direction.DotProduct(right)) > .999999;
            var horizontalWall = Math.Abs(line.Direction.DotProduct(normal)) > .999999;
            if (!verticalWall && !horizontalWall) throw new InvalidOperationException("Room walls must align with the elevation axes.");
            if (horizontalWall)
            {
                var at = line.Evaluate(.5, true).DotProduct(right);
                if (Math.Min(Math.Abs(at - west), Math.Abs(at - east)) > .002)
                    throw new InvalidOperationException("Nonrectangular room: dimension manually.");
                var nearest = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Exterior)
                    .Concat(HostObjectUtils.GetSideFaces(wall, ShellLayerType.Interior))
                    .Select(r => new { Reference = r, Face = wall.GetGeometryObjectFromReference(r) as PlanarFace })
                    .Where(f => f.Face is not null && Math.Abs(f.Face.FaceNormal.DotProduct(right)) > .999999)
                    .OrderBy(f => Math.Abs(f.Face!.Origin.DotProduct(right) - at)).FirstOrDefault();
                if (nearest is null || Math.Abs(nearest.Face!.Origin.DotProduct(right) - at) > .002)
                    throw new InvalidOperationException("No finished side-wall reference.");
                // Unlike the plan path, Position is the boundary coordinate, not the face origin.
                sidesH.Add(new Side { Reference = nearest.Reference, Position = at });
            }
        }
        if (options.Vertical)
        {
            if (!AreaVolumeSettings.GetAreaVolumeSettings(doc).ComputeVolumes)
                throw new InvalidOperationException("Enable Areas and Volumes in Revit Area and Volume Computations to dimension the actual floor-to-ceiling height.");
            // Builds the room's solid and its boundary subfaces so each horizontal face can be
            // traced back to its bounding element.
            using var calculator = new SpatialElementGeometryCalculator(doc);
            var geometry = calculator.CalculateSpatialElementGeometry(room);
            foreach (Face face in geometry.GetGeometry().Faces)
                foreach (var boundary in geometry.GetBoundaryFaceInfo(face))
                {
                    // Only horizontal bounding faces hosted by a Floor or Ceiling are kept; walls,
                    // roofs and other hosts are skipped.
                    if (boundary.GetBoundingElementFace() is not PlanarFace bounding
                        || Math.Abs(bounding.FaceNormal.DotProduct(up)) < .999999) continue;
                    var host = doc.GetElement(boundary.SpatialBoundaryElement.HostElementId);
                    if (host is not (Floor or Ceiling)) continue;
                    var at = bounding.Origin.DotProduct(up);
                    // The host's geometry is read again with references computed, and the first
                    // horizontal face within 0.002 ft of that height is used; if none matches,
                    // that boundary is skipped without error.
                    var actual = Faces(host.get_Geometry(new Options { ComputeReferences = true }))
                        .FirstOrDefault(f => Math.Abs(f.FaceNormal.DotProduct(up)) > .999999
                            && Math.Abs(f.Origin.DotProduct(up) - at) < .002);
                    if (actual is not null) sidesV.Add(new Side { Reference = actual.Reference, Position = at });
                }
            sidesV = sidesV.OrderBy(s => s.Position).ToList();
            if (sidesV.Count < 2 || sidesV.Last().Position - sidesV.First().Position < .002)
                throw new InvalidOperationException("Height requires actual local bounding floor and ceiling faces; room limits alone cannot be dimensioned.");
            // Bottom and top are replaced by the lowest and highest faces found, so the vertical
            // line spans the actual floor to ceiling.
            bottom = sidesV.First().Position; top = sidesV.Last().Position;
        }
        var inset = options.InsetMm / 304.8;
        // Same rule as in plans: a horizontal dimension sits across the height, a vertical one
        // across the width.
        if ((options.Horizontal && Inside(options.HorizontalPosition) && inset * 2 >= top - bottom)
            || (options.Vertical && Inside(options.VerticalPosition) && inset * 2 >= east - west))
            throw new InvalidOperationException("Inset is too large for this elevation.");
        // Every point is set on the plane through the view origin, perpendicular to the view
        // direction.
        var depth = view.Origin.DotProduct(normal);
        XYZ At(double x, double y) => right * x + up * y + normal * depth;
        var dims = new FilteredElementCollector(doc).OwnedByView(view.Id).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();
        foreach (var horizontal in new[] { true, false })
        {
            if (horizontal ? !options.Horizontal : !options.Vertical) continue;
            var sides = (horizontal ? sidesH : sidesV).OrderBy(s => s.Position).ToList();
            if (sides.Count < 2 || sides.Last().Position - sides.First().Position < .002)
                throw new InvalidOperationException("No opposing elevation faces.");
            var refs = new ReferenceArray(); refs.Append(sides.First().Reference); refs.Append(sides.Last().Reference);
            var keys = refs.Cast<Reference>().Select(r => r.ConvertToStableRepresentation(doc)).OrderBy(k => k).ToArray();
            // Duplicate detection as in plans: equal sorted stable reference strings count as
            // retained.
            if (dims.Any(d => d.References is not null && d.References.Cast<Reference>().Select(r => r.ConvertToStableRepresentation(doc)).OrderBy(k => k).SequenceEqual(keys))) { ++retained; continue; }
            var label = room.Number + " / " + view.Name;
            // Horizontal dimensions are offset across bottom to top along up; vertical ones across
            // west to east along right.
            var horizontalPlace = horizontal ? Resolve(view, true, options.HorizontalPosition, bottom, top, inset, review, label) : 0;
            var verticalPlace = horizontal ? 0 : Resolve(view, false, options.VerticalPosition, west, east, inset, review, label);
            var line = horizontal ? Line.CreateBound(At(west, horizontalPlace), At(east, horizontalPlace)) : Line.CreateBound(At(verticalPlace, bottom), At(verticalPlace, top));
            var dim = doc.Create.NewDimension(view, line, refs, (DimensionType)doc.GetElement(options.TypeId));
            // Value is read only after regeneration; a missing or non-positive value throws, and
            // the caller rolls back this direction.
            doc.Regenerate();
            if (dim is null || dim.Value is null || dim.Value.Value <= 0)
                throw new InvalidOperationException("Elevation dimension is not measurable with this style.");
            dims.Add(dim); ++created;
        }
    }
}
