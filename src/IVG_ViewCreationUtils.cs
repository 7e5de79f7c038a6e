/*
 * Builds room-based interior documentation in a Revit document and lays it out on sheets. View
 * types and collision-free names feed the view creators: plans cropped to a Clipper-grown room
 * outline, and elevations made per marker direction or per wall segment and cropped to the room.
 * Masking filled regions project a room or crop outline into view-local 2D, scale it to integer
 * millimetres for Clipper, offset it and map it back. Sheet methods read and write the static
 * IVG_Parameters. Sheet space must be calculated, and trimmed for a legend, before
 * Assign_Views_To_Sheets packs rows, and numbers and names must be assigned before
 * Create_Sheets_In_Revit places viewports.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ClipperLib;
using System;
using System.Collections.Generic;
using System.Linq;
using View = Autodesk.Revit.DB.View;

namespace Interior_View_Generator
{
    /// <summary>
    /// Every member is static and the class holds no instance state. State shared across calls
    /// lives outside it, mainly in IVG_Parameters (rotation, spacing, sheet space, active sheet and
    /// sheet list) and in Properties.Settings.Default, so results depend on what earlier calls left
    /// there. Methods that create, move, rename or delete elements change the document and
    /// therefore have to run inside an open Revit transaction.
    /// </summary>
    public static class IVG_ViewCreationUtils
    {
        /// <summary>
        /// Outward margin, in centimetres, that CreateFilledRegionFromCropBox always places between
        /// the crop outline and the outer mask edge. UnitUtils turns 50 cm into about 1.6404 ft,
        /// and Clipper then works with it as 500 integer millimetres.
        /// </summary>
        public const double MASK_FRAME_OFFSET_CM = 50.0;

        // Get all view family types of the given family, sorted by name
        public static IList<ViewFamilyType> GetViewTypes(Document doc, ViewFamily family)
        {
            // The collector returns every ViewFamilyType in the document. Where keeps one family,
            // and OrderBy sorts by Name with the default culture-aware string comparer. When the
            // family has no types the result is an empty list, not null.
            return new FilteredElementCollector(doc)
                .OfClass(typeof(ViewFamilyType))
                .Cast<ViewFamilyType>()
                .Where(vft => vft.ViewFamily == family)
                .OrderBy(vft => vft.Name)
                .ToList();
        }

        /// <summary>
        /// Resolves a view type in three steps: a case-insensitive exact name match, else the
        /// alphabetically first type whose Default View Template parameter is unset, else the
        /// alphabetically first type. It returns null only when the family has no types, which
        /// Create_Views_Elevations_by_Marker treats as an error and Create_Views_Plans treats as
        /// "create nothing".
        /// </summary>
        public static ViewFamilyType FindViewTypeByName(Document doc, ViewFamily family, string nameOrNull)
        {
            var all = GetViewTypes(doc, family);
            // Returning here keeps the all[0] fallback at the end from indexing an empty list.
            if (all.Count == 0) return null;

            // A null, empty or whitespace name skips matching entirely. A name that matches
            // nothing falls through to the template rule instead of failing, so a stale setting
            // still yields a usable type.
            if (!string.IsNullOrWhiteSpace(nameOrNull))
            {
                var match = all.FirstOrDefault(v =>
                    v.Name.Equals(nameOrNull, StringComparison.OrdinalIgnoreCase));
                if (match != null) return match;
            }

            // Prefer the first type that has no default view template assigned
            var preferred = all.FirstOrDefault(v =>
            {
                // Types that lack the parameter give null and are left out of the preferred set.
                // Only a present parameter holding InvalidElementId counts as "no template".
                var p = v.get_Parameter(BuiltInParameter.DEFAULT_VIEW_TEMPLATE);
                // Invalid ElementId means no template assigned in UI
                return p != null && p.AsElementId() == ElementId.InvalidElementId;
            });

            // If none match that rule (rare), fall back to the first type alphabetically.
            return preferred ?? all[0];
        }

        /// <summary>
        /// Moves the element 0.2 mm along model X and straight back, so the net displacement is
        /// zero while Revit still records two edits on it. Any exception from either move is
        /// swallowed, so the caller never sees a failure from here.
        /// </summary>
        private static void NudgeElement(Document doc, ElementId id)
        {
            // move it a tiny distance on X and back, forcing a recompute
            var delta = new XYZ(
                UnitUtils.ConvertToInternalUnits(0.2, UnitTypeId.Millimeters),
                0, 0);
            try
            {
                ElementTransformUtils.MoveElement(doc, id, delta);
                // The second move uses the negated vector, so it has to follow the first for the
                // element to land where it started.
                ElementTransformUtils.MoveElement(doc, id, -delta);
            }
            catch { /* ignore – some element types might not regen via this alone */ }
        }

        /// <summary>
        /// Collects the names of every subcategory of the Lines category, which is where Revit
        /// keeps line styles. When the Lines category cannot be reached the list comes back empty.
        /// Null subcategories are skipped, and duplicates are not removed.
        /// </summary>
        public static List<string> GetAllLineStyleNames(Document doc)
        {
            var names = new List<string>();
            var linesCat = doc.Settings?.Categories?[BuiltInCategory.OST_Lines];
            if (linesCat == null) return names;

            // Every child of “Lines” is a linestyle (embedded lines, revision
            // lines, sketch lines, model lines, etc.)
            foreach (Category sub in linesCat.SubCategories)
                if (sub != null) names.Add(sub.Name);

            // Sort A-Z (case-insensitive) so the combo box looks nice.
            names.Sort(StringComparer.OrdinalIgnoreCase);
            // After the case-insensitive ordinal sort, names differing only in case sit next to
            // each other in no guaranteed order, because List.Sort is not stable.
            return names;
        }

        /// <summary>
        /// Returns the linestyle GraphicsStyle with the given name (or null).
        /// </summary>
        public static GraphicsStyle GetLineStyleByName(Document doc, string styleName)
        {
            // Blank names return null before the document is touched.
            if (string.IsNullOrWhiteSpace(styleName)) return null;

            // 1) Use the category tree (safer than FilteredElementCollector on GraphicsStyle)
            var lines = doc.Settings.Categories[BuiltInCategory.OST_Lines];
            // First pass: the first Lines subcategory whose name matches case-insensitively
            // decides the result, and its projection graphics style is returned as it is. If that
            // style were null, null is returned without trying the second pass.
            foreach (Category c in lines.SubCategories)
            {
                if (c != null && c.Name.Equals(styleName, StringComparison.OrdinalIgnoreCase))
                    return c.GetGraphicsStyle(GraphicsStyleType.Projection);
            }

            // 2) Fallback: scan any remaining GraphicsStyle elements
            foreach (GraphicsStyle gs in new FilteredElementCollector(doc).OfClass(typeof(GraphicsStyle)).Cast<GraphicsStyle>())
            {
                // The second pass scans every GraphicsStyle element, which also covers styles
                // outside the Lines category. Cut styles are skipped so the result is the same
                // kind the first pass returns.
                if (gs.GraphicsStyleType != GraphicsStyleType.Projection) continue;
                if (gs.Name.Equals(styleName, StringComparison.OrdinalIgnoreCase))
                    return gs;
            }
            // Null means neither pass found a projection style with that name, and callers have to
            // handle it.
            return null;
        }

        /// <summary>
        /// Draws one straight detail line in the view between two model points, optionally with a
        /// line style. Endpoints closer than the application's short-curve tolerance are skipped
        /// silently, because Line.CreateBound cannot make a curve that short. A null style leaves
        /// the detail curve with its default style.
        /// </summary>
        private static void CreateDetailLineOnView(Document doc, View view, XYZ aModel, XYZ bModel, GraphicsStyle gs)
        {
            if (aModel.DistanceTo(bModel) < doc.Application.ShortCurveTolerance) return;

            var line = Line.CreateBound(aModel, bModel);
            var dc = doc.Create.NewDetailCurve(view, line);

            if (gs != null) dc.LineStyle = gs;
        }

        /// <summary>
        /// True when the two segments share both endpoints within tol, in either direction: a1-a2
        /// matches b1-b2 or b2-b1. With tol 0.01, (0,0)-(5,0) matches (5,0.001)-(0,0) through the
        /// second clause.
        /// </summary>
        private static bool EndsMatch(XYZ a1, XYZ a2, XYZ b1, XYZ b2, double tol)
            => (a1.DistanceTo(b1) < tol && a2.DistanceTo(b2) < tol) ||
               (a1.DistanceTo(b2) < tol && a2.DistanceTo(b1) < tol);

        /// <summary>
        /// Gives every sketch curve of a filled region the same line style, then nudges the region
        /// by 1e-6 ft and back and regenerates so the region picks up the new edge styles. Null
        /// arguments and a region without a sketch throw. A curve that rejects the style keeps its
        /// old one without stopping the loop.
        /// </summary>
        public static void ChangeAllSketchLinesStyle(Document doc,
                                                     FilledRegion region,
                                                     GraphicsStyle newStyle)
        {
            if (region == null) throw new ArgumentNullException(nameof(region));
            if (newStyle == null) throw new ArgumentNullException(nameof(newStyle));

            // Only the first dependent Sketch is used, since a filled region is expected to own
            // one.
            IList<ElementId> skIds = region.GetDependentElements(new ElementClassFilter(typeof(Sketch)));
            if (skIds.Count == 0)
                throw new InvalidOperationException("FilledRegion has no dependent Sketch.");

            var sk = doc.GetElement(skIds[0]) as Sketch;
            // GetAllElements can include sketch members that are not curves; the CurveElement cast
            // below filters them out.
            var all = sk.GetAllElements();

            foreach (ElementId id in all)
            {
                var curve = doc.GetElement(id) as CurveElement;
                if (curve?.GeometryCurve == null) continue;
                try { curve.LineStyle = newStyle; } catch { /* some styles may refuse */ }
            }

            // tiny land-it edit to force downstream refresh if needed
            double eps = 1e-6;
            // The two moves cancel and leave the region in place. Their order matters because the
            // second one undoes the first.
            ElementTransformUtils.MoveElement(doc, region.Id, new XYZ(eps, 0, 0));
            ElementTransformUtils.MoveElement(doc, region.Id, new XYZ(-eps, 0, 0));

            // Regenerating makes the restyled boundary visible to code that reads the region later
            // in the same transaction.
            doc.Regenerate();
        }

        /// <summary>
        /// Styles the boundary curves of a filled region either uniformly or per side. With all
        /// four side styles null, allStyle goes on every sketch curve. Otherwise it takes the
        /// boundary loop with the smallest area on the owner view plane and finds its top, bottom,
        /// left and right edges from edge-midpoint extremes in view right/up coordinates. It then
        /// restyles the sketch curve whose endpoints match each of those edges. Every path ends
        /// with a nudge and a regenerate.
        /// </summary>
        public static void SetSketchLineStyles(
            Document doc,
            FilledRegion region,
            GraphicsStyle allStyle = null,
            GraphicsStyle topStyle = null,
            GraphicsStyle bottomStyle = null,
            GraphicsStyle leftStyle = null,
            GraphicsStyle rightStyle = null)
        {
            if (doc == null) throw new ArgumentNullException(nameof(doc));
            if (region == null) throw new ArgumentNullException(nameof(region));

            // Regenerating first makes GetBoundaries and the sketch reflect edits made earlier in
            // the same transaction before they are read.
            doc.Regenerate();

            // local functions
            void NudgeAndRegen(Document document, ElementId eid)
            {
                // 1e-6 ft is far below any drawing precision; the move pair only marks the region
                // as changed. Move failures are ignored, but the regenerate still runs.
                const double eps = 1e-6;
                try
                {
                    ElementTransformUtils.MoveElement(document, eid, new XYZ(eps, 0, 0));
                    ElementTransformUtils.MoveElement(document, eid, new XYZ(-eps, 0, 0));
                }
                catch { }
                document.Regenerate();
            }

            // Do two segments share both end points (in either direction)?
            bool SameEnds(XYZ a1, XYZ a2, XYZ b1, XYZ b2, double tTol)
            {
                // Same rule as EndsMatch: both endpoints must pair up within tTol, in either
                // direction.
                return (a1.DistanceTo(b1) < tTol && a2.DistanceTo(b2) < tTol)
                    || (a1.DistanceTo(b2) < tTol && a2.DistanceTo(b1) < tTol);
            }

            // View-plane basis: local (right, up, normal) <-> model
            void GetLocalTransforms(View v, out Transform toLocalT, out Transform toModelT)
            {
                // Local axes are view right (x), view up (y) and their cross product (z), with the
                // view origin as local zero. toLocalT maps model points into that frame, so local
                // z is the distance off the view plane.
                XYZ origin = v.Origin;
                XYZ right = v.RightDirection.Normalize();
                XYZ up = v.UpDirection.Normalize();
                XYZ normal = right.CrossProduct(up);

                toModelT = Transform.Identity;
                toModelT.BasisX = right;
                toModelT.BasisY = up;
                toModelT.BasisZ = normal;
                toModelT.Origin = origin;

                toLocalT = toModelT.Inverse;
            }

            // Signed area on a ViewPlane (z=0) using 2D cross-product
            double AreaOnViewPlane(CurveLoop loop, View v)
            {
                // Only each curve's start point is used, so an arc counts as its chord.
                GetLocalTransforms(v, out Transform toLocalV, out Transform _);
                var pts = loop.ToList()
                              .Select(c => toLocalV.OfPoint(c.GetEndPoint(0)))
                              .ToList();
                double s = 0.0;
                for (int i = 0; i < pts.Count; i++)
                {
                    XYZ a = pts[i], b = pts[(i + 1) % pts.Count];
                    // Shoelace sum. For the unit square (0,0),(1,0),(1,1),(0,1) the terms are 0,
                    // 1, 1 and 0, so s = 2 and the area is +1. The same square walked clockwise
                    // gives -1, which is why callers take Math.Abs.
                    s += a.X * b.Y - b.X * a.Y;
                }
                return 0.5 * s;
            }

            /* ------------------------------------------------------------
             * 1) Collect the Sketch line Curves
             * ------------------------------------------------------------ */
            IList<ElementId> skIds = region.GetDependentElements(
                new ElementClassFilter(typeof(Sketch)));

            // Throwing here makes a region without a sketch surface as an error instead of being
            // left silently unstyled.
            if (skIds.Count == 0)
                throw new InvalidOperationException("FilledRegion has no dependent Sketch.");

            var sketch = doc.GetElement(skIds[0]) as Sketch;

            IList<ElementId> allSketchElems = sketch.GetAllElements();
            var sketchCurves = new List<CurveElement>();
            foreach (ElementId id in allSketchElems)
            {
                // Only curve elements with geometry become candidates, and the per-side matching
                // below compares against exactly these.
                if (doc.GetElement(id) is CurveElement cv && cv.GeometryCurve != null)
                    sketchCurves.Add(cv);
            }

            /* ------------------------------------------------------------
             * 2) Decide styling strategy
             * ------------------------------------------------------------ */
            bool singleStyleMode =
                topStyle == null && bottomStyle == null &&
                leftStyle == null && rightStyle == null;

            /* ------------------------------------------------------------
             * A. Simple mode - everything gets allStyle (if provided)
             * ------------------------------------------------------------ */
            if (singleStyleMode)
            {
                // Calling with every style null is treated as a usage error, not as a no-op.
                if (allStyle == null)
                    throw new ArgumentException("Provide either allStyle or per-side styles.");

                foreach (CurveElement ce in sketchCurves)
                {
                    // The Equals check avoids setting a style the curve already has.
                    if (!Equals(ce.LineStyle, allStyle))
                        ce.LineStyle = allStyle;
                }
                NudgeAndRegen(doc, region.Id);
                return;
            }

            /* ------------------------------------------------------------
             * B. Per-side mode - need to know which edge is Top/Bottom/Left/Right
             * ------------------------------------------------------------ */
            var loops = region.GetBoundaries();          // CurveLoop(s)
            // Without boundaries there is nothing to classify, so the whole outline gets allStyle.
            // When allStyle is also null nothing is restyled, but the nudge still runs.
            if (loops == null || loops.Count == 0)
            {
                // No outline to infer orientation: just paint all with allStyle (if given)
                if (allStyle != null)
                {
                    foreach (var ce in sketchCurves)
                    {
                        if (!Equals(ce.LineStyle, allStyle))
                            ce.LineStyle = allStyle;
                    }
                }
                NudgeAndRegen(doc, region.Id);
                return;
            }

            // Pick the loop with the smallest |area| on the view plane
            var myView = doc.GetElement(region.OwnerViewId) as View;
            // The owner view is needed for its right/up basis, so a region whose owner view cannot
            // be resolved is an error.
            if (myView == null) throw new InvalidOperationException("Cannot resolve owner view for FilledRegion.");

            GetLocalTransforms(myView, out Transform toLocal, out Transform _);
            // Keeps the loop with the smallest absolute area, and strict less-than means a tie
            // keeps the earlier loop. With areas 120 and 35, index 1 is selected. For an outer
            // loop with a hole inside it, the hole is smaller and wins.
            int smallestIdx = -1;
            double best = double.MaxValue;
            for (int i = 0; i < loops.Count; i++)
            {
                double a = Math.Abs(AreaOnViewPlane(loops[i], myView));
                if (a < best)
                {
                    best = a;
                    smallestIdx = i;
                }
            }
            // The index stays -1 only when no area compares below double.MaxValue, for instance
            // when every area is NaN.
            if (smallestIdx < 0)
            {
                // Fallback: cannot resolve; paint all with allStyle
                if (allStyle != null)
                {
                    foreach (var ce in sketchCurves)
                    {
                        if (!Equals(ce.LineStyle, allStyle))
                            ce.LineStyle = allStyle;
                    }
                }
                NudgeAndRegen(doc, region.Id);
                return;
            }

            CurveLoop smallestLoop = loops[smallestIdx];

            // Convert loop edges to a local 2D frame (ignore z)
            var segLocal = new List<(XYZ S, XYZ T, Curve Src)>();
            // Edges are stored in loop order with their view-local endpoints, and the source curve
            // is kept alongside.
            foreach (Curve c in smallestLoop)
            {
                XYZ startModel = c.GetEndPoint(0);
                XYZ endModel = c.GetEndPoint(1);

                XYZ a = toLocal.OfPoint(startModel);
                // Dropping z makes matching purely in-plane, so an offset along the view normal
                // cannot block a match.
                a = new XYZ(a.X, a.Y, 0);          // ignore z for matching
                XYZ b = toLocal.OfPoint(endModel);
                b = new XYZ(b.X, b.Y, 0);          // ignore z for matching

                segLocal.Add((a, b, c));
            }

            // Basic sanity
            if (segLocal.Count < 4)
            {
                // Fewer than four edges, such as a triangle, cannot give four distinct sides, so
                // the outline falls back to allStyle.
                if (allStyle != null)
                {
                    foreach (var ce in sketchCurves)
                    {
                        if (!Equals(ce.LineStyle, allStyle))
                            ce.LineStyle = allStyle;
                    }
                }
                NudgeAndRegen(doc, region.Id);
                return;
            }

            // Identify top/bottom/left/right by max/min of edge midpoints
            (int idx, double val)? imxY = null, imnY = null, imnX = null, imxX = null;

            // Each edge is scored by its midpoint. For a 10 by 5 rectangle from (0,0) the
            // midpoints are (5,0), (10,2.5), (5,5) and (0,2.5), so top is the (5,5) edge, bottom
            // (5,0), left (0,2.5) and right (10,2.5). Strict comparisons keep the first edge on
            // ties, and on an irregular outline one edge can win two roles.
            for (int idx = 0; idx < segLocal.Count; idx++)
            {
                var mid = new XYZ(
                    0.5 * (segLocal[idx].S.X + segLocal[idx].T.X),
                    0.5 * (segLocal[idx].S.Y + segLocal[idx].T.Y),
                    0);

                // Top = max Y
                if (!imxY.HasValue || mid.Y > imxY.Value.val)
                    imxY = (idx, mid.Y);

                // Bottom = min Y
                if (!imnY.HasValue || mid.Y < imnY.Value.val)
                    imnY = (idx, mid.Y);

                // Left = min X
                if (!imnX.HasValue || mid.X < imnX.Value.val)
                    imnX = (idx, mid.X);

                // Right = max X
                if (!imxX.HasValue || mid.X > imxX.Value.val)
                    imxX = (idx, mid.X);
            }

            // Tolerance for endpoint matching between sketch curves and the loop
            double tol = doc.Application.ShortCurveTolerance * 2.0;

            // Style the sketch curve that matches the chosen loop edge
            bool StyleSide((int idx, double val)? which, GraphicsStyle gs)
            {
                // A missing edge or a null style yields false, and that false feeds into ok below.
                if (!which.HasValue || gs == null) return false;

                var seg = segLocal[which.Value.idx];
                foreach (CurveElement ce in sketchCurves)
                {
                    Curve gc = ce.GeometryCurve;
                    if (gc == null) continue;

                    // Sketch curve endpoints go through the same transform and z-flattening as the
                    // loop edges, so both sides of the comparison are in one frame.
                    XYZ p0 = toLocal.OfPoint(gc.GetEndPoint(0));
                    p0 = new XYZ(p0.X, p0.Y, 0);
                    XYZ p1 = toLocal.OfPoint(gc.GetEndPoint(1));
                    p1 = new XYZ(p1.X, p1.Y, 0);

                    // The first sketch curve whose ends pair with the edge within tol, twice the
                    // short-curve tolerance, gets the style. The remaining curves are not examined
                    // for this side.
                    if (SameEnds(p0, p1, seg.S, seg.T, tol))
                    {
                        if (!Equals(ce.LineStyle, gs))
                            ce.LineStyle = gs;
                        return true;
                    }
                }
                return false;
            }

            // Try to assign styles to every detected edge
            bool ok = true;

            // The non-short-circuit & runs all four StyleSide calls even after one returns false,
            // so every side that can be styled is styled before ok is judged.
            ok = ok & StyleSide(imxY, topStyle);
            ok = ok & StyleSide(imnY, bottomStyle);
            ok = ok & StyleSide(imnX, leftStyle);
            ok = ok & StyleSide(imxX, rightStyle);

            // When any side returned false and allStyle is given, every sketch curve gets
            // allStyle, replacing side styles set just above.
            if (!ok && allStyle != null)
            {
                // Fallback: if pick logic failed, at least make everything allStyle
                foreach (var ce in sketchCurves)
                {
                    if (!Equals(ce.LineStyle, allStyle))
                        ce.LineStyle = allStyle;
                }
            }

            NudgeAndRegen(doc, region.Id);
        }

        /// <summary>
        /// Returns baseName if it is free; otherwise it appends "_" and the two-digit counter,
        /// trying each counter value until one is free. The counter is passed by ref and ends one
        /// past the last value tried. The result is added to existingNames so later calls sharing
        /// the set cannot pick it again. With "A" taken and counter 1, the result is "A_01" and
        /// counter becomes 2.
        /// </summary>
        private static string GenerateUniqueName(string baseName, HashSet<string> existingNames, ref int counter)
        {
            string candidate = baseName;
            while (existingNames.Contains(candidate))
            {
                candidate = baseName + "_" + counter.ToString("D2");
                counter++;
            }
            existingNames.Add(candidate);
            Logger.Log("Generated unique name: " + candidate);
            return candidate;
        }

        // Generate a valid, non-colliding View name
        public static string GetUniqueName(Document doc, string baseName)
        {
            // Blank base names throw, so a name consisting only of a counter cannot be produced.
            if (string.IsNullOrWhiteSpace(baseName))
                throw new ArgumentException("Base name cannot be null or whitespace.", nameof(baseName));

            int counter = 1;
            string uniqueName = baseName;

            // A candidate collides when a non-type element in the Views category has that name, or
            // when a view already in IVG_Parameters.IVG_Views has it; both checks ignore case. The
            // collector runs again for every candidate checked.
            bool Collides(string candidate)
            {
                // 1A) See if any real View in the document already uses the candidate:
                bool collides = new FilteredElementCollector(doc)
                                     .OfCategory(BuiltInCategory.OST_Views)
                                     .WhereElementIsNotElementType()
                                     .Any(v => v.Name.Equals(candidate, StringComparison.OrdinalIgnoreCase));

                // 1B) Also check our in-memory batch list of IVG_VIEW objects
                if (IVG_Parameters.IVG_Views != null)
                    collides = collides || IVG_Parameters.IVG_Views
                        .Any(v =>
                            v.Revit_View.Name.Equals(candidate, StringComparison.OrdinalIgnoreCase));

                return collides;
            }

            // 2) While we collide, bump the counter: "baseName 01", "baseName 02", etc.
            while (Collides(uniqueName))
            {
                // The base name itself is tried first. After that "Kitchen" becomes "Kitchen 01",
                // "Kitchen 02" and so on, always suffixing the original base rather than the
                // previous candidate.
                uniqueName = $"{baseName} {counter:D2}";
                counter++;
            }

            // uniqueName is free in doc.Views and in our IVG_Parameters list.
            return uniqueName;
        }

        /// <summary>
        /// Reads the room parameter named by creationType.ViewNameParameter as its display string,
        /// or uses "Unknown" when the room lacks it. RoomDocsNaming.Compose combines prefix, value
        /// and text, and GetUniqueName then makes the result unique.
        /// </summary>
        public static string ConstructViewName(Room room, IVG_CREATION_TYPE creationType, Document doc, List<IVG_VIEW> existingIVGViews)
        {
            Parameter nameParam = room.LookupParameter(creationType.ViewNameParameter);
            string paramValue = nameParam != null ? nameParam.AsValueString() : "Unknown";
            string baseName = RoomDocsNaming.Compose(creationType.ViewNamePrefix, paramValue, creationType.ViewNameText);
            return GetUniqueName(doc, baseName);
        }

        /// <summary>
        /// Gives the same composed name as ConstructViewName but without the uniqueness check, so
        /// it can collide. Create_Views_Plans uses it as the title on sheet and as the first name
        /// it tries.
        /// </summary>
        public static string ConstructBaseName(Room room, IVG_CREATION_TYPE creationType, Document doc, List<IVG_VIEW> existingIVGViews)
        {
            Parameter nameParam = room.LookupParameter(creationType.ViewNameParameter);
            string paramValue = nameParam != null ? nameParam.AsValueString() : "Unknown";
            return RoomDocsNaming.Compose(creationType.ViewNamePrefix, paramValue, creationType.ViewNameText);
        }

        /// <summary>
        /// Adds the running number through RoomDocsNaming.WithRunningNumber before the uniqueness
        /// check. The elevation creators pass 1, 2, 3 and so on for consecutive kept views.
        /// </summary>
        public static string ConstructViewName(Room room, IVG_CREATION_TYPE creationType, Document doc, int runningNumber, List<IVG_VIEW> existingIVGViews)
        {
            Parameter nameParam = room.LookupParameter(creationType.ViewNameParameter);
            string paramValue = nameParam != null ? nameParam.AsValueString() : "Unknown";
            string baseName = RoomDocsNaming.WithRunningNumber(
                RoomDocsNaming.Compose(creationType.ViewNamePrefix, paramValue, creationType.ViewNameText),
                runningNumber);
            return GetUniqueName(doc, baseName);
        }

        /// <summary>
        /// Sets IVG_Parameters.ScopeBoxRotation from the first horizontal line in the named scope
        /// box's geometry: the line's plan angle plus 90 degrees, in radians. The value is reset to
        /// 0 first, so a missing box, or a box with no horizontal line, leaves 0 rather than a
        /// value from an earlier call.
        /// </summary>
        public static void CalculateAndSetScopeBoxRotation(Document doc, string scopeBoxName)
        {
            // Reset first 
            IVG_Parameters.ScopeBoxRotation = 0.0;

            // Find the scope box by exact name
            var scopeBoxes = new FilteredElementCollector(doc)
                                  .OfCategory(BuiltInCategory.OST_VolumeOfInterest)
                                  .Where(el => el.Name == scopeBoxName)
                                  .ToList();

            // The name match is exact and case-sensitive. With several boxes of that name, the
            // first one returned by the collector is used.
            if (scopeBoxes.Count == 0)
                return;

            var scopeBoxId = scopeBoxes.First().Id;
            var scopeBox = doc.GetElement(scopeBoxId);

            var options = new Options
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = true,
                DetailLevel = ViewDetailLevel.Fine
            };

            // Walk top-level geometry, but also inspect GeometryInstances
            GeometryElement geomElement = scopeBox.get_Geometry(options);
            Line chosen = null;

            // Prefer a horizontal Line in the scope-box plane
            foreach (GeometryObject geomObj in geomElement)
            {
                if (geomObj is Line lineTop)
                {
                    // Only lines whose direction has exactly zero Z qualify, so a line tilted by
                    // any rounding amount is skipped.
                    if (Math.Abs(lineTop.Direction.Z) != 0.0) continue; // skip non-horizontal
                    chosen = lineTop;
                    break;
                }

                // Lines nested inside a GeometryInstance are searched too, in the transformed
                // coordinates that GetInstanceGeometry returns.
                if (geomObj is GeometryInstance geomInst)
                {
                    var instGeom = geomInst.GetInstanceGeometry();
                    foreach (var g in instGeom)
                    {
                        if (g is Line innerLine && Math.Abs(innerLine.Direction.Z) == 0.0)
                        {
                            chosen = innerLine;
                            break;
                        }
                    }
                }

                // Stops the outer loop once an instance supplied a line, because the inner break
                // only leaves the inner loop.
                if (chosen != null) break;
            }

            if (chosen != null)
            {
                // angle of the line's direction, rotated by +90°
                var dir = chosen.Direction;
                // Atan2 returns values in (-π, π], and adding π/2 moves the range to (-π/2, 3π/2].
                // Direction (1,0,0) gives 0 + π/2 = π/2, and direction (0,1,0) gives π/2 + π/2 =
                // π.
                IVG_Parameters.ScopeBoxRotation = Math.Atan2(dir.Y, dir.X) + (Math.PI / 2.0);
            }
        }

        /// <summary>
        /// When the project's length display unit is metres, centimetres or millimetres, divides
        /// the spacing, offset and paper-offset values in IVG_Parameters by 2.54. It further
        /// divides Offset_around_plan by 12 and multiplies Views_Min_Elevation_Width by
        /// 0.032808399. Values are rescaled in place, so a second call divides them by 2.54 again.
        /// Other length units leave them untouched.
        /// </summary>
        public static void AdjustParametersForMetricUnits(Document doc)
        {
            // Get the UnitTypeId for the document's settings
            ForgeTypeId unitTypeID = doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();

            // Check if the project is in metric units (Meters, Millimeters, Centimeters)
            if (unitTypeID == UnitTypeId.Meters ||
                unitTypeID == UnitTypeId.Centimeters ||
                unitTypeID == UnitTypeId.Millimeters)
            {
                // A stored 2.54 becomes 1.0, and 254 becomes 100.
                double scaleToMetric = 1.0 / 2.54;

                IVG_Parameters.Spacing_Horizontal *= scaleToMetric;
                IVG_Parameters.Spacing_Vertical *= scaleToMetric;
                IVG_Parameters.Offset_Top *= scaleToMetric;
                IVG_Parameters.Offset_Bottom *= scaleToMetric;
                IVG_Parameters.Offset_Left *= scaleToMetric;
                IVG_Parameters.Offset_Right *= scaleToMetric;

                IVG_Parameters.Paper_Offset_Top *= scaleToMetric;
                IVG_Parameters.Paper_Offset_Bottom *= scaleToMetric;
                IVG_Parameters.Paper_Offset_Left *= scaleToMetric;
                IVG_Parameters.Paper_Offset_Right *= scaleToMetric;

                IVG_Parameters.Offset_around_plan *= scaleToMetric;

                // Convert inches to feet
                double convertInchesToFeet = 1.0 / 12.0;               // 12 inches in a foot
                double scaleCorrectionFactor = 0.032808399;            // centimetres to feet

                // Offset_around_plan is divided by 2.54 and then by 12, a total factor of 1/30.48,
                // so a stored 30.48 ends as 1.0. GetPlanOffsetCmFromSettings multiplies by 30.48
                // when it uses this value as its fallback.
                IVG_Parameters.Offset_around_plan *= convertInchesToFeet;
                // Views_Min_Elevation_Width only gets this factor, not the 2.54 division, so 100
                // becomes about 3.28. The elevation creators compare it against crop widths and
                // segment lengths in feet.
                IVG_Parameters.Views_Min_Elevation_Width *= scaleCorrectionFactor;
            }
        }

        /// <summary>
        /// Creates a filled region in the view shaped from the room outline. Room boundary loops
        /// are tessellated into crop-local 2D, recentred, scaled to integer millimetres and unioned
        /// with Clipper. The largest result is grown by the plan crop offset from settings to form
        /// the inner loop. With makeFrame and a non-zero offsetCentimeters, the inner loop is grown
        /// again to form an outer loop, and the region becomes the band between the two. Otherwise
        /// the region fills the inner loop.
        /// </summary>
        public static FilledRegion CreateFilledRegionAroundRoom(
            Document doc,
            View view,
            Room room,
            double offsetCentimeters,
            bool makeFrame,
            FilledRegionType regionTypeOverride = null)
        {
            if (doc == null) throw new ArgumentNullException(nameof(doc));
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (room == null) throw new ArgumentNullException(nameof(room));

            // --------------------------------------------------------------------
            // Region type and view transforms
            // --------------------------------------------------------------------
            FilledRegionType regionType = regionTypeOverride ?? ResolveFilledRegionType(doc);

            // The crop box transform defines the 2D frame: toLocal maps model points into crop-box
            // coordinates whose XY is the view plane, and toModel maps them back. A view without a
            // crop box throws.
            BoundingBoxXYZ cropBox = view.CropBox ?? throw new InvalidOperationException("View has no crop box.");
            Transform toModel = cropBox.Transform;
            Transform toLocal = toModel.Inverse;

            // --------------------------------------------------------------------
            // 1) Build room boundary in VIEW-LOCAL 2D (feet)
            // --------------------------------------------------------------------
            var opts = new SpatialElementBoundaryOptions();
            // Default boundary options are used, so the boundary location is whatever the
            // SpatialElementBoundaryOptions default gives.
            var segLoops = room.GetBoundarySegments(opts);
            if (segLoops == null || segLoops.Count == 0)
                throw new InvalidOperationException("Room boundary segments not found or room not enclosed.");

            var loopsLocal = new List<List<XYZ>>();

            foreach (var segs in segLoops)
            {
                var loopLocal = new List<XYZ>();
                foreach (var seg in segs)
                {
                    // Each boundary curve is tessellated, so arcs become chains of short chords.
                    // Points within 1e-9 ft of the previous one are dropped, which removes the
                    // repeated point where one segment ends and the next starts.
                    IList<XYZ> tess = seg.GetCurve().Tessellate();
                    for (int i = 0; i < tess.Count; i++)
                    {
                        XYZ local = toLocal.OfPoint(tess[i]);       // model -> view-local
                        local = new XYZ(local.X, local.Y, 0.0);     // Z ignored in 2D

                        if (loopLocal.Count == 0 || loopLocal[loopLocal.Count - 1].DistanceTo(local) > 1e-9)
                            loopLocal.Add(local);
                    }
                }
                // close only if not already closed
                if (loopLocal.Count >= 2 &&
                    loopLocal[0].DistanceTo(loopLocal[loopLocal.Count - 1]) > 1e-9)
                    loopLocal.Add(loopLocal[0]);

                // Four points, counting the repeated closing point, make a triangle, the smallest
                // ring kept. Smaller rings are discarded without error.
                if (loopLocal.Count >= 4)
                    loopsLocal.Add(loopLocal);
            }

            // Thrown only when every ring was discarded above.
            if (loopsLocal.Count == 0)
                throw new InvalidOperationException("Failed to tessellate room boundary.");

            // Recenter all loops around the centroid of the first loop for Clipper conditioning
            var center0 = ComputeCentroid2D(loopsLocal[0]);
            for (int i = 0; i < loopsLocal.Count; i++)
                loopsLocal[i] = Shift2D(loopsLocal[i], -center0.X, -center0.Y);

            // --------------------------------------------------------------------
            // 2) Union all room rings with NonZero
            // --------------------------------------------------------------------
            const double feetToMm = 304.8;

            // One foot is 304.8 mm, so Clipper works in whole millimetres: a local x of 10.5 ft
            // becomes 3200.4 and rounds to 3200. Detail finer than 1 mm is lost.
            var polysMm = new List<List<IntPoint>>(loopsLocal.Count);
            foreach (var ring in loopsLocal)
            {
                // Each ring is reversed when needed so all rings share one orientation. Under
                // NonZero filling, an inner room loop then adds to the fill instead of cutting a
                // hole, so the union returns outer outlines only.
                var pm = new List<IntPoint>(ring.Count);
                for (int i = 0; i < ring.Count; i++)
                    pm.Add(new IntPoint(
                        (long)Math.Round(ring[i].X * feetToMm),
                        (long)Math.Round(ring[i].Y * feetToMm)));

                // enforce CCW outer
                if (!ClipperLib.Clipper.Orientation(pm)) pm.Reverse();
                polysMm.Add(pm);
            }

            var cUnion = new Clipper();
            cUnion.AddPolygons(polysMm, PolyType.ptSubject);

            var merged = new List<List<IntPoint>>();
            // Both fill rules are NonZero because every ring is a subject. The union merges
            // overlapping or touching rings into as few outlines as possible.
            cUnion.Execute(ClipType.ctUnion, merged, PolyFillType.pftNonZero, PolyFillType.pftNonZero);
            if (merged == null || merged.Count == 0)
                throw new InvalidOperationException("Failed to union room boundary.");

            // When the union yields separate pieces, only the one with the largest absolute area
            // is kept, and the others do not appear in the region.
            var roomPoly = merged.OrderByDescending(p => Math.Abs(Clipper.Area(p))).First();

            // --------------------------------------------------------------------
            // 3) Crop offset from the plan settings grows the inner loop
            // --------------------------------------------------------------------
            double cropOffsetMm = UnitUtils.ConvertToInternalUnits(
                GetPlanOffsetCmFromSettings(view as ViewPlan), UnitTypeId.Centimeters) * feetToMm;

            // A settings offset of 30 cm is 0.9843 ft internally, and times 304.8 that gives 300
            // mm. Offsets below 1e-6 mm skip Clipper entirely, and a negative value shrinks the
            // outline. For views that are not plans, view as ViewPlan gives null and
            // GetPlanOffsetCmFromSettings falls back to Offset_around_plan.
            if (Math.Abs(cropOffsetMm) > 1e-6)
            {
                // Clipper's offset grows a polygon for a positive delta only when the polygon has
                // positive orientation, which is why the polygon is reversed before offsetting.
                if (!Clipper.Orientation(roomPoly)) roomPoly.Reverse();

                var grown = Clipper.OffsetPolygons(
                    new List<List<IntPoint>>() { roomPoly }, cropOffsetMm, JoinType.jtMiter);
                if (grown == null || grown.Count == 0)
                    throw new InvalidOperationException("Crop offset (inner) failed.");

                // Mitre joins keep square corners square. The largest output is kept in case the
                // offset produces several pieces.
                roomPoly = grown.OrderByDescending(p => Math.Abs(Clipper.Area(p))).First();
            }

            // --------------------------------------------------------------------
            // 4) FRAME = ring between outer (masking) and inner (crop)
            //    - outer = the inner offset outwards by offsetCentimeters
            // --------------------------------------------------------------------
            CurveLoop outerLoop = null;
            List<IntPoint> framePoly = null;

            // With offsetCentimeters 50 the frame offset is 500 mm. It is applied to the already
            // grown inner polygon, so the band is 50 cm wide whatever the crop offset is.
            if (makeFrame)
            {
                double frameOffsetMm = UnitUtils.ConvertToInternalUnits(offsetCentimeters, UnitTypeId.Centimeters) * feetToMm;
                if (Math.Abs(frameOffsetMm) > 1e-6)
                {
                    if (!Clipper.Orientation(roomPoly)) roomPoly.Reverse();

                    var frameOff = Clipper.OffsetPolygons(
                        new List<List<IntPoint>>() { roomPoly }, frameOffsetMm, JoinType.jtMiter);
                    if (frameOff == null || frameOff.Count == 0)
                        throw new InvalidOperationException("Frame offset (outer) failed.");

                    framePoly = frameOff.OrderByDescending(p => Math.Abs(Clipper.Area(p))).First();
                }
            }

            // Converts back to model lines, using center0 to undo the recentring. Edges shorter
            // than the short-curve tolerance are not appended.
            var innerLoop = BuildModelLoopFromLocalMmPolygon(roomPoly, center0, toModel, doc.Application.ShortCurveTolerance);
            // A loop left with fewer than three curves comes back null and is reported as
            // degenerated.
            innerLoop = FilterShortSegmentsSafe(innerLoop, doc.Application.ShortCurveTolerance);
            if (innerLoop == null || innerLoop.ToList().Count < 3)
                throw new InvalidOperationException("Inner loop degenerated.");

            if (makeFrame && framePoly != null)
            {
                outerLoop = BuildModelLoopFromLocalMmPolygon(framePoly, center0, toModel, doc.Application.ShortCurveTolerance);
                outerLoop = FilterShortSegmentsSafe(outerLoop, doc.Application.ShortCurveTolerance);
                if (outerLoop == null || outerLoop.ToList().Count < 3)
                    throw new InvalidOperationException("Outer loop degenerated.");
            }

            // The inner loop is made clockwise and the outer loop counter-clockwise in the
            // crop-local plane, the pairing used for a region with a hole.
            innerLoop = EnsureOrientationLocal(innerLoop, toLocal, ccw: false);
            if (outerLoop != null)
                outerLoop = EnsureOrientationLocal(outerLoop, toLocal, ccw: true);

            // Without a frame, or when a zero frame offset left framePoly null, the region is the
            // inner loop alone and covers the room plus the crop offset. With a frame, the list is
            // the outer loop first and then the inner loop as the hole.
            var loops = (!makeFrame || outerLoop == null)
                ? new List<CurveLoop> { innerLoop }
                : new List<CurveLoop> { outerLoop, innerLoop }; // outer (mask) + inner (hole)

            // The region belongs to the given view. Its type is regionTypeOverride, or the one
            // returned by ResolveFilledRegionType.
            return FilledRegion.Create(doc, regionType.Id, view.Id, loops);
        }

        /// <summary>
        /// Returns a new list with every point moved by (dx, dy) and z set to 0. The input list is
        /// not changed.
        /// </summary>
        private static List<XYZ> Shift2D(List<XYZ> pts, double dx, double dy)
        {
            var o = new List<XYZ>(pts.Count);
            for (int i = 0; i < pts.Count; i++)
                o.Add(new XYZ(pts[i].X + dx, pts[i].Y + dy, 0.0));
            return o;
        }

        /// <summary>
        /// Creates a filled region from the view's crop outline. The inner loop is the largest crop
        /// shape loop, or the crop box rectangle when no shape is available. It is tessellated into
        /// crop-local 2D, recentred, scaled to millimetres and grown by offsetCentimeters to form
        /// the outer loop. With makeFrame the region is the band between outer and inner; without
        /// it, the region covers the whole grown outline.
        /// </summary>
        public static FilledRegion CreateFilledRegionAroundViewCrop(
            Document doc,
            View view,
            double offsetCentimeters,
            bool makeFrame,
            FilledRegionType regionTypeOverride = null)
        {
            if (doc == null) throw new ArgumentNullException(nameof(doc));
            if (view == null) throw new ArgumentNullException(nameof(view));

            // Choose region type (frame uses it; inner-only can use it too)
            FilledRegionType regionType = regionTypeOverride ?? ResolveFilledRegionType(doc);

            // Crop box transforms
            BoundingBoxXYZ cropBox = view.CropBox ?? throw new InvalidOperationException("View has no crop box.");
            Transform toModel = cropBox.Transform;      
            Transform toLocal = toModel.Inverse;        // model -> crop-local (feet)

            // --------------------------------------------------------------------
            // 1) Build inner loop = actual crop extent (shape manager first)
            // --------------------------------------------------------------------
            IList<CurveLoop> innerLoops = null;
            try
            {
                // Any exception from the shape manager or GetCropShape is swallowed and handled
                // like an empty result.
                var csm = view.GetCropRegionShapeManager();
                if (csm != null)
                    innerLoops = csm.GetCropShape(); // model-space loops
            }
            catch { /* ignore; fallback below */ }

            if (innerLoops == null || innerLoops.Count == 0)
            {
                // Fallback rectangle in MODEL coords on the view plane
                XYZ min = cropBox.Min;
                XYZ max = cropBox.Max;

                // These are the four crop box corners at local z = 0, mapped to model space and
                // traced min-min, max-min, max-max, min-max. The last line closes back to p0.
                XYZ p0 = toModel.OfPoint(new XYZ(min.X, min.Y, 0));
                XYZ p1 = toModel.OfPoint(new XYZ(max.X, min.Y, 0));
                XYZ p2 = toModel.OfPoint(new XYZ(max.X, max.Y, 0));
                XYZ p3 = toModel.OfPoint(new XYZ(min.X, max.Y, 0));

                var rectLoop = new CurveLoop();
                rectLoop.Append(Line.CreateBound(p0, p1));
                rectLoop.Append(Line.CreateBound(p1, p2));
                rectLoop.Append(Line.CreateBound(p2, p3));
                rectLoop.Append(Line.CreateBound(p3, p0));
                innerLoops = new List<CurveLoop> { rectLoop };
            }

            // When the crop shape has several loops, the one with the largest absolute tessellated
            // area in the crop-local frame wins.
            var innerLoop = innerLoops
                .OrderByDescending(cl => Math.Abs(AreaLocal_Tessellated(cl, toLocal)))
                .First();
            // Curves shorter than the short-curve tolerance are removed. With fewer than three
            // left, the null result is reported as an error.
            innerLoop = FilterShortSegmentsSafe(innerLoop, doc.Application.ShortCurveTolerance);
            if (innerLoop == null || innerLoop.ToList().Count < 3)
                throw new InvalidOperationException("Crop inner loop too small or degenerate.");

            // --------------------------------------------------------------------
            // 2) Local polygon, recenter on centroid, Clipper offset
            // --------------------------------------------------------------------
            var innerLocal = TessellateToLocal2D(innerLoop, toLocal);  // FULL tessellation
            // Fewer than three points cannot enclose an area for Clipper.
            if (innerLocal.Count < 3) throw new InvalidOperationException("Inner polygon has < 3 vertices.");

            // The recentring is undone later by passing center to
            // BuildModelLoopFromLocalMmPolygon.
            var center = ComputeCentroid2D(innerLocal);
            var innerShifted = Shift2D(innerLocal, -center.X, -center.Y);

            var poly = new List<IntPoint>(innerShifted.Count);
            for (int i = 0; i < innerShifted.Count; i++)
                poly.Add(new IntPoint((long)Math.Round(innerShifted[i].X * 304.8), (long)Math.Round(innerShifted[i].Y * 304.8)));

            var cropOffsetInternal = UnitUtils.ConvertToInternalUnits(offsetCentimeters, UnitTypeId.Centimeters);
            // offsetCentimeters 50 gives 1.6404 ft internally, and times 304.8 that is 500 mm of
            // outward growth.
            double cropOffsetMm = cropOffsetInternal * 304.8;

            // Ensure CCW for consistent OUTWARD inflate
            if (!Clipper.Orientation(poly)) poly.Reverse();

            var offOut = Clipper.OffsetPolygons(
                new List<List<IntPoint>> { poly },
                +cropOffsetMm,
                JoinType.jtMiter);

            if (offOut == null || offOut.Count == 0)
                throw new InvalidOperationException("Failed to offset crop polygon.");

            // If the offset splits the polygon, only the largest piece becomes the outer loop.
            var outerPoly = offOut.OrderByDescending(p => Math.Abs(Clipper.Area(p))).First();

            // --------------------------------------------------------------------
            // 3) Back to MODEL, then filter short segments
            // --------------------------------------------------------------------
            var outerLoop = BuildModelLoopFromLocalMmPolygon(outerPoly, center, toModel, doc.Application.ShortCurveTolerance);
            // Short edges are filtered after the conversion, and a result with fewer than three
            // curves is an error.
            outerLoop = FilterShortSegmentsSafe(outerLoop, doc.Application.ShortCurveTolerance);
            if (outerLoop == null || outerLoop.ToList().Count < 3)
                throw new InvalidOperationException("Outer loop degenerated after offset.");

            // --------------------------------------------------------------------
            // Frame = outer + inner, else just outer
            // Orient them so OUTER = CCW, INNER = CW in the VIEW PLANE
            // --------------------------------------------------------------------
            outerLoop = EnsureOrientationLocal(outerLoop, toLocal, ccw: true);
            // The hole is the crop loop itself, not a loop rebuilt from the Clipper polygon, so
            // any arcs in the crop shape stay arcs.
            innerLoop = EnsureOrientationLocal(innerLoop, toLocal, ccw: false);

            // With makeFrame the list is [outer, inner] and the region is a ring around the crop.
            // Without it the region is the outer loop alone and also covers the cropped area.
            IList<CurveLoop> loops = makeFrame
                ? new List<CurveLoop> { outerLoop, innerLoop }  // [OUTER, INNER]
                : new List<CurveLoop> { outerLoop };

            return FilledRegion.Create(doc, regionType.Id, view.Id, loops);
        }

        /// <summary>
        /// Signed shoelace area of the fully tessellated loop in the given local frame; positive
        /// means counter-clockwise in that frame. The repeated closing point adds a zero term, and
        /// fewer than three points give 0.
        /// </summary>
        private static double AreaLocal_Tessellated(CurveLoop loop, Transform toLocalT)
        {
            var pts = TessellateToLocal2D(loop, toLocalT);
            if (pts.Count < 3) return 0.0;
            double s = 0.0;
            for (int i = 0; i < pts.Count; i++)
            {
                var a = pts[i];
                var b = pts[(i + 1) % pts.Count];
                s += (a.X * b.Y - b.X * a.Y);
            }
            return 0.5 * s;
        }

        /// <summary>
        /// Tessellates every curve into local points and drops points within 1e-9 ft of the one
        /// kept before. It flattens z to 0 and appends the first point when the ring is not already
        /// closed. The returned list therefore usually ends with a copy of its first point, which
        /// ComputeCentroid2D expects.
        /// </summary>
        private static List<XYZ> TessellateToLocal2D(CurveLoop loop, Transform toLocalT)
        {
            var raw = new List<XYZ>();
            foreach (Curve c in loop)
            {
                IList<XYZ> pts = c.Tessellate();     // full chord approx
                for (int i = 0; i < pts.Count; i++)
                    raw.Add(toLocalT.OfPoint(pts[i]));
            }

            var filtered = new List<XYZ>();
            for (int i = 0; i < raw.Count; i++)
            {
                if (filtered.Count == 0 || filtered[filtered.Count - 1].DistanceTo(raw[i]) > 1e-9)
                    filtered.Add(new XYZ(raw[i].X, raw[i].Y, 0.0));
            }
            if (filtered.Count >= 2 && filtered[0].DistanceTo(filtered[filtered.Count - 1]) > 1e-9)
                filtered.Add(filtered[0]);

            return filtered;
        }

        /// <summary>
        /// Area centroid of a closed ring whose last point repeats the first. For
        /// (0,0),(2,0),(2,2),(0,2),(0,0) the cross terms are 0, 4, 4 and 0, so A = 4, Cx = 24 and
        /// Cy = 24, and the centroid is (24/24, 24/24) = (1,1). Rings of fewer than four points, or
        /// with near-zero area, return the origin.
        /// </summary>
        private static XYZ ComputeCentroid2D(List<XYZ> pts)
        {
            // Shoelace centroid; assumes non-self-intersecting polygon
            if (pts == null || pts.Count < 4) return new XYZ(0, 0, 0); // ensure closed ring

            double A = 0, Cx = 0, Cy = 0;
            // The loop stops one point early because the last point is the closing copy. A ring
            // without that copy would miss its closing edge.
            for (int i = 0; i < pts.Count - 1; i++)
            {
                double x0 = pts[i].X, y0 = pts[i].Y;
                double x1 = pts[i + 1].X, y1 = pts[i + 1].Y;
                double cross = (x0 * y1 - x1 * y0);
                A += cross;
                Cx += (x0 + x1) * cross;
                Cy += (y0 + y1) * cross;
            }
            A *= 0.5;
            if (Math.Abs(A) < 1e-12) return new XYZ(0, 0, 0);
            return new XYZ(Cx / (6.0 * A), Cy / (6.0 * A), 0);
        }

        /// <summary>
        /// Maps a Clipper polygon in integer millimetres back to model lines. Each point is divided
        /// by 304.8, shifted by localShift to undo the recentring, and transformed by toModelT.
        /// With shift (2, 1), the point (3048, 0) becomes local (12, 1) ft.
        /// </summary>
        private static CurveLoop BuildModelLoopFromLocalMmPolygon(List<IntPoint> polyMm, XYZ localShift, Transform toModelT, double shortTolFt)
        {
            var pts = new List<XYZ>(polyMm.Count);
            for (int i = 0; i < polyMm.Count; i++)
            {
                double x = (polyMm[i].X / 304.8) + localShift.X;   // mm back to local feet, then undo the recentering shift
                double y = (polyMm[i].Y / 304.8) + localShift.Y;
                var local = new XYZ(x, y, 0.0);
                pts.Add(toModelT.OfPoint(local));                   // back to MODEL
            }
            // ensure closed
            if (pts.Count >= 2 && pts[0].DistanceTo(pts[pts.Count - 1]) > 1e-9)
                pts.Add(pts[0]);

            // The closing point appended above makes the last edge run back to the start.
            var loop = new CurveLoop();
            for (int i = 0; i < pts.Count - 1; i++)
            {
                XYZ A = pts[i], B = pts[i + 1];
                // Edges shorter than shortTolFt are not appended, since Line.CreateBound would
                // reject them.
                if (A.DistanceTo(B) < shortTolFt) continue;
                loop.Append(Line.CreateBound(A, B));
            }
            return loop;
        }

        // Drop tiny segments (that Revit rejects) without deforming geometry
        private static CurveLoop FilterShortSegmentsSafe(CurveLoop loop, double tol)
        {
            var kept = new List<Curve>();
            foreach (var c in loop)
                if (c.Length >= tol) kept.Add(c);

            if (kept.Count < 3) return null;  // too small to be usable

            return CurveLoop.Create(kept);
        }

        /// <summary>
        /// Returns the loop unchanged when its tessellated signed area already has the wanted sign.
        /// Otherwise it reverses both the order of the curves and the direction of each curve. A
        /// zero area counts as clockwise.
        /// </summary>
        private static CurveLoop EnsureOrientationLocal(CurveLoop loop, Transform toLocalT, bool ccw)
        {
            double a = AreaLocal_Tessellated(loop, toLocalT);
            bool isCcw = (a > 0);
            if (isCcw == ccw) return loop;

            var lines = new List<Curve>(loop);
            var rev = new List<Curve>(lines.Count);
            for (int i = lines.Count - 1; i >= 0; i--)
                rev.Add(lines[i].CreateReversed());
            return CurveLoop.Create(rev);
        }

        /// <summary>
        /// Builds model lines between consecutive Clipper points, wrapping the last point to the
        /// first so the closing edge exists. Coordinates are divided by 304.8 and mapped through
        /// toModel without any recentring shift, so it fits polygons that were never shifted. Point
        /// pairs closer than half the tolerance are skipped.
        /// </summary>
        private static CurveLoop BuildLoopFromPolygonOnViewPlane(List<IntPoint> poly, Transform toModel, double tol)
        {
            var loop = new CurveLoop();
            for (int i = 0; i < poly.Count; i++)
            {
                IntPoint P0 = poly[i];
                IntPoint P1 = poly[(i + 1) % poly.Count];

                XYZ pLocal = new XYZ(P0.X / 304.8, P0.Y / 304.8, 0);
                XYZ qLocal = new XYZ(P1.X / 304.8, P1.Y / 304.8, 0);
                XYZ pModel = toModel.OfPoint(pLocal);
                XYZ qModel = toModel.OfPoint(qLocal);

                if (!IsAlmostEqualTo(pModel, qModel, tol * 0.5))
                    loop.Append(Line.CreateBound(pModel, qModel));
            }
            return loop;
        }

        private static double ParseOffsetCm(string s, double @default = 50.0)
        {
            if (string.IsNullOrWhiteSpace(s)) return @default;
            s = s.Trim().Replace(',', '.');
            return double.TryParse(s, System.Globalization.NumberStyles.Float,
                               System.Globalization.CultureInfo.InvariantCulture,
                               out var x) ? x : @default;
        }

        /// <summary>
        /// Always builds a two-loop mask: the crop outline as the hole, and the same outline grown
        /// by MASK_FRAME_OFFSET_CM as the outer edge. Unlike CreateFilledRegionAroundViewCrop, it
        /// measures loops in the view's origin/right/up frame and builds the polygon from curve
        /// start points only. It also does not recentre before scaling to millimetres.
        /// </summary>
        public static FilledRegion CreateFilledRegionFromCropBox(Document doc, View view)
        {
            if (doc == null || view == null)
                throw new ArgumentNullException("Document or view is null.");

            // 50 cm inflate expressed in internal units (feet)
            double offsetFt = UnitUtils.ConvertToInternalUnits(MASK_FRAME_OFFSET_CM, UnitTypeId.Centimeters);

            // Resolve region type
            FilledRegionType regionType = ResolveFilledRegionType(doc);

            // --------------------------------------------------------------------
            // 1) Read the crop extent: view.GetCropRegionShapeManager().GetCropShape()
            //    If unavailable, fall back to CropBox rectangle.
            // --------------------------------------------------------------------
            IList<CurveLoop> shapes;
            // GetCropRegionShapeManager runs outside the try, so only an exception from
            // GetCropShape turns into the rectangle fallback.
            ViewCropRegionShapeManager mgr = view.GetCropRegionShapeManager();
            try
            {
                shapes = mgr.GetCropShape();
            }
            catch
            {
                shapes = null;
            }

            CurveLoop innerLoop = null;
            if (shapes == null || shapes.Count == 0)
            {
                // fallback: turn CropBox into a rectangle perimeter at z=0 (model)
                var bb = view.CropBox;
                // An absent crop box is reported with the view's name.
                if (bb == null)
                    throw new InvalidOperationException("View '" + view.Name + "' does not have a crop box.");

                // The rectangle lies at crop-local z = 0 and is traced min-min, max-min, max-max,
                // min-max and back to the start.
                Transform t = bb.Transform;
                XYZ min = bb.Min;
                XYZ max = bb.Max;

                CurveLoop rect = new CurveLoop();
                rect.Append(Line.CreateBound(t.OfPoint(new XYZ(min.X, min.Y, 0)), t.OfPoint(new XYZ(max.X, min.Y, 0))));
                rect.Append(Line.CreateBound(t.OfPoint(new XYZ(max.X, min.Y, 0)), t.OfPoint(new XYZ(max.X, max.Y, 0))));
                rect.Append(Line.CreateBound(t.OfPoint(new XYZ(max.X, max.Y, 0)), t.OfPoint(new XYZ(min.X, max.Y, 0))));
                rect.Append(Line.CreateBound(t.OfPoint(new XYZ(min.X, max.Y, 0)), t.OfPoint(new XYZ(min.X, min.Y, 0))));
                shapes = new List<CurveLoop> { rect };
            }

            // Choose the largest loop in plan (by |area| on view plane)
            var sortedInner = shapes.OrderByDescending(cl => Math.Abs(AreaOnViewPlane(cl, view))).ToList();
            // The AreaOnViewPlane used here is the class method, which uses only curve start
            // points, so arcs count as chords when picking the largest loop.
            innerLoop = sortedInner[0];
            // FilterShortSegments keeps only curves strictly longer than the tolerance, while
            // FilterShortSegmentsSafe also keeps curves of exactly that length.
            innerLoop = FilterShortSegments(innerLoop, doc.Application.ShortCurveTolerance);
            if (innerLoop == null || innerLoop.ToList().Count < 3)
                throw new InvalidOperationException("Crop shape is too small or degenerate (inner loop).");

            // --------------------------------------------------------------------
            // 2) Prepare view-plane 2D transforms
            // --------------------------------------------------------------------
            GetView2DTransforms(view, out Transform toLocal, out Transform toModel);

            // Convert inner loop to view-local 2D polygon (ft -> mm for Clipper)
            List<XYZ> innerLocal = CurvesToLocalPolygon(innerLoop, toLocal);
            // Local coordinates are relative to the view origin and are not recentred, so points
            // far from the origin give large integers. A local x of 10.5 ft becomes 3200.4 mm and
            // rounds to 3200.
            var poly = new List<IntPoint>(innerLocal.Count);
            for (int i = 0; i < innerLocal.Count; i++)
                poly.Add(new IntPoint((long)Math.Round(innerLocal[i].X * 304.8), (long)Math.Round(innerLocal[i].Y * 304.8)));

            // 50 cm converts to about 1.6404 ft and then to 500 mm.
            double delta = offsetFt * 304.8; // ft -> mm for Clipper

            // --------------------------------------------------------------------
            // 3) Offset outward by 50 cm
            // --------------------------------------------------------------------
            var offOut = Clipper.OffsetPolygons(new List<List<IntPoint>> { poly }, delta, JoinType.jtMiter);
            if (offOut == null || offOut.Count == 0)
                throw new InvalidOperationException("Failed to offset crop shape.");

            // The largest piece of the offset result becomes the outer loop.
            var outerPoly = offOut.OrderByDescending(p => Math.Abs(Clipper.Area(p))).First();

            // --------------------------------------------------------------------
            // 4) Build the model-space outer loop from the local 2D polygon
            // --------------------------------------------------------------------
            CurveLoop outerLoop = new CurveLoop();
            // The modulo index pairs the last point with the first, so the closing edge is built
            // without a repeated point.
            for (int i = 0; i < outerPoly.Count; i++)
            {
                IntPoint P0 = outerPoly[i];
                IntPoint P1 = outerPoly[(i + 1) % outerPoly.Count];

                XYZ pLocal = new XYZ(P0.X / 304.8, P0.Y / 304.8, 0);
                XYZ qLocal = new XYZ(P1.X / 304.8, P1.Y / 304.8, 0);
                XYZ pModel = toModel.OfPoint(pLocal);
                XYZ qModel = toModel.OfPoint(qLocal);

                // C# binds this call to XYZ's own instance IsAlmostEqualTo, not to the private
                // extension method near the end of the class, because instance members take
                // precedence over extension methods.
                if (!pModel.IsAlmostEqualTo(qModel, doc.Application.ShortCurveTolerance * 0.5))
                    outerLoop.Append(Line.CreateBound(pModel, qModel));
            }
            // Short curves are removed again, and fewer than three left is an error.
            outerLoop = FilterShortSegments(outerLoop, doc.Application.ShortCurveTolerance);
            if (outerLoop == null || outerLoop.ToList().Count < 3)
                throw new InvalidOperationException("Outer loop degenerated after offset.");

            // Orientation is measured in the view's right/up frame: the outer loop
            // counter-clockwise, the inner loop clockwise.
            outerLoop = EnsureLoopOrientationOnView(outerLoop, view, wantCCW: true);
            innerLoop = EnsureLoopOrientationOnView(innerLoop, view, wantCCW: false);

            // --------------------------------------------------------------------
            // 5) FilledRegion: outer (mask) + inner (hole)
            // --------------------------------------------------------------------
            var loops = new List<CurveLoop> { outerLoop, innerLoop };
            // The type comes from ResolveFilledRegionType; this method has no override parameter.
            return FilledRegion.Create(doc, regionType.Id, view.Id, loops);
        }

        /// <summary>
        /// Signed area of the loop's start points in the view's origin/right/up frame. Arcs count
        /// as their chords, and a positive value means counter-clockwise as seen in the view.
        /// </summary>
        private static double AreaOnViewPlane(CurveLoop loop, View view)
        {
            // Project loop points into the view's local 2D frame (origin/right/up)
            GetView2DTransforms(view, out Transform toLocal, out _);
            var pts = loop.ToList().Select(c => toLocal.OfPoint(c.GetEndPoint(0))).ToList();
            double a = 0.0;
            for (int i = 0; i < pts.Count; i++)
            {
                XYZ p0 = pts[i], p1 = pts[(i + 1) % pts.Count];
                // signed area via cross-product in 2D
                a += p0.X * p1.Y - p1.X * p0.Y;
            }
            return 0.5 * a;
        }

        /// <summary>
        /// Returns one view-local point per curve, its start point, with z set to 0. A CurveLoop
        /// does not repeat its first point, so the removal below only fires when the first and last
        /// curves start at the same place.
        /// </summary>
        private static List<XYZ> CurvesToLocalPolygon(CurveLoop loop, Transform toLocal)
        {
            var pts = loop.ToList();
            var poly = new List<XYZ>(pts.Count);
            foreach (Curve c in pts)
            {
                XYZ p = toLocal.OfPoint(c.GetEndPoint(0));
                poly.Add(new XYZ(p.X, p.Y, 0)); // ignore Z (in view-local frame Z should be ~0)
            }
            // Drop a duplicated closing point
            if (poly.Count >= 2 && poly.First().IsAlmostEqualTo(poly.Last(), 1e-9))
                poly.RemoveAt(poly.Count - 1);
            return poly;
        }

        /// <summary>
        /// Local x is view right, y is view up and z is their cross product, with the view origin
        /// as local zero; toLocal is the inverse of toModel. It is built the same way as the local
        /// helper inside SetSketchLineStyles.
        /// </summary>
        private static void GetView2DTransforms(View view, out Transform toLocal, out Transform toModel)
        {
            // Build an orthonormal basis on the view plane: (RightDirection, UpDirection, NormalDirection)
            XYZ origin = view.Origin;
            XYZ right = view.RightDirection.Normalize();
            XYZ up = view.UpDirection.Normalize();
            XYZ normal = right.CrossProduct(up);

            // toModel maps local (x=right, y=up, z=normal) to model
            toModel = Transform.Identity;
            toModel.BasisX = right;
            toModel.BasisY = up;
            toModel.BasisZ = normal;
            toModel.Origin = origin;

            toLocal = toModel.Inverse; // model -> local
        }

        /// <summary>
        /// Keeps curves strictly longer than tol and appends them in order to a new loop. Fewer
        /// than three survivors returns null.
        /// </summary>
        private static CurveLoop FilterShortSegments(CurveLoop loop, double tol)
        {
            var lines = loop.ToList();
            var keep = new List<Curve>();
            foreach (var c in lines)
            {
                if (c.Length > tol)
                    keep.Add(c);
            }
            if (keep.Count < 3) return null;

            var cl = new CurveLoop();
            foreach (var k in keep) cl.Append(k);
            return cl;
        }

        /// <summary>
        /// Measures the sign of the start-point area in the view frame and rebuilds the loop
        /// backwards when it differs from wantCCW. The rebuilt curves are straight lines between
        /// each curve's endpoints, so a reversed arc becomes its chord. A loop already in the
        /// wanted orientation is returned as it is, with any arcs intact. Zero area counts as
        /// clockwise.
        /// </summary>
        private static CurveLoop EnsureLoopOrientationOnView(CurveLoop loopModel, View view, bool wantCCW)
        {
            // Signed area on the VIEW plane
            GetView2DTransforms(view, out Transform toLocal, out _);
            var pts = loopModel.ToList().Select(c => toLocal.OfPoint(c.GetEndPoint(0))).ToList();
            double a = 0.0;
            for (int i = 0; i < pts.Count; i++)
            {
                XYZ p0 = pts[i], p1 = pts[(i + 1) % pts.Count];
                a += (p0.X * p1.Y - p1.X * p0.Y);
            }
            bool isCCW = a > 0;

            if (isCCW != wantCCW)
            {
                // REBUILD REVERSED LINES FROM SCRATCH (no CreateReversed)
                var reversed = loopModel.ToList()
                    .Select(c => Line.CreateBound(c.GetEndPoint(1), c.GetEndPoint(0)))
                    .Reverse()
                    .ToList();

                var cl = new CurveLoop();
                foreach (var l in reversed) cl.Append(l);
                return cl;
            }
            return loopModel;
        }

        /// <summary>
        /// Distance-based comparison: true when the points are less than tol apart.
        /// BuildLoopFromPolygonOnViewPlane calls it in static form. A call written as
        /// a.IsAlmostEqualTo(b, tol) on an XYZ binds to XYZ's own method instead.
        /// </summary>
        private static bool IsAlmostEqualTo(this XYZ a, XYZ b, double tol) => a.DistanceTo(b) < tol;

        /// <summary>
        /// Picks the FilledRegionType whose name matches the FilledRegionTypeName setting, ignoring
        /// case, or else the first type the collector returns. A null setting is read as an empty
        /// name. A document without any filled region type throws.
        /// </summary>
        public static FilledRegionType ResolveFilledRegionType(Autodesk.Revit.DB.Document doc)
        {
            if (doc == null) throw new ArgumentNullException(nameof(doc));

            var wanted = Interior_View_Generator.Properties.Settings.Default.FilledRegionTypeName ?? string.Empty;

            var all = new FilteredElementCollector(doc)
                .OfClass(typeof(FilledRegionType))
                .Cast<FilledRegionType>()
                .ToList();

            if (all.Count == 0)
                throw new InvalidOperationException("No FilledRegionType exists in this document.");

            var match = all.FirstOrDefault(t =>
                t.Name.Equals(wanted, StringComparison.OrdinalIgnoreCase));
            if (match != null) return match;

            // fallback: first type found
            return all.First();
        }

        /// <summary>
        /// Creates up to four elevations around a room, one per marker direction index 0 to 3,
        /// hosted on the given floor plan or on a plan of the room's level. Each elevation gets the
        /// creation type's template, a running-number name and a crop fitted to the room. It is
        /// deleted again when its crop is narrower than Views_Min_Elevation_Width. The kept views
        /// come back as IVG_VIEW entries.
        /// </summary>
        public static List<IVG_VIEW> Create_Views_Elevations_by_Marker(
            Autodesk.Revit.DB.Document doc,
            Room room,
            IVG_CREATION_TYPE creationType,
            IVG_VIEW floorPlanView)
        {
            var createdViews = new List<IVG_VIEW>();

            // With this set to true, every iteration creates its own marker at the room centre, so
            // each elevation is rotated on its own marker.
            bool createMarkerPerElevation = true;//Double elevations are seriously glitched...

            // Resolve the elevation ViewFamilyType
            ViewFamilyType chosenEV = FindViewTypeByName(
                doc,
                ViewFamily.Elevation,
                Interior_View_Generator.Properties.Settings.Default.EV_ViewType);
            // FindViewTypeByName returns null only when the document has no elevation types at
            // all.
            if (chosenEV == null)
                throw new InvalidOperationException("No Elevation ViewFamilyType found in the document.");

            // Retrieve the room's bounding box
            BoundingBoxXYZ bbox = room.get_BoundingBox(null)
                ?? throw new InvalidOperationException("Room bounding box not found.");
            // This is the midpoint of the room's 3D bounding box, mid-height included, and the
            // markers are placed there.
            XYZ roomCenter = (bbox.Min + bbox.Max) / 2;

            // Retrieve or create the ViewPlan
            ViewPlan viewPlan = floorPlanView?.Revit_View as ViewPlan
                               ?? GetOrCreateViewPlan(doc, doc.GetElement(room.LevelId) as Level);
            // The plan is null when GetOrCreateViewPlan failed and already showed a message. The
            // caller then gets an empty list.
            if (viewPlan == null)
                return createdViews;

            // Create or retrieve the ElevationMarker
            ElevationMarker marker = null;

            // Shared-marker path: one marker at the room centre, rotated once by ScopeBoxRotation
            // about the vertical axis through that centre.
            if (!createMarkerPerElevation)
            {
                // Create one marker for the room
                marker = ElevationMarker.CreateElevationMarker(doc, chosenEV.Id, roomCenter, 100);

                if (Math.Abs(IVG_Parameters.ScopeBoxRotation) > 0.000001)
                {
                    Line rotationLine = Line.CreateBound(roomCenter, roomCenter + XYZ.BasisZ);
                    ElementTransformUtils.RotateElement(doc, marker.Id, rotationLine, IVG_Parameters.ScopeBoxRotation);
                }
            }

            bool first = true;
            int runningNumber = 1;
            // Index i picks which of the marker's four elevation slots CreateElevation fills.
            for (int i = 0; i < 4; i++)
            {
                // If not sharing a marker, instantiate a new one for this elevation
                ElevationMarker thisMarker;
                if (createMarkerPerElevation)
                {
                    // The 100 passed here is the marker's initial view scale.
                    thisMarker = ElevationMarker.CreateElevationMarker(doc, chosenEV.Id, roomCenter, 100);
                }
                else
                {
                    thisMarker = marker;
                }

                // CreateElevation can return null. That direction is then skipped, with no view
                // and no running number used.
                ViewSection elevationView = thisMarker.CreateElevation(doc, viewPlan.Id, i);

                if (elevationView != null)
                {
                    // Possibly rotate the marker about roomCenter
                    if (!IVG_Parameters.Rotate_Plans_No &&
                        Math.Abs(IVG_Parameters.ScopeBoxRotation) > 0.000001)
                    {
                        // Rotates the marker, and its view with it, about a vertical axis through
                        // the room centre by ScopeBoxRotation. This is skipped when plan rotation
                        // is turned off or the angle is below 1e-6 rad.
                        Line rotationLine = Line.CreateBound(roomCenter, roomCenter + XYZ.BasisZ);
                        ElementTransformUtils.RotateElement(doc, thisMarker.Id, rotationLine, IVG_Parameters.ScopeBoxRotation);
                        doc.Regenerate(); // sometimes needed so the new rotation is recognized
                    }

                    doc.Regenerate();

                    // A creation type without a template sets InvalidElementId, which leaves the
                    // view with no template.
                    elevationView.ViewTemplateId = creationType.ViewTemplate?.Id ?? ElementId.InvalidElementId;

                    // Force some geometry regen 
                    doc.Regenerate();

                    // Name the view
                    string viewName = ConstructViewName(room, creationType, doc, runningNumber, IVG_Parameters.IVG_Views);
                    // The ?. operator makes a missing room parameter give null instead of
                    // throwing.
                    string roomNumber = room.get_Parameter(BuiltInParameter.ROOM_NUMBER)?.AsString();
                    string roomName = room.get_Parameter(BuiltInParameter.ROOM_NAME)?.AsString();
                    // The name is set before the width check, so a view deleted below has still
                    // had a name assigned, but it does not use up a running number.
                    elevationView.Name = viewName;

                    // Crop to the room extents
                    CropElevationViewToRoom(elevationView, room, doc);

                    // Regen after crop to keep downstream coords/crops consistent
                    doc.Regenerate();

                    // Width is measured along crop-local X after CropElevationViewToRoom, in feet,
                    // and compared with Views_Min_Elevation_Width.
                    var elevationCropBox = elevationView.CropBox;
                    var elevationWidth = elevationCropBox.Max.X - elevationCropBox.Min.X;

                    // Skipped views do not advance runningNumber, so kept views stay consecutive:
                    // if direction 1 is too narrow, the three kept views are numbered 1, 2 and 3.
                    bool bSkipElevation = (elevationWidth < IVG_Parameters.Views_Min_Elevation_Width);
                    if (bSkipElevation) doc.Delete(elevationView.Id);
                    else
                    {
                        // New row only for the first one if per creationType says so
                        bool newRowThis = (first && creationType.NewLine);

                        // Only the first kept view carries the new-row flag, and only when
                        // creationType.NewLine is set, so a room's elevations start a new row
                        // together.
                        var ivgView = new IVG_VIEW(
                            elevationView,
                            roomNumber,
                            roomName,
                            creationType.ViewType,
                            newRowThis,
                            roomElementId: room.Id);

                        createdViews.Add(ivgView);

                        first = false;
                        runningNumber++;
                    }
                }
            }

            return createdViews;
        }

        /// <summary>
        /// Sets the elevation crop box directly. Local X comes from the segment's endpoints in the
        /// crop frame, with the end point as minimum and the start point as maximum. Local Y comes
        /// from the room bounding box corners, and the old Z bounds are kept. A missing room
        /// geometry or bounding box shows a message and returns without changes.
        /// </summary>
        private static void CropElevationViewToSegment_OLD(ViewSection elevationView, Autodesk.Revit.DB.Curve segment, Room room, Document doc)
        {
            // Ensure the crop box is active and visible
            if (!elevationView.CropBoxActive) elevationView.CropBoxActive = true;
            // The crop box is made active and visible before it is replaced, and again afterwards.
            elevationView.CropBoxVisible = true;

            // Retrieve the elevation view's crop box
            BoundingBoxXYZ currentBoundingBox = elevationView.CropBox ?? new BoundingBoxXYZ();
            Transform cropBoxTransform = currentBoundingBox.Transform;
            Transform inverseTransform = cropBoxTransform.Inverse;

            // Retrieve the room's geometry and bounding box
            var roomGeometry = room.ClosedShell;

            if (roomGeometry == null)
            {
                RoomDocsUi.Show("RoomDocs", "Failed to get room geometry.");
                return;
            }

            BoundingBoxXYZ roomBoundingBox = room.get_BoundingBox(null);
            if (roomBoundingBox == null)
            {
                RoomDocsUi.Show("RoomDocs", "Failed to get room bounding box.");
                return;
            }

            // Transform room bounding box into the crop box's local coordinate system
            XYZ localRoomMin = inverseTransform.OfPoint(roomBoundingBox.Min);
            XYZ localRoomMax = inverseTransform.OfPoint(roomBoundingBox.Max);

            double localRoomMinY = localRoomMin.Y;
            double localRoomMaxY = localRoomMax.Y;

            // Retrieve segment endpoints
            XYZ p0 = segment.GetEndPoint(0);
            XYZ p1 = segment.GetEndPoint(1);

            // Transform wall segment into the crop box's local coordinate system
            XYZ localP0 = inverseTransform.OfPoint(p0);
            XYZ localP1 = inverseTransform.OfPoint(p1);

            // Reset crop box bounds
            currentBoundingBox.Max = new XYZ(localP0.X, localRoomMaxY, currentBoundingBox.Max.Z);
            currentBoundingBox.Min = new XYZ(localP1.X, localRoomMinY, currentBoundingBox.Min.Z);

            // Apply the updated crop box
            elevationView.CropBox = currentBoundingBox;
            elevationView.CropBoxActive = true;
            elevationView.CropBoxVisible = true;

            // Regenerate the document to ensure changes are applied
            doc.Regenerate();
        }

        /// <summary>
        /// Crops an elevation to one boundary curve. Local X spans the curve's tessellated points
        /// in the elevation's crop frame, and local Y spans the room's bounding-box bottom and top
        /// heights. The rectangle is applied as a crop shape, so the crop keeps the view's own
        /// orientation.
        /// </summary>
        private static void CropElevationViewToSegment(
    ViewSection elevationView,
    Autodesk.Revit.DB.Curve curve,
    Room room,
    Document doc)
        {
            // 1) Get the existing transform host
            var oldBB = elevationView.CropBox;       // old bounding box for transform
            // oldT maps crop-local to model coordinates. In an elevation, local X runs across the
            // view and local Y runs up.
            var oldT = oldBB.Transform;          // local->model
            var invT = oldT.Inverse;                // model->local

            // 2) Compute local X-range based on wall curve tessellate
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            // Tessellating covers curved walls, whose extreme local X can lie between the
            // endpoints.
            foreach (var pt in curve.Tessellate())
            {
                var local = invT.OfPoint(pt);
                if (local.X < minX) minX = local.X;
                if (local.X > maxX) maxX = local.X;
            }
            // For offsetting left & right by "offsetFt" in local X
            double offsetFt = 0.0; // 0 for no offset
            // With offsetFt at 0, these lines leave the range unchanged.
            minX -= offsetFt;
            maxX += offsetFt;

            // 3) Compute local Y-range from the room's bounding box Z
            BoundingBoxXYZ roomBB = room.get_BoundingBox(null);
            if (roomBB == null)
                throw new InvalidOperationException("Failed to get room bounding box.");

            double zMin = roomBB.Min.Z;    // bottom
            double zMax = roomBB.Max.Z;    // top

            // Project Z into the same local coordinate system
            XYZ localBottom = invT.OfPoint(new XYZ(0, 0, zMin));
            // Only local Y is used. For an elevation whose up direction is model Z, the local Y of
            // (0,0,z) depends only on z, so probing at x = y = 0 is enough. A room from z 0 to z 9
            // ft gives a Y range 9 ft tall.
            XYZ localTop = invT.OfPoint(new XYZ(0, 0, zMax));

            double localMinY = localBottom.Y - offsetFt;
            double localMaxY = localTop.Y + offsetFt;

            // The corners go (minX,minY), (maxX,minY), (maxX,maxY), (minX,maxY) at local z 0, on
            // the crop plane.
            Autodesk.Revit.DB.XYZ[] localRect = new Autodesk.Revit.DB.XYZ[]
{
    new Autodesk.Revit.DB.XYZ(minX, localMinY, 0.0),
    new Autodesk.Revit.DB.XYZ(maxX, localMinY, 0.0),
    new Autodesk.Revit.DB.XYZ(maxX, localMaxY, 0.0),
    new Autodesk.Revit.DB.XYZ(minX, localMaxY, 0.0),
};

            // 4) Transform these 4 => world points
            CurveLoop cropLoop = new CurveLoop();
            // The modulo index closes the rectangle by joining the last corner back to the first.
            for (int i = 0; i < 4; i++)
            {
                Autodesk.Revit.DB.XYZ p0 = oldT.OfPoint(localRect[i]);
                Autodesk.Revit.DB.XYZ p1 = oldT.OfPoint(localRect[(i + 1) % 4]);
                cropLoop.Append(Autodesk.Revit.DB.Line.CreateBound(p0, p1));
            }

            // if CropView is true, cropbox is adjusted
            elevationView.CropBoxActive = true;

            // set the new shape
            elevationView.GetCropRegionShapeManager().SetCropShape(cropLoop);

            //Set Crop Box visible;
            elevationView.CropBoxVisible = true;

            // 5) Regenerate => this finalizes the modified crop shape
            doc.Regenerate();
        }

        /// <summary>
        /// Creates one elevation per room boundary segment at least Views_Min_Elevation_Width long,
        /// hosted on the given plan or on a plan of the room's level. For each segment, a marker
        /// goes 1 ft to the left of the segment's direction at its midpoint, and
        /// GetElevationIndexForSegment picks the facing slot. The view is cropped to the segment,
        /// templated and named with a running number. It is switched to a type named "1_Interior
        /// Elevation" when one exists.
        /// </summary>
        public static List<IVG_VIEW> Create_Views_Elevations_by_Wall(
            Autodesk.Revit.DB.Document doc, Room room, IVG_CREATION_TYPE creationType,
            IVG_VIEW floorPlanView)
        {
            var createdViews = new List<IVG_VIEW>();

            // Retrieve room's level
            Level roomLevel = doc.GetElement(room.LevelId) as Level;
            // A room whose level cannot be resolved is an error here.
            if (roomLevel == null)
                throw new InvalidOperationException("Room level not found.");

            // Retrieve or create corresponding ViewPlan for the room's level
            ViewPlan viewPlan = floorPlanView?.Revit_View as ViewPlan ?? GetOrCreateViewPlan(doc, roomLevel);
            if (viewPlan == null) return createdViews;

            // Get the room's boundary segments
            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions
            {
                SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.CoreBoundary
            };

            // CoreBoundary selects the core boundary location for the segments, and the crops
            // below follow those curves.
            IList<IList<BoundarySegment>> boundarySegments = room.GetBoundarySegments(options);
            if (boundarySegments == null || boundarySegments.Count == 0)
                throw new InvalidOperationException("Room boundary segments could not be found. Ensure the room is fully enclosed and bounded by elements.");

            // Compute Room Bounding Box & Elevation
            BoundingBoxXYZ bbox = room.get_BoundingBox(null);
            XYZ roomCenter = (bbox.Min + bbox.Max) / 2;
            double roomElevationTop = bbox.Max.Z;
            double roomElevationBottom = bbox.Min.Z;

            // Create Elevation Views for each boundary segment
            bool firstNewRow = true;
            int runningNumber = 1;
            // Segments from every loop, inner loops included, are processed in the order Revit
            // returns them.
            foreach (var segs in boundarySegments)
            {
                foreach (var seg in segs)
                {
                    Curve c = seg.GetCurve();
                    // The length is in feet and is compared with Views_Min_Elevation_Width.
                    // Shorter segments get no view and use up no running number.
                    if (c.Length < IVG_Parameters.Views_Min_Elevation_Width)
                        continue;

                    // Segment Midpoint
                    XYZ mid = (c.GetEndPoint(0) + c.GetEndPoint(1)) / 2.0;

                    // Elevation ViewFamilyType
                    ViewFamilyType elevType =
                        new FilteredElementCollector(doc)
                            .OfClass(typeof(ViewFamilyType))
                            .Cast<ViewFamilyType>()
                            .FirstOrDefault(vft => vft.ViewFamily == ViewFamily.Elevation)
                        ?? throw new InvalidOperationException("Elevation ViewFamilyType not found.");

                    // Elevation direction
                    XYZ dirAlong = (c.GetEndPoint(1) - c.GetEndPoint(0)).Normalize();
                    // dirAlong × Z points to the right of the segment direction, and negating it
                    // in markerLoc puts the marker 1 ft to the left. For a segment from (0,0) to
                    // (10,0), dirWall is (0,-1,0), so the marker sits at (5,1).
                    XYZ dirWall = dirAlong.CrossProduct(XYZ.BasisZ).Normalize();
                    XYZ markerLoc = mid + dirWall * (-1.0);
                    // In that example the segment runs along X and its midpoint Y of 0 is not
                    // greater than the marker's Y of 1, so index 3 is used.
                    int elevIndex = GetElevationIndexForSegment(c, markerLoc);

                    // Here the marker's initial view scale is 1.
                    ElevationMarker marker = ElevationMarker.CreateElevationMarker(doc, elevType.Id, markerLoc, 1);
                    // CreateElevation can return null, and the segment is then skipped.
                    ViewSection elev = marker.CreateElevation(doc, viewPlan.Id, elevIndex);

                    if (elev != null)
                    {
                        // Convert segment into a rectangle in 2D for cropping
                        CropElevationViewToSegment(elev, c, room, doc);

                        // Set View Template and Name
                        elev.ViewTemplateId = creationType.ViewTemplate?.Id ?? ElementId.InvalidElementId;
                        string roomNumber = room.get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString();
                        string roomName = room.get_Parameter(BuiltInParameter.ROOM_NAME).AsString();
                        // The name is set after cropping. GetUniqueName inside ConstructViewName
                        // avoids clashes with existing views and with the batch list.
                        elev.Name = ConstructViewName(room, creationType, doc, runningNumber, IVG_Parameters.IVG_Views);

                        doc.Regenerate();

                        // Set ViewType to "1_Interior Elevation" if present
                        ICollection<ElementId> validTypes = elev.GetValidTypes();
                        ElementType foundType = null;
                        // The type name is matched case-insensitively among the types valid for
                        // the view. When none matches, the view keeps the elevation type it was
                        // created with.
                        foreach (ElementId validTypeId in validTypes)
                        {
                            ElementType vt = doc.GetElement(validTypeId) as ElementType;
                            if (vt != null && vt.Name.Equals("1_Interior Elevation", StringComparison.OrdinalIgnoreCase))
                            {
                                foundType = vt;
                                break;
                            }
                        }
                        if (foundType != null)
                        {
                            elev.ChangeTypeId(foundType.Id);
                            doc.Regenerate();
                        }

                        // Only the first created view can start a new row, and only when
                        // creationType.NewLine is set.
                        var result = new IVG_VIEW(elev, roomNumber, roomName, creationType.ViewType,
                            creationType.NewLine && firstNewRow, roomElementId: room.Id);
                        firstNewRow = false;

                        createdViews.Add(result);
                        runningNumber++;
                    }
                }
            }

            return createdViews;
        }

        /// <summary>
        /// Fits the crop box to the room's bounding box as seen in the elevation frame, keeping the
        /// old Z bounds. Local X takes the ordered min and max of the transformed corners, and
        /// local Y takes the transformed Min and Max corners. A missing room geometry or bounding
        /// box shows a message and returns.
        /// </summary>
        private static void CropElevationViewToRoom_OLD(ViewSection elevationView, Room room, Document doc)
        {
            // Retrieve extended bounding box from elevationView.CropBox
            BoundingBoxXYZ extendedBoundingBox = elevationView.CropBox;
            Transform extendedTransform = extendedBoundingBox.Transform;
            Transform inverseExtendedTransform = extendedTransform.Inverse;

            // Retrieve room geometry and bounding box
            var roomGeometry = room.ClosedShell;

            if (roomGeometry == null)
            {
                RoomDocsUi.Show("RoomDocs", "Failed to get room geometry.");
                return;
            }

            // Extract room vertices
            List<XYZ> roomVertices = new List<XYZ>();
            foreach (GeometryObject geomObj in roomGeometry)
            {
                if (geomObj is Solid solid && solid.Volume > 0)
                {
                    foreach (Edge edge in solid.Edges)
                    {
                        foreach (XYZ vertex in edge.Tessellate())
                        {
                            XYZ localVertex = inverseExtendedTransform.OfPoint(vertex);
                            roomVertices.Add(localVertex);
                        }
                    }
                }
            }

            // Get room bounding box in the elevation view's local coordinate system
            BoundingBoxXYZ roomBoundingBox = room.get_BoundingBox(null);
            if (roomBoundingBox == null)
            {
                RoomDocsUi.Show("RoomDocs", "Failed to get room bounding box.");
                return;
            }

            XYZ localRoomMin = inverseExtendedTransform.OfPoint(roomBoundingBox.Min);
            XYZ localRoomMax = inverseExtendedTransform.OfPoint(roomBoundingBox.Max);

            // Calculate crop bounds
            double cropMinY = localRoomMin.Y;
            double cropMaxY = localRoomMax.Y;

            // Min and Max are applied to X because, once transformed into the rotated frame, the
            // box's Min corner can land on either side.
            double cropMinX = Math.Min(localRoomMin.X, localRoomMax.X);
            double cropMaxX = Math.Max(localRoomMin.X, localRoomMax.X);

            extendedBoundingBox.Max = new XYZ(cropMaxX, cropMaxY, extendedBoundingBox.Max.Z);
            extendedBoundingBox.Min = new XYZ(cropMinX, cropMinY, extendedBoundingBox.Min.Z);

            elevationView.CropBox = extendedBoundingBox;

            elevationView.CropBoxActive = true;
            elevationView.CropBoxVisible = true;

            doc.Regenerate();
        }

        /// <summary>
        /// Crops an elevation to the room and regenerates the document. Local X spans every
        /// tessellated core-boundary point of the room in the elevation frame, widened on both
        /// sides by Offset_Frame when EV_Masking is on. Local Y spans the room's bounding-box
        /// bottom and top heights, widened by the EV_Offset setting. The resulting rectangle
        /// becomes the view's crop shape.
        /// </summary>
        private static void CropElevationViewToRoom(
     ViewSection elevationView,
     Room room,
     Document doc)
        {
            if (elevationView == null) throw new ArgumentNullException(nameof(elevationView));
            if (room == null) throw new ArgumentNullException(nameof(room));


            double offsetCm;
            // A null EV_Offset setting is read as "0".
            string sEV_Offset = global::Interior_View_Generator.Properties.Settings.Default.EV_Offset ?? "0";

            // The invariant-culture parse is tried first. The second parse uses the current
            // culture with its default number styles, so how "12,5" is read depends on that
            // culture's separators. When both fail, offsetCm is 0.
            if (!double.TryParse(sEV_Offset, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out offsetCm))
            {
                // Fallback: try with current culture (user may type 12,5)
                double.TryParse(sEV_Offset, out offsetCm); // leaves 0 on failure
            }
            // EV_Offset "20" gives 20 cm, about 0.656 ft, added below and above the room.
            var offset = UnitUtils.ConvertToInternalUnits(offsetCm, UnitTypeId.Centimeters);

            // Stays 0, so it adds nothing to either range.
            double offsetFeet = 0.0;

            // Add the frame offset (converted to feet) to X limits when masking is on
            double addXLimitsFeet = global::Interior_View_Generator.Properties.Settings.Default.EV_Masking
                ? UnitUtils.ConvertToInternalUnits(IVG_Parameters.Offset_Frame, UnitTypeId.Centimeters)
                : 0.0;

            // ---- get instance transform (local -> model) and inverse (model -> local) ----
            var bb = elevationView.CropBox;                // assume already non-null
            // Local X runs across the elevation and local Y runs up, so X bounds limit the width
            // and Y bounds the height.
            Transform cropXform = bb.Transform;           // local -> model
            Transform invXform = cropXform.Inverse;        // model -> local

            // ---- compute local X-extremes from the ROOM boundary (not tiny wall segments) ----
            double minLocalX = double.MaxValue;
            double maxLocalX = double.MinValue;

            var roomBoundaryOptions = new SpatialElementBoundaryOptions
            {
                SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.CoreBoundary
            };
            IList<IList<BoundarySegment>> roomLoops = room.GetBoundarySegments(roomBoundaryOptions);
            // A room without boundary segments is reported as not enclosed.
            if (roomLoops == null || roomLoops.Count == 0)
                throw new InvalidOperationException("No boundary segments found for the room. Ensure the room is enclosed.");

            // Every loop counts toward the X range, inner loops included.
            foreach (var loop in roomLoops)
            {
                foreach (var seg in loop)
                {
                    Curve c = seg.GetCurve();
                    // Tessellation keeps the extreme X points of curved boundaries.
                    foreach (XYZ p in c.Tessellate())
                    {
                        XYZ local = invXform.OfPoint(p);
                        if (local.X < minLocalX) minLocalX = local.X;
                        if (local.X > maxLocalX) maxLocalX = local.X;
                    }
                }
            }

            // apply horizontal offsets
            minLocalX -= addXLimitsFeet + offsetFeet;
            // With Offset_Frame 50 and masking on, about 1.640 ft is added on each side; with
            // masking off nothing is added.
            maxLocalX += addXLimitsFeet + offsetFeet;

            // ---- vertical extents from the room's 3D bbox projected to local ----
            BoundingBoxXYZ roomBB = room.get_BoundingBox(null);
            if (roomBB == null)
                throw new InvalidOperationException("Failed to get room bounding box.");

            XYZ localBottom = invXform.OfPoint(new XYZ(0, 0, roomBB.Min.Z));
            // Same probe as in CropElevationViewToSegment: with model Z as the view's up
            // direction, local Y depends only on the height.
            XYZ localTop = invXform.OfPoint(new XYZ(0, 0, roomBB.Max.Z));

            // offset is the EV_Offset value in feet and is applied to bottom and top only.
            double yMin = localBottom.Y - offset - offsetFeet;
            double yMax = localTop.Y + offset + offsetFeet;

            // ---- build a rectangle in LOCAL coordinates and map to MODEL ----
            XYZ[] localRect =
            {
        new XYZ(minLocalX, yMin, 0.0),
        new XYZ(maxLocalX,  yMin, 0.0),
        new XYZ(maxLocalX,  yMax, 0.0),
        new XYZ(minLocalX,  yMax, 0.0)
        };

            // The four corners are mapped back to model coordinates and joined in order, with the
            // modulo closing the last corner to the first.
            var loopRect = new CurveLoop();
            for (int i = 0; i < 4; i++)
            {
                XYZ worldA = cropXform.OfPoint(localRect[i]);
                XYZ worldB = cropXform.OfPoint(localRect[(i + 1) % 4]);
                loopRect.Append(Line.CreateBound(worldA, worldB));
            }

            // ---- remodel crop region ----
            elevationView.CropBoxActive = true;
            // CropBoxActive is set before the new shape is assigned.
            elevationView.GetCropRegionShapeManager().SetCropShape(loopRect);
            elevationView.CropBoxVisible = true;
            doc.Regenerate();
        }

        /// <summary>
        /// Fits the crop box with a new BoundingBoxXYZ: local X from the room's boundary points and
        /// local Y from its bounding-box heights. Both margins are 0, and the old Z bounds and
        /// transform are kept.
        /// </summary>
        private static void CropElevationViewToRoom_OLD2(ViewSection elevationView, Room room, Document doc)
        {
            // Retrieve the elevation view's crop box
            BoundingBoxXYZ currentBoundingBox = elevationView.CropBox;
            Transform cropBoxTransform = currentBoundingBox.Transform;
            Transform inverseTransform = cropBoxTransform.Inverse;

            // Find the min and max local X of the room boundary
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            SpatialElementBoundaryOptions roomBoundaryOptions = new SpatialElementBoundaryOptions();
            roomBoundaryOptions.SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.CoreBoundary;
            IList<IList<BoundarySegment>> boundarySegments = room.GetBoundarySegments(roomBoundaryOptions);

            if (boundarySegments == null || boundarySegments.Count == 0)
            {
                throw new InvalidOperationException("No boundary segments found for the room. Ensure the room is properly enclosed.");
            }

            // Loop through the boundary segments to find the min and max X coordinates
            foreach (IList<BoundarySegment> boundary in boundarySegments)
            {
                foreach (BoundarySegment segment in boundary)
                {
                    foreach (XYZ segmentPoint in segment.GetCurve().Tessellate())
                    {
                        // Transform the point to local crop box coordinates
                        XYZ localPoint = inverseTransform.OfPoint(segmentPoint);

                        // Update min and max X values
                        if (localPoint.X < minX)
                            minX = localPoint.X;

                        if (localPoint.X > maxX)
                            maxX = localPoint.X;
                    }
                }
            }

            double horizontalMargin = 0.0;
            minX -= horizontalMargin;
            maxX += horizontalMargin;

            // Retrieve the room's vertical extent
            BoundingBoxXYZ roomBoundingBox = room.get_BoundingBox(null);
            if (roomBoundingBox == null)
            {
                throw new InvalidOperationException("Failed to get room bounding box.");
            }

            double minZ = roomBoundingBox.Min.Z; //bottom z height of room
            double maxZ = roomBoundingBox.Max.Z; //max z height of room

            // Apply the transformation to the points
            XYZ localRoomMin = inverseTransform.OfPoint(new XYZ(0, 0, minZ));
            XYZ localRoomMax = inverseTransform.OfPoint(new XYZ(0, 0, maxZ));

            // Use only the Z values of the room bounding box to find the min and max of Y 
            double localRoomMinY = localRoomMin.Y;
            double localRoomMaxY = localRoomMax.Y;

            double verticalMargin = 0.0;
            localRoomMinY -= verticalMargin;
            localRoomMaxY += verticalMargin;

            // Set the new crop box bounds
            XYZ newMax = new XYZ(maxX, localRoomMaxY, currentBoundingBox.Max.Z);
            XYZ newMin = new XYZ(minX, localRoomMinY, currentBoundingBox.Min.Z);

            // The transform is copied from the current crop box so the new Min and Max are read in
            // the same frame they were computed in.
            BoundingBoxXYZ newBoundingBox = new BoundingBoxXYZ
            {
                Transform = elevationView.CropBox.Transform,
                Min = newMin,
                Max = newMax
            };

            elevationView.CropBox = newBoundingBox;

            elevationView.CropBoxActive = true;
            elevationView.CropBoxVisible = true;


            doc.Regenerate();
        }

        /// <summary>
        /// Parses "n/d" with the current culture and returns n divided by d, so "5/8" gives 0.625.
        /// Anything other than exactly two parts, an unparsable part or a zero denominator throws
        /// FormatException.
        /// </summary>
        private static double ConvertFractionToInches(string fraction)
        {
            var elements = fraction.Split('/');
            if (elements.Length == 2 && double.TryParse(elements[0], out double numerator) &&
                double.TryParse(elements[1], out double denominator) && denominator != 0)
            {
                return numerator / denominator;
            }

            throw new FormatException("Invalid fraction format.");
        }

        /// <summary>
        /// Converts an inch text to feet. "12 5/8" gives (12 + 0.625) / 12 ≈ 1.0521, "5/8" gives
        /// 0.625 / 12 ≈ 0.0521, and "6" gives 0.5. Two spaces in a row split into three parts and
        /// throw, as does any unparsable input.
        /// </summary>
        private static double ConvertToFeet(string input)
        {
            // feet per inch
            const double feetPerInch = 1d / 12d;   // 0.08333333333333333

            input = input.Trim();
            if (input.Contains(" "))
            {
                // "12 5/8" form
                var parts = input.Split(' ');
                if (parts.Length == 2)
                {
                    if (double.TryParse(parts[0], out double whole))
                        return (whole + ConvertFractionToInches(parts[1])) * feetPerInch;
                    throw new FormatException("Invalid whole number format.");
                }
                throw new FormatException("Invalid mixed number format.");
            }
            if (input.Contains("/"))                 // "5/8"
            {
                return ConvertFractionToInches(input) * feetPerInch;
            }
            if (double.TryParse(input, out double dec)) // "12.5"
            {
                return dec * feetPerInch;
            }

            throw new FormatException("Invalid input format.");
        }

        /// <summary>
        /// Creates one elevation per boundary segment at least Views_Min_Elevation_Width long, like
        /// Create_Views_Elevations_by_Wall. Here each view is named from the room's initials and
        /// number plus "-ELEVATION" and a two-digit counter, and the view type is changed before
        /// cropping. It reads creationType.ViewTemplate.Id directly, so a template must be set.
        /// </summary>
        public static List<IVG_VIEW> Create_Views_Elevations_by_Wall_OLD(Autodesk.Revit.DB.Document doc, Room room, IVG_CREATION_TYPE creationType, 
            IVG_VIEW floorPlanView)
        {
            var createdViews = new List<IVG_VIEW>();

            // Retrieve room's level
            Level roomLevel = doc.GetElement(room.LevelId) as Level;
            if (roomLevel == null)
                throw new InvalidOperationException("Room level not found.");

            // Retrieve or create corresponding ViewPlan for the room's level
            ViewPlan viewPlan = floorPlanView?.Revit_View as ViewPlan ?? GetOrCreateViewPlan(doc, roomLevel);
            if (viewPlan == null) return createdViews;

            // Get the room's boundary segments with the desired options
            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions
            {
                SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.CoreBoundary
            };

            IList<IList<Autodesk.Revit.DB.BoundarySegment>> boundarySegments = room.GetBoundarySegments(options);
            if (boundarySegments == null || boundarySegments.Count == 0)
            {
                throw new InvalidOperationException("Room boundary segments could not be found. Ensure the room is fully enclosed and bounded by elements.");
            }

            // Retrieve the room's bounding box
            BoundingBoxXYZ bbox = room.get_BoundingBox(null);
            XYZ roomCenter = (bbox.Min + bbox.Max) / 2;
            double roomElevationTop = bbox.Max.Z;
            double roomElevationBottom = bbox.Min.Z;

            // Create Elevation Views for each boundary segment
            int viewNumberCounter = 1;
            bool NewLineisNeeded = true; // Flag to track if this is the first view

            foreach (IList<BoundarySegment> boundaryLoop in boundarySegments)
            {
                foreach (BoundarySegment boundarySegment in boundaryLoop)
                {
                    Curve segment = boundarySegment.GetCurve();
                    // Calculate the elevation view's marker location on the segment position
                    if (segment.Length >= IVG_Parameters.Views_Min_Elevation_Width)
                    {
                        XYZ markerLocation = (segment.GetEndPoint(0) + segment.GetEndPoint(1)) / 2;

                        // Calculate the viewing direction
                        XYZ viewDirection = (segment.GetEndPoint(1) - segment.GetEndPoint(0)).Normalize();
                        XYZ topViewDirection = viewDirection.CrossProduct(XYZ.BasisZ).Normalize(); // Perpendicular to segment in plan

                        // Get a valid ViewFamilyType for elevation views
                        ViewFamilyType viewFamilyType = new FilteredElementCollector(doc)
                            .OfClass(typeof(ViewFamilyType))
                            .Cast<ViewFamilyType>()
                            .FirstOrDefault(a => a.ViewFamily == Autodesk.Revit.DB.ViewFamily.Elevation);

                        if (viewFamilyType == null)
                            throw new InvalidOperationException("Elevation ViewFamilyType not found.");

                        // Places the marker 1 ft to the left of the segment direction, the same
                        // offset Create_Views_Elevations_by_Wall uses.
                        var frommarkerlocation = markerLocation + topViewDirection * -1.0;

                        ElevationMarker marker = ElevationMarker.CreateElevationMarker(doc, viewFamilyType.Id, frommarkerlocation, 1);

                        // Create the elevation facing the segment
                        ViewSection elevationView = marker.CreateElevation(doc, viewPlan.Id, GetElevationIndexForSegment(segment, frommarkerlocation));

                        if (elevationView != null)
                        {
                            // Apply the desired View Template
                            elevationView.ViewTemplateId = creationType.ViewTemplate.Id;

                            string roomNumber = room.get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString();
                            string roomName = room.get_Parameter(BuiltInParameter.ROOM_NAME).AsString();

                            // Room "Living Room" with number "101" and counter 1 gives
                            // "LR101-ELEVATION 01" before GetUniqueName runs.
                            string roomInitials = GetRoomInitials(roomName); // Get initials from room name

                            // Construct the view name
                            string viewName = $"{roomInitials}{roomNumber}-ELEVATION {viewNumberCounter:D2}";
                            elevationView.Name = GetUniqueName(doc, viewName);

                            // Force refresh on geometries so the crop will work
                            doc.Regenerate();

                            ICollection<ElementId> validTypeIds = elevationView.GetValidTypes();

                            ElementType elevationViewType = null;

                            foreach (ElementId typeId in validTypeIds)
                            {
                                ElementType vt = doc.GetElement(typeId) as ElementType;
                                if (vt != null && vt.Name.Equals("1_Interior Elevation", StringComparison.OrdinalIgnoreCase))
                                {
                                    elevationViewType = vt;
                                    break;
                                }
                            }

                            if (elevationViewType != null)
                            {
                                elevationView.ChangeTypeId(elevationViewType.Id);
                                doc.Regenerate();
                            }

                            // Cropping runs after the type change and the regenerate.
                            CropElevationViewToSegment(elevationView, segment, room, doc);

                            var result = new IVG_VIEW(elevationView, roomNumber, roomName, creationType.ViewType,
                                creationType.NewLine && NewLineisNeeded, roomElementId: room.Id);

                            // Only the first created view can carry the new-row flag.
                            NewLineisNeeded = false;

                            // Add the result to all the elevations list
                            createdViews.Add(result);

                            viewNumberCounter++;
                        }
                    }
                }
            }

            return createdViews;
        }

        /// <summary>
        /// Chooses the marker slot for a segment. A segment running mostly along X gives 1 when its
        /// midpoint has greater Y than the marker and 3 otherwise. A segment running mostly along
        /// Y, or at exactly 45 degrees, gives 2 when its midpoint has greater X than the marker and
        /// 0 otherwise.
        /// </summary>
        private static int GetElevationIndexForSegment(Curve segment, XYZ elevationMarkerLocation)
        {
            XYZ start = segment.GetEndPoint(0);
            XYZ end = segment.GetEndPoint(1);
            XYZ midpoint = (start + end) / 2;

            // Calculate the segment direction
            XYZ segmentDirection = (end - start).Normalize();

            // Marker index: North (0), East (1), South (2), West (3)
            if (Math.Abs(segmentDirection.X) > Math.Abs(segmentDirection.Y))
            {
                // Segment is aligned with the X-axis
                return (midpoint.Y > elevationMarkerLocation.Y) ? 1 : 3; // East or West
            }
            else
            {
                // Segment is aligned with the Y-axis
                return (midpoint.X > elevationMarkerLocation.X) ? 2 : 0; // South or North
            }
        }

        /// <summary>
        /// Returns the first ViewPlan the collector finds on the room's level, whatever kind of
        /// plan it is, or else creates a floor plan there with the first floor-plan type. Any
        /// exception, including a missing type or a failed creation, is shown in a message and
        /// turned into null, so callers must handle a null result.
        /// </summary>
        private static ViewPlan GetOrCreateViewPlan(Autodesk.Revit.DB.Document doc, Level roomLevel)
        {
            try
            {
                // Retrieve existing ViewPlan for the level
                var existingViewPlan = new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewPlan))
                    .Cast<ViewPlan>()
                    .FirstOrDefault(vp => vp.LevelId == roomLevel.Id);

                if (existingViewPlan == null)
                {
                    // Create new ViewPlan if none exists
                    // Get a valid Floor Plan ViewFamilyType
                    ViewFamilyType floorPlanViewFamilyType = new FilteredElementCollector(doc)
                        .OfClass(typeof(ViewFamilyType))
                        .Cast<ViewFamilyType>()
                        .FirstOrDefault(x => x.ViewFamily == ViewFamily.FloorPlan);

                    if (floorPlanViewFamilyType == null)
                        throw new InvalidOperationException("No ViewFamilyType for Floor Plans found.");

                    // Uses the first floor-plan type the collector returns, not the FP_ViewType
                    // setting.
                    var viewPlan = ViewPlan.Create(doc, floorPlanViewFamilyType.Id, roomLevel.Id);
                    if (viewPlan == null)
                        throw new InvalidOperationException("Failed to create a new ViewPlan for the room's level.");
                    return viewPlan;
                }

                return existingViewPlan;
            }
            catch (Exception ex)
            {
                // The message names the level. Callers react to the null result by creating no
                // views.
                RoomDocsUi.Show("RoomDocs", ("Failed to retrieve or create ViewPlan for level '" + roomLevel.Name + "': " + ex.Message));
                return null;
            }
        }

        // Modify the room names into initials
        private static string GetRoomInitials(string roomName)
        {
            // Splits on spaces and hyphens, dropping empty parts, and takes each part's first
            // character in upper case, so "open-plan kitchen" gives "OPK".
            var initials = roomName.Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries)
                                       .Select(word => word[0].ToString().ToUpper());
            return string.Join("", initials);
        }

        /// <summary>
        /// Creates one floor or ceiling plan for the room, chosen by creationType.ViewType, using
        /// the type named in the FP_ViewType or CP_ViewType setting. The plan is named from the
        /// composed base name, with a two-digit suffix if needed, then gets Title on Sheet, a crop
        /// around the room and the template. Floor plan scales are stored per room so that a
        /// ceiling plan without a template can reuse them. When no plan type exists, the list comes
        /// back empty.
        /// </summary>
        public static List<IVG_VIEW> Create_Views_Plans(Autodesk.Revit.DB.Document doc, Room room, IVG_CREATION_TYPE creationType)
        {
            var createdViews = new List<IVG_VIEW>();

            // Retrieve room parameters for naming
            string roomNumber = room.get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString();
            string roomName = room.get_Parameter(BuiltInParameter.ROOM_NAME).AsString();

            // Choose the plan family and view type setting
            ViewFamily targetViewFamily = (creationType.ViewType == IVG_ViewType.Floor_Plan) ? ViewFamily.FloorPlan : ViewFamily.CeilingPlan;
            // Any view type other than Floor_Plan takes the ceiling branch.
            string planType = (creationType.ViewType == IVG_ViewType.Floor_Plan)
        ? Interior_View_Generator.Properties.Settings.Default.FP_ViewType
        : Interior_View_Generator.Properties.Settings.Default.CP_ViewType;

            ViewFamilyType floorPlanViewFamilyType = FindViewTypeByName(doc, targetViewFamily, planType);
            if (floorPlanViewFamilyType == null)
                return createdViews;

            Level roomLevel = doc.GetElement(room.LevelId) as Level;
            ViewPlan viewPlan = ViewPlan.Create(doc, floorPlanViewFamilyType.Id, roomLevel.Id);

            // Construct the view name using the formatting rules
            string viewName = ConstructViewName(room, creationType, doc, IVG_Parameters.IVG_Views);
            doc.Regenerate(); // Should not be needed...
            var uniqueViewName = GetUniqueName(doc, viewName);
            // The base name, without the uniqueness check, doubles as Title on Sheet, so several
            // plans can share a title while their view names differ.
            var titleonsheetname = ConstructBaseName(room, creationType, doc, IVG_Parameters.IVG_Views);

            int suffix = 0; bool success = false;

            // Revit rejects a duplicate view name with an ArgumentException, which moves on to the
            // next suffix: "Kitchen", then "Kitchen 01" up to "Kitchen 99". After 100 failures
            // success stays false and the method throws below.
            while (!success && suffix < 100)
            {
                string candidate = suffix == 0
                    ? titleonsheetname
                    : $"{titleonsheetname} {suffix:D2}";
                try
                {
                    viewPlan.Name = candidate;
                    success = true;
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                    suffix++;
                }
            }

            Parameter p_TOS = viewPlan.LookupParameter("Title on Sheet");
            if (p_TOS != null)
            {
                // The parameter is found by its display name and is skipped when missing or
                // read-only.
                if (!p_TOS.IsReadOnly) p_TOS.Set(titleonsheetname);
            }


            if (!success)
                throw new InvalidOperationException("Failed to assign a unique name after 100 attempts.");

            // Crop the plan around the room
            double planRotationAngleRad;
            XYZ HelpCenter;
            // Sets the crop shape from the room outline. The out values carry the rotation angle
            // and rotation centre into the IVG_VIEW.
            SetViewCropByRoom(viewPlan, room, doc, out planRotationAngleRad, out HelpCenter);

            // With plan rotation turned off, the angle is forced to 0 so Create_Sheets_In_Revit
            // does not rotate the crop.
            if (IVG_Parameters.Rotate_Plans_No) planRotationAngleRad = 0.0;

            // Apply the desired View Template
            if (creationType.ViewTemplate != null)
                viewPlan.ViewTemplateId = creationType.ViewTemplate.Id;

            // Regenerating before reading Scale means the stored scale reflects the template just
            // assigned. The dictionary key is the room id's value.
            if (viewPlan.ViewType == ViewType.FloorPlan)
            {
                doc.Regenerate();
                RoomDocsRunner.FloorPlanScales[RoomDocsIds.Value(room.Id)] = viewPlan.Scale;
            }

            if (creationType.ViewTemplate == null && viewPlan.ViewType == ViewType.CeilingPlan)
            {
                try
                {
                    // Without a stored floor plan scale for the room, 1:50 is used. Any exception
                    // while setting the scale is ignored.
                    viewPlan.Scale = RoomDocsRunner.FloorPlanScales.TryGetValue(RoomDocsIds.Value(room.Id), out var fs) ? fs : 50;
                }
                catch
                {
                }

                try
                {
                    // Elevation markers are hidden in this ceiling plan when the category allows
                    // it, and failures are ignored.
                    var elevCategoryId = new ElementId(BuiltInCategory.OST_Elev);
                    if (viewPlan.CanCategoryBeHidden(elevCategoryId)) viewPlan.SetCategoryHidden(elevCategoryId, true);
                }
                catch
                {
                }
            }

            doc.Regenerate();

            // Add the view to the created views list
            var ivgView = new IVG_VIEW(viewPlan, roomNumber, roomName, creationType.ViewType, creationType.NewLine, planRotationAngleRad,
                roomElementId: room.Id);

            // HelpCenter is the rotation centre that RotateViewCropShapeElement uses later.
            ivgView.HelpCenter = HelpCenter;

            createdViews.Add(ivgView);

            return createdViews;
        }

        // Utility: Retrieve the Crop Box ElementId for the provided view
        private static ElementId GetCropBoxFor(View view)
        {
            // Matches elements whose ID_PARAM equals the view's id. The view itself is dropped
            // from the results, and the first remaining id is returned as the crop box, or null
            // when nothing else matches.
            var filter = new ElementParameterFilter(
                new FilterElementIdRule(
                    new ParameterValueProvider(new ElementId(BuiltInParameter.ID_PARAM)),
                    new FilterNumericEquals(),
                    view.Id));

            return new FilteredElementCollector(view.Document)
                .WherePasses(filter)
                .ToElementIds()
                .Where(a => a.Value != view.Id.Value)
                .FirstOrDefault();
        }

        private static double GetPlanOffsetCmFromSettings(ViewPlan viewPlan)
        {
            // Default to Offset_around_plan if the settings cannot be read.
            double offsetCm = IVG_Parameters.Offset_around_plan * 30.48; // feet -> cm

            // settings store CP_Offset and FP_Offset as string
            try
            {
                if (viewPlan.ViewType == ViewType.CeilingPlan)
                    return Convert.ToDouble(Interior_View_Generator.Properties.Settings.Default.CP_Offset, System.Globalization.CultureInfo.InvariantCulture);
                else
                    return Convert.ToDouble(Interior_View_Generator.Properties.Settings.Default.FP_Offset, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { /* keep fallback */ }

            return offsetCm;
        }

        // Function to crop a ViewPlan around a Room's boundary
        private static void SetViewCropByRoom(ViewPlan viewPlan, Room room, Document doc,
            out double rotationAngleRadians, out XYZ HelpCenter)
        {
            // The outputs get these values before any work is done, and nothing below reassigns
            // them.
            rotationAngleRadians = 0.0;
            HelpCenter = new XYZ(0, 0, 0);

            try
            {
                // Ensure crop box is active and visible
                viewPlan.CropBoxActive = true;
                viewPlan.CropBoxVisible = true;

                // Get the room boundary segments (model space)
                var boundaryOptions = new SpatialElementBoundaryOptions();
                // Default boundary options are used here, unlike the core-boundary options of the
                // elevation croppers.
                var boundarySegments = room.GetBoundarySegments(boundaryOptions);
                if (boundarySegments == null || boundarySegments.Count == 0)
                {
                    RoomDocsUi.Show("RoomDocs", "Room boundary segments not found or room is not enclosed.");
                    return;
                }

                // TRANSFORMER converts model points to Clipper integer points and back, and this
                // one instance is used for both directions.
                ClipperAdditions TRANSFORMER = new ClipperAdditions();

                // 1) Collect the raw boundary points from each boundary segment
                var clipper = new Clipper();
                var polys = new List<List<IntPoint>>();

                foreach (var segmentGroup in boundarySegments)
                {
                    var polygonPoints = new List<IntPoint>();
                    foreach (var seg in segmentGroup)
                    {
                        // Tessellate the curve so we get as many points as needed for the polygon
                        foreach (var pt in seg.GetCurve().Tessellate())
                        {
                            // Points stay in model coordinates rather than a view-local frame, so
                            // the outline is built in model plan space.
                            polygonPoints.Add(TRANSFORMER.GetIntPoint(pt));
                        }
                    }
                    polys.Add(polygonPoints);
                }

                // 2) Use Clipper to union all boundary segments into one or more polygons
                var solutionPolys = new List<List<IntPoint>>();
                clipper.AddPolygons(polys, PolyType.ptSubject);
                // A NonZero union merges all boundary rings into outline polygons.
                clipper.Execute(ClipType.ctUnion, solutionPolys,
                                PolyFillType.pftNonZero, PolyFillType.pftNonZero);

                if (solutionPolys == null || solutionPolys.Count == 0)
                {
                    RoomDocsUi.Show("RoomDocs", "Failed to create room outline.");
                    return;
                }
                // The first polygon of the union result is used, in the order Clipper returns
                // them.
                var outline = solutionPolys[0];
                var cutOffset = GetPlanOffsetCmFromSettings(viewPlan);

                // Do not offset the crop for callouts
                var isCallout = (viewPlan.ViewType == ViewType.Detail);
                // For ViewType.Detail views only the Offset_Frame part is left out; the settings
                // offset from GetPlanOffsetCmFromSettings still applies.
                var addExtra = isCallout
                    ? 0.0
                    : IVG_Parameters.Offset_Frame;

                // Centimetres are converted to internal feet and then scaled by
                // ClipperAdditions.CentimetresPerFoot into Clipper units. Offsets at or below 1e-6
                // skip the growth step.
                double clipperOffset = UnitUtils.ConvertToInternalUnits(cutOffset + addExtra, UnitTypeId.Centimeters) * ClipperAdditions.CentimetresPerFoot;
                if (System.Math.Abs(clipperOffset) > 0.000001)
                {
                    // ensure CCW
                    if (!Clipper.Orientation(outline)) outline.Reverse();

                    // Outward mitre offset of a counter-clockwise outline; the largest resulting
                    // piece replaces the outline.
                    var grown = Clipper.OffsetPolygons(new List<List<IntPoint>> { outline },
                                                       clipperOffset,
                                                       JoinType.jtMiter);

                    if (grown != null && grown.Count > 0)
                    {
                        outline = grown.OrderByDescending(p => Math.Abs(Clipper.Area(p))).First();
                    }
                    else
                    {
                        // A failed growth is logged, and the crop then uses the plain union
                        // outline.
                        Logger.Log("Crop growth failed; using raw union outline.");
                    }

                }

                // 3) Build a CurveLoop from the resulting Clipper polygon
                CurveArray curveList = new CurveArray();
                // Each point is joined to the next by a line, and after the loop a final line
                // joins the last point back to the first.
                IntPoint? firstpoint = null;
                IntPoint? previousPoint = null;
                foreach (var polyPoint in outline)
                {
                    if (!firstpoint.HasValue) 
                        firstpoint = polyPoint;
                    if (previousPoint.HasValue)
                    {
                        XYZ segmentStart = TRANSFORMER.GetXyzPoint(previousPoint.Value);
                        XYZ segmentEnd = TRANSFORMER.GetXyzPoint(polyPoint);
                        curveList.Append(Line.CreateBound(segmentStart, segmentEnd));
                    }

                    previousPoint = polyPoint;
                }
                if (firstpoint.HasValue && previousPoint.HasValue)
                {
                    curveList.Append(Line.CreateBound(
                        TRANSFORMER.GetXyzPoint(previousPoint.Value),
                        TRANSFORMER.GetXyzPoint(firstpoint.Value)));
                }

                // The CurveArray items are copied into a CurveLoop, the form SetCropShape takes.
                var curveLoop = new CurveLoop();
                foreach (var curve in curveList)
                {
                    curveLoop.Append((Curve)curve);
                }

                // 4) Get the view's crop region manager and set the new shape
                var viewCropRegionShapeMgr = viewPlan.GetCropRegionShapeManager();
                // Replaces the crop with the outline shape, which need not be rectangular.
                viewCropRegionShapeMgr.SetCropShape(curveLoop);

                doc.Regenerate();

                // 5) Reset annotation offsets to zero
                viewCropRegionShapeMgr.LeftAnnotationCropOffset = 0.0;
                // The annotation crop offsets are set to 0 on all four sides.
                viewCropRegionShapeMgr.RightAnnotationCropOffset = 0.0;
                viewCropRegionShapeMgr.BottomAnnotationCropOffset = 0.0;
                viewCropRegionShapeMgr.TopAnnotationCropOffset = 0.0;

                Parameter viewCropRegionVisibleParam = viewPlan.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE);

                // The parameter is set only when present and writable; 1 shows the crop region.
                if (viewCropRegionVisibleParam != null && !viewCropRegionVisibleParam.IsReadOnly)
                    viewCropRegionVisibleParam.Set(1); // 1 for visible, 0 for hidden


                // Final regenerate
                doc.Regenerate();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the view name, keeping the original as the inner
                // exception. The early returns above show a message instead of throwing.
                throw new InvalidOperationException($"Could not crop plan '{viewPlan.Name}': {ex.Message}", ex);
            }
        }

        // Helper: Calculate centroid of a CurveLoop
        private static XYZ CalculateCentroid(CurveLoop loop)
        {
            // Returns the plain average of curve start points, not an area centroid. A square
            // gives its centre, but a side made of many short segments pulls the result toward
            // that side.
            var points = new List<XYZ>();

            // Collect all vertices of the CurveLoop
            foreach (var curve in loop)
            {
                points.Add(curve.GetEndPoint(0));
            }

            // Calculate centroid as average of all vertices
            double centerX = points.Average(p => p.X);
            double centerY = points.Average(p => p.Y);
            double centerZ = points.Average(p => p.Z);

            return new XYZ(centerX, centerY, centerZ);
        }

        /// <summary>
        /// Sets an axis-aligned crop box around the room's bounding box, grown by 200 mm on each
        /// plan side, with Min and Max z at 0. It then shows the crop region and zeroes the
        /// annotation crop offsets. The new box keeps the default transform of a new
        /// BoundingBoxXYZ.
        /// </summary>
        private static void SetViewCrop(ViewPlan viewPlan, Room rm)
        {
            // 200 × 0.00328084 ≈ 0.6562 ft.
            const double OFFSET = 200 * 0.00328084; // 200 mm in feet

            // Create lists to store min and max values
            List<double> minXValues = new List<double>();
            List<double> minYValues = new List<double>();
            List<double> maxXValues = new List<double>();
            List<double> maxYValues = new List<double>();

            // Use the room's bounding box (model coordinates)
            var originalBoundingBox = rm.get_BoundingBox(null);

            // Get the min and max coordinates from the original bounding box
            XYZ originalMin = originalBoundingBox.Min;
            XYZ originalMax = originalBoundingBox.Max;

            // Collect the min/max coordinates including the offset
            minXValues.Add(originalMin.X - OFFSET);
            minYValues.Add(originalMin.Y - OFFSET);
            maxXValues.Add(originalMax.X + OFFSET);
            maxYValues.Add(originalMax.Y + OFFSET);


            // Create a new bounding box with X and Y aligned (i.e., no rotation)
            BoundingBoxXYZ alignedBoundingBox = new BoundingBoxXYZ
            {
                // Set the min and max of the new bounding box to align with the X and Y axes
                Min = new XYZ(minXValues.Min(), minYValues.Min(), 0), // Aligns the box to X and Y
                Max = new XYZ(maxXValues.Max(), maxYValues.Max(), 0)
            };

            // Apply the new aligned bounding box to the view
            viewPlan.CropBoxActive = true;
            viewPlan.CropBox = alignedBoundingBox;

            // Make the crop region visible
            Parameter viewCropRegionVisibleParam = viewPlan.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE);
            viewCropRegionVisibleParam.Set(1); // 1 for visible, 0 for hidden

            ViewCropRegionShapeManager viewCropRegionSMgr = viewPlan.GetCropRegionShapeManager();
            viewCropRegionSMgr.LeftAnnotationCropOffset = 0;
            viewCropRegionSMgr.RightAnnotationCropOffset = 0;
            viewCropRegionSMgr.BottomAnnotationCropOffset = 0;
            viewCropRegionSMgr.TopAnnotationCropOffset = 0;
        }

        /// <summary>
        /// When a legend is enabled and named, finds the legend view by name, ignoring case, and
        /// stores it. It computes a centre position for the legend in a corner of the sheet space
        /// and shrinks the sheet space so views avoid it. In every case the legend's width is taken
        /// off its side, and paper offsets are applied on all four sides. Each call shrinks the
        /// current values further.
        /// </summary>
        public static void AdjustSheetSpaceForLegend(Document doc)
        {
            if (!IVG_Parameters.LegendView || string.IsNullOrEmpty(IVG_Parameters.LegendName))
            {
                return; // No legend view is being used
            }

            // Find the legend view by name
            View legendView = new FilteredElementCollector(doc)
                .OfClass(typeof(View))
                .Cast<View>()
                .FirstOrDefault(v => v.ViewType == ViewType.Legend && v.Name.Equals(IVG_Parameters.LegendName, StringComparison.OrdinalIgnoreCase));

            if (legendView == null)
            {
                RoomDocsUi.Show("RoomDocs", $"Legend view '{IVG_Parameters.LegendName}' not found. Please check the legend name.");
                return;
            }
            // Stored before the outline check, so it stays set even if that check returns early.
            // Create_Sheets_In_Revit then throws if LegendPosition is still null.
            IVG_Parameters.LegendViewElement = legendView; // Store the legend view element for later use

            // Get the bounding box of the legend view
            BoundingBoxUV legendBoundingBox = legendView.Outline;

            if (legendBoundingBox == null)
            {
                RoomDocsUi.Show("RoomDocs", "Legend bounding box not found. Ensure the legend view is properly defined.");
                return;
            }

            // Calculate legend dimensions
            double legendWidth = legendBoundingBox.Max.U - legendBoundingBox.Min.U;
            double legendHeight = legendBoundingBox.Max.V - legendBoundingBox.Min.V;

            // Determine legend position and adjust sheet space
            XYZ legendPosition = null;

            // Sheet_Space_Start is the top-left corner and Sheet_Space_End the bottom-right, as
            // CalculateSheetSpace sets them, so Y falls from Start to End. For Top_Right with
            // Start (0.1, 0.9), End (1.5, 0.1) and a 0.3 by 0.2 legend, the centre is (1.35, 0.8)
            // and End.X becomes 1.2 minus Paper_Offset_Right. An unlisted location leaves the
            // sheet space as it is and the position null.
            switch (IVG_Parameters.Legend_Location)
            {
                case IVG_LegendLocation.Top_Right:
                    legendPosition = new XYZ(
                        IVG_Parameters.Sheet_Space_End.X - legendWidth / 2,
                        IVG_Parameters.Sheet_Space_Start.Y - legendHeight / 2,
                        IVG_Parameters.Sheet_Space_End.Z);

                    // Shrink semantic sheet space
                    IVG_Parameters.Sheet_Space_End = new XYZ(
                        IVG_Parameters.Sheet_Space_End.X - legendWidth - IVG_Parameters.Paper_Offset_Right,
                        IVG_Parameters.Sheet_Space_End.Y + IVG_Parameters.Paper_Offset_Bottom,
                        IVG_Parameters.Sheet_Space_End.Z);

                    // Adjust the view placement from the opposite side of the drawing sheet
                    IVG_Parameters.Sheet_Space_Start = new XYZ(
                        IVG_Parameters.Sheet_Space_Start.X + IVG_Parameters.Paper_Offset_Left,
                        IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Paper_Offset_Top,
                        IVG_Parameters.Sheet_Space_Start.Z);
                    break;

                // Top_Left: the legend centre sits half the legend size in from the top-left
                // corner, and Start.X moves right past the legend plus Paper_Offset_Left.
                case IVG_LegendLocation.Top_Left:
                    legendPosition = new XYZ(
                        IVG_Parameters.Sheet_Space_Start.X + legendWidth / 2,
                        IVG_Parameters.Sheet_Space_Start.Y - legendHeight / 2,
                        IVG_Parameters.Sheet_Space_Start.Z);

                    // Adjust the view placement from the opposite side of the drawing sheet
                    IVG_Parameters.Sheet_Space_Start = new XYZ(
                        IVG_Parameters.Sheet_Space_Start.X + legendWidth + IVG_Parameters.Paper_Offset_Left,
                        IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Paper_Offset_Top,
                        IVG_Parameters.Sheet_Space_Start.Z);

                    // Shrink semantic sheet space
                    IVG_Parameters.Sheet_Space_End = new XYZ(
                        IVG_Parameters.Sheet_Space_End.X - IVG_Parameters.Paper_Offset_Right,
                        IVG_Parameters.Sheet_Space_End.Y + IVG_Parameters.Paper_Offset_Bottom,
                        IVG_Parameters.Sheet_Space_End.Z);
                    break;

                // Bottom_Right: the centre sits half the legend size in from the bottom-right
                // corner, and the legend's width, not its height, is taken off on the right.
                case IVG_LegendLocation.Bottom_Right:
                    legendPosition = new XYZ(
                        IVG_Parameters.Sheet_Space_End.X - legendWidth / 2,
                        IVG_Parameters.Sheet_Space_End.Y + legendHeight / 2,
                        IVG_Parameters.Sheet_Space_End.Z);

                    // Shrink semantic sheet space
                    IVG_Parameters.Sheet_Space_End = new XYZ(
                        IVG_Parameters.Sheet_Space_End.X - legendWidth - IVG_Parameters.Paper_Offset_Right,
                        IVG_Parameters.Sheet_Space_End.Y + IVG_Parameters.Paper_Offset_Bottom,
                        IVG_Parameters.Sheet_Space_End.Z);

                    // Adjust the view placement from the opposite side of the drawing sheet
                    IVG_Parameters.Sheet_Space_Start = new XYZ(
                        IVG_Parameters.Sheet_Space_Start.X + IVG_Parameters.Paper_Offset_Left,
                        IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Paper_Offset_Top,
                        IVG_Parameters.Sheet_Space_Start.Z);
                    break;

                // Bottom_Left: the centre is measured from Start.X and End.Y, and the width is
                // taken off on the left.
                case IVG_LegendLocation.Bottom_Left:
                    legendPosition = new XYZ(
                        IVG_Parameters.Sheet_Space_Start.X + legendWidth / 2,
                        IVG_Parameters.Sheet_Space_End.Y + legendHeight / 2,
                        IVG_Parameters.Sheet_Space_Start.Z);

                    // Adjust the view placement from the opposite side of the drawing sheet
                    IVG_Parameters.Sheet_Space_Start = new XYZ(
                        IVG_Parameters.Sheet_Space_Start.X + legendWidth + IVG_Parameters.Paper_Offset_Left,
                        IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Paper_Offset_Top,
                        IVG_Parameters.Sheet_Space_Start.Z);

                    // Shrink semantic sheet space
                    IVG_Parameters.Sheet_Space_End = new XYZ(
                        IVG_Parameters.Sheet_Space_End.X - IVG_Parameters.Paper_Offset_Right,
                        IVG_Parameters.Sheet_Space_End.Y + IVG_Parameters.Paper_Offset_Bottom,
                        IVG_Parameters.Sheet_Space_End.Z);
                    break;
            }

            // Store the legend position for later placement
            IVG_Parameters.LegendPosition = legendPosition;
        }

        /// <summary>
        /// Unless DistributeFromTopLeft is set, mirrors each view's sheet location through the
        /// centre of the sheet space, turning x into 2·cx − x and y into 2·cy − y. With centre
        /// (0.8, 0.5), the point (0.2, 0.7) moves to (1.4, 0.3). A view with no location throws.
        /// </summary>
        private static void AdjustViewPositionsForRow(IVG_ROW row)
        {

            if (IVG_Parameters.DistributeFromTopLeft) return;

            // Compute the sheet center.
            double sheetCenterX = (IVG_Parameters.Sheet_Space_Start.X + IVG_Parameters.Sheet_Space_End.X) / 2;
            double sheetCenterY = (IVG_Parameters.Sheet_Space_Start.Y + IVG_Parameters.Sheet_Space_End.Y) / 2;

            // For each view in the row, reflect its location about the sheet center.
            foreach (var view in row.Views_List)
            {
                if (view.Location_On_Sheet == null)
                {
                    throw new InvalidOperationException($"View '{view.Revit_View?.Name}' has no assigned location.");
                }

                // Reflect the x and y coordinate about the center.
                double newX = 2 * sheetCenterX - view.Location_On_Sheet.X;
                double newY = 2 * sheetCenterY - view.Location_On_Sheet.Y;

                // Assign the new reflected location (keeping the original Z).
                view.Location_On_Sheet = new XYZ(newX, newY, view.Location_On_Sheet.Z);
            }
        }

        /// <summary>
        /// Calculates the sheet space based on the provided title block family.
        /// Updates the static properties in the IVG_Parameters class with the calculated values.
        /// </summary>
        /// <param name="titleBlockFamily">The title block family to be used.</param>
        public static void CalculateSheetSpace(FamilySymbol titleBlockFamily)
        {
            // Get the Bounding Box of the Title Block
            BoundingBoxXYZ titleBlockBox = titleBlockFamily.get_BoundingBox(null);
            // Uses the bounding box of the title block type; null is an error.
            if (titleBlockBox == null)
            {
                throw new InvalidOperationException("Unable to determine the bounding box of the title block.");
            }

            // Calculate the Sheet Bounds with Offsets
            XYZ sheetZero = new XYZ(0, 0, 0);
            // Start is the top-left and End the bottom-right corner, each inset by its offsets. A
            // title block from (0,0) to (1.38, 0.97) with every offset 0.05 gives Start (0.05,
            // 0.92) and End (1.33, 0.05).
            XYZ sheetStart = new XYZ(titleBlockBox.Min.X + IVG_Parameters.Offset_Left, titleBlockBox.Max.Y - IVG_Parameters.Offset_Top, 0);
            XYZ sheetEnd = new XYZ(titleBlockBox.Max.X - IVG_Parameters.Offset_Right, titleBlockBox.Min.Y + IVG_Parameters.Offset_Bottom, 0);

            // Update Sheet Space Start and End
            IVG_Parameters.Sheet_Space_Start = sheetStart;
            IVG_Parameters.Sheet_Space_End = sheetEnd;
            // Sheet_Zero is always the origin.
            IVG_Parameters.Sheet_Zero = sheetZero;
        }

        /// <summary>
        /// Packs views, in list order, into rows and sheets held in IVG_Parameters. A view joins
        /// the last row of the active sheet when it fits. Otherwise it starts a new row if the
        /// sheet has height left, or else its room's rows move with it to a fresh sheet. Finished
        /// sheets go to iVG_SHEETs. The active sheet carries over from earlier calls and is added
        /// at the end. Sheet space must already be set.
        /// </summary>
        public static void Assign_Views_To_Sheets(List<IVG_VIEW> views)
        {
            // Pre-flight check that the views fit
            RoomDocsSheetLayoutValidation.CheckViewsFit(views);

            IVG_VIEW previousView = null;

            foreach (var ivgView in views)
            {
                // Start a new sheet when the room changes (if requested)
                if (IVG_Parameters.SeparateRoomSheets)
                {
                    // With separate room sheets, a change of RoomElementId between consecutive
                    // views closes the active sheet, so the next view opens a new one.
                    if (previousView != null)
                    {
                        if (!object.Equals(previousView.RoomElementId, ivgView.RoomElementId))
                        {
                            if (IVG_Parameters.Active_Sheet != null)
                            {
                                // The Contains check keeps a sheet from being listed twice.
                                if (!IVG_Parameters.iVG_SHEETs.Contains(IVG_Parameters.Active_Sheet))
                                {
                                    IVG_Parameters.iVG_SHEETs.Add(IVG_Parameters.Active_Sheet);
                                }
                                IVG_Parameters.Active_Sheet = null;
                            }
                        }
                    }
                }

                {
                    // previousView tracks the last view seen, whether or not it was placed.
                    previousView = ivgView;

                    // A new sheet gets a first row spanning the full sheet-space width and height.
                    // If the sheet refuses that row, Active_Sheet stays null, the view lands on no
                    // sheet, and the next view starts over.
                    if (IVG_Parameters.Active_Sheet == null)
                    {
                        // Create Sheet
                        IVG_SHEET sheet = new IVG_SHEET(IVG_Parameters.Sheet_Space_Start, IVG_Parameters.Sheet_Space_End, IVG_Parameters.Sheet_Zero, IVG_Parameters.TitleBlock_Family);

                        // Create Row
                        IVG_ROW row = new IVG_ROW(IVG_Parameters.Row_Alignment, IVG_Parameters.Sheet_Space_Start,
                            IVG_Parameters.Sheet_Space_End.X - IVG_Parameters.Sheet_Space_Start.X,
                            IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Sheet_Space_End.Y);

                        row.AddView_ToRow(ivgView);
                        if (sheet.Try_Add_Row(row))
                        {
                            sheet.UpdateNewRowLocation();

                            IVG_Parameters.Active_Sheet = sheet;
                        }

                    }
                    else
                    {
                        // A view flagged New_Row opens a row when the remaining height exceeds the
                        // view's height. Otherwise the rows that RemoveRows returns for its room
                        // number and name move with it to a new sheet.
                        if (ivgView.New_Row)
                        {
                            // The comparison is strict, so a view exactly as tall as the remaining
                            // height goes to a new sheet.
                            if (IVG_Parameters.Active_Sheet.Sheet_Height_Left > ivgView.Height_On_Sheet)
                            {
                                IVG_ROW row = new IVG_ROW(IVG_Parameters.Row_Alignment, IVG_Parameters.Active_Sheet.Sheet_New_Row_Location,
                                    IVG_Parameters.Sheet_Space_End.X - IVG_Parameters.Sheet_Space_Start.X,
                                    IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Sheet_Space_End.Y);

                                row.AddView_ToRow(ivgView);

                                IVG_Parameters.Active_Sheet.Try_Add_Row(row);
                                IVG_Parameters.Active_Sheet.UpdateNewRowLocation();
                            }
                            else
                            {
                                // The current sheet is listed before the moved rows go onto the
                                // fresh one, and each moved row is re-anchored at the new sheet's
                                // next row location.
                                List<IVG_ROW> rows = IVG_Parameters.Active_Sheet.RemoveRows(ivgView.Room_Number, ivgView.Room_Name);

                                IVG_Parameters.iVG_SHEETs.Add(IVG_Parameters.Active_Sheet);
                                IVG_Parameters.Active_Sheet = new IVG_SHEET(IVG_Parameters.Sheet_Space_Start, IVG_Parameters.Sheet_Space_End,
                                    IVG_Parameters.Sheet_Zero, IVG_Parameters.TitleBlock_Family);

                                foreach (var r in rows)
                                {
                                    r.Row_Start = IVG_Parameters.Active_Sheet.Sheet_New_Row_Location;
                                    IVG_Parameters.Active_Sheet.Try_Add_Row(r);
                                    IVG_Parameters.Active_Sheet.UpdateNewRowLocation();
                                }

                                IVG_ROW row = new IVG_ROW(IVG_Parameters.Row_Alignment, IVG_Parameters.Active_Sheet.Sheet_New_Row_Location,
                                    IVG_Parameters.Sheet_Space_End.X - IVG_Parameters.Sheet_Space_Start.X,
                                    IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Sheet_Space_End.Y);
                                row.AddView_ToRow(ivgView);

                                if (IVG_Parameters.Active_Sheet.Try_Add_Row(row))
                                    IVG_Parameters.Active_Sheet.UpdateNewRowLocation();
                            }
                        }
                        else
                        {
                            // A view without New_Row first tries the last row of the active sheet;
                            // only if refused do the new-row and new-sheet rules apply.
                            if (!IVG_Parameters.Active_Sheet.Rows_List.Last().AddView_ToRow(ivgView))
                            {
                                if (IVG_Parameters.Active_Sheet.Sheet_Height_Left > ivgView.Height_On_Sheet)
                                {
                                    IVG_ROW row = new IVG_ROW(IVG_Parameters.Row_Alignment, IVG_Parameters.Active_Sheet.Sheet_New_Row_Location,
                        IVG_Parameters.Sheet_Space_End.X - IVG_Parameters.Sheet_Space_Start.X,
                        IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Sheet_Space_End.Y);

                                    row.AddView_ToRow(ivgView);

                                    IVG_Parameters.Active_Sheet.Try_Add_Row(row);
                                    IVG_Parameters.Active_Sheet.UpdateNewRowLocation();
                                }
                                else
                                {
                                    List<IVG_ROW> rows = IVG_Parameters.Active_Sheet.RemoveRows(ivgView.Room_Number, ivgView.Room_Name);

                                    IVG_Parameters.iVG_SHEETs.Add(IVG_Parameters.Active_Sheet);
                                    IVG_Parameters.Active_Sheet = new IVG_SHEET(IVG_Parameters.Sheet_Space_Start, IVG_Parameters.Sheet_Space_End,
                                        IVG_Parameters.Sheet_Zero, IVG_Parameters.TitleBlock_Family);

                                    foreach (var r in rows)
                                    {
                                        r.Row_Start = IVG_Parameters.Active_Sheet.Sheet_New_Row_Location;
                                        IVG_Parameters.Active_Sheet.Try_Add_Row(r);
                                        IVG_Parameters.Active_Sheet.UpdateNewRowLocation();
                                    }

                                    IVG_ROW row = new IVG_ROW(IVG_Parameters.Row_Alignment, IVG_Parameters.Active_Sheet.Sheet_New_Row_Location,
                          IVG_Parameters.Sheet_Space_End.X - IVG_Parameters.Sheet_Space_Start.X,
                          IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Sheet_Space_End.Y);

                                    row.AddView_ToRow(ivgView);

                                    // If the fresh sheet refuses the row, the sheet is still
                                    // listed; the final Contains check keeps it from being listed
                                    // twice.
                                    if (IVG_Parameters.Active_Sheet.Try_Add_Row(row))
                                    {
                                        IVG_Parameters.Active_Sheet.UpdateNewRowLocation();
                                    }
                                    else
                                    {
                                        IVG_Parameters.iVG_SHEETs.Add(IVG_Parameters.Active_Sheet);
                                    }
                                }
                            }
                            else IVG_Parameters.Active_Sheet.UpdateNewRowLocation();
                        }
                    }
                }
            }

            // The sheet that is still active is listed once at the end, and it also stays in
            // Active_Sheet afterwards.
            if (IVG_Parameters.Active_Sheet != null)
                if (!IVG_Parameters.iVG_SHEETs.Contains(IVG_Parameters.Active_Sheet))
                    IVG_Parameters.iVG_SHEETs.Add(IVG_Parameters.Active_Sheet);

            // Runs the post-placement check on the views.
            RoomDocsSheetLayoutValidation.CheckAssignedViews(views);
        }

        /// <summary>
        /// Ensures unique sheet numbers and names for all sheets created by the application.
        /// </summary>
        /// <param name="doc">The Revit document.</param>
        public static void EnsureUniqueSheetNamesAndNumbers_OLD(Document doc)
        {
            // Besides assigning the values, this reads the numbering and naming counters from
            // settings, skips numbers and names already used by document sheets or other listed
            // sheets, and saves the advanced counters back.
            var settings = Interior_View_Generator.Properties.Settings.Default;

            // Get sheet-numbering config
            string numberingPrefix = settings.Sheet_Numbering_Prefix;
            bool isSequentialNumbering = settings.Sheet_Numbering_Radio_Number;
            string numberPadding = settings.Sheet_Numbering_Padding;
            string numberStartNr = settings.Sheet_Numbering_StartNr;
            string numberingSuffix = settings.Sheet_Numbering_Suffix;
            // The padding setting counts only its '0' characters: "000" pads to three digits, and
            // text without zeros means no padding.
            int paddingCount = numberPadding.Count(c => c == '0');


            int startingNumber = 1;
            // A start number that does not parse as int restarts at 1.
            if (!int.TryParse(numberStartNr, out startingNumber))
            {
                startingNumber = 1;
            }

            string namingPrefix = settings.Sheet_Naming_Prefix;
            bool isSequentialNaming = settings.Sheet_Naming_Radio_Number;
            string namePadding = settings.Sheet_Naming_Padding;
            string nameStartNr = settings.Sheet_Naming_StartNr;
            string nameSuffix = settings.Sheet_Naming_Suffix;
            int namePaddingCount = namePadding.Count(c => c == '0');

            int startingNameNumber = 1;
            if (!int.TryParse(nameStartNr, out startingNameNumber))
            {
                startingNameNumber = 1;
            }

            // Existing sheets (to avoid duplicates)
            List<ViewSheet> existingSheets = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewSheet))
                .Cast<ViewSheet>()
                .ToList();

            // Store them in a HashSet for quick "Contains" checks
            var existingSheetNumbers = new HashSet<string>(existingSheets.Select(s => s.SheetNumber));
            // Existing sheet names are compared case-sensitively through these sets.
            var existingSheetNames = new HashSet<string>(existingSheets.Select(s => s.Name));

            // Dictionary for room-based increments
            // (only used if isSequentialNumbering == false).
            var roomNumberIncrementMap = new Dictionary<string, int>();

            // Loop each IVG_SHEET in our list
            foreach (var ivgSheet in IVG_Parameters.iVG_SHEETs)
            {
                // Clear old values if recalculating
                ivgSheet.List_Room_Number.Clear();
                // Room lists are rebuilt from the sheet's views on every run, so stale entries do
                // not survive.
                ivgSheet.List_Room_Name.Clear();

                // Gather all unique room numbers / names from attached IVG_VIEWs
                foreach (var row in ivgSheet.Rows_List)
                {
                    foreach (var v in row.Views_List)
                    {
                        // Store unique room numbers
                        if (!string.IsNullOrWhiteSpace(v.Room_Number)
                            && !ivgSheet.List_Room_Number.Contains(v.Room_Number))
                        {
                            ivgSheet.List_Room_Number.Add(v.Room_Number);
                        }

                        // Store unique room names
                        if (!string.IsNullOrWhiteSpace(v.Room_Name)
                            && !ivgSheet.List_Room_Name.Contains(v.Room_Name))
                        {
                            ivgSheet.List_Room_Name.Add(v.Room_Name);
                        }
                    }
                }

                //  -----------------------------------------------------
                //  Determine Sheet Number
                // -------------------------------------------------------

                string sheetNumber = string.Empty;               

                // Tries counter values from startingNumber upward until the number is unused in
                // the document and on other listed sheets. With prefix "A-", padding "000", start
                // 1 and an existing "A-001", the result is "A-002" and the next sheet starts from
                // 3.
                if (isSequentialNumbering)
                {
                    // Keep incrementing until we find a unique sheet number
                    bool foundUnique = false;
                    int counter = startingNumber;

                    while (!foundUnique)
                    {
                        // Build the candidate sheet number
                        string paddedNumber = counter.ToString().PadLeft(paddingCount, '0');
                        sheetNumber = numberingPrefix + paddedNumber + numberingSuffix;

                        // Check if it's already in the doc
                        if (!existingSheetNumbers.Contains(sheetNumber))
                        {
                            // Also check if any other sheet in iVG_SHEETs uses the same number
                            bool collidesWithOther = IVG_Parameters.iVG_SHEETs
                                .Any(x => x != ivgSheet && x.Sheet_Number == sheetNumber);

                            if (!collidesWithOther)
                            {
                                foundUnique = true;
                                // continue ends the loop through its condition, skipping the
                                // increment below.
                                continue;
                            }
                        }

                        // If we got here, it's a duplicate, so try the next counter
                        counter++;
                    }

                    // Update the counter
                    startingNumber = counter + 1;
                }
                else
                {
                    // "By room" numbering
                    if (ivgSheet.List_Room_Number.Count == 0)
                    {
                        // Fallback if no rooms
                        sheetNumber = "UNDEFINED_" + Guid.NewGuid().ToString("N").Substring(0, 6);
                    }
                    else
                    {
                        // Use the first room # in the sheet for increments
                        string roomNumber = ivgSheet.List_Room_Number.First();

                        // The first time a room number is seen, its next index starts one above
                        // the highest number already given to listed sheets that have that room
                        // and the numbering prefix. Numbers that do not parse count as 0. With
                        // prefix "R" and an existing "R003", the next index is 4.
                        if (!roomNumberIncrementMap.ContainsKey(roomNumber))
                        {
                            // Find the maximum existing index for the same prefix among sheets with this room.
                            int maxIndex = IVG_Parameters.iVG_SHEETs
                                .Where(x => x.List_Room_Number.Contains(roomNumber)
                                         && !string.IsNullOrEmpty(x.Sheet_Number)
                                         && x.Sheet_Number.StartsWith(numberingPrefix))
                                .Select(x =>
                                {
                                    // Attempt to parse the numeric portion
                                    string numberPart = x.Sheet_Number
                                        .Replace(numberingPrefix, "")
                                        .Replace(numberingSuffix, "")
                                        .TrimEnd();
                                    int val;
                                    return int.TryParse(numberPart, out val) ? val : 0;
                                })
                                .DefaultIfEmpty(0)
                                .Max();

                            // Start next index at maxIndex + 1
                            roomNumberIncrementMap[roomNumber] = maxIndex + 1;
                        }

                        // Current index to use
                        int currentIndex = roomNumberIncrementMap[roomNumber];
                        // The padded index uses the same '0' count as sequential numbering.
                        string paddedIndex = currentIndex.ToString().PadLeft(paddingCount, '0');

                        // Candidate sheet number
                        sheetNumber = numberingPrefix + paddedIndex + numberingSuffix;

                        // In case the candidate is already used (in doc or within iVG_SHEETs), keep bumping
                        while (existingSheetNumbers.Contains(sheetNumber) ||
                               IVG_Parameters.iVG_SHEETs.Any(x => x != ivgSheet && x.Sheet_Number == sheetNumber))
                        {
                            currentIndex++;
                            paddedIndex = currentIndex.ToString().PadLeft(paddingCount, '0');
                            sheetNumber = numberingPrefix + paddedIndex + numberingSuffix;
                        }

                        // Update map for next sheet with the same room
                        roomNumberIncrementMap[roomNumber] = currentIndex + 1;
                    }
                }

                // Final fallback check if user left prefix/suffix empty
                if (string.IsNullOrWhiteSpace(sheetNumber))
                {
                    sheetNumber = "Sheet_" + Guid.NewGuid().ToString("N").Substring(0, 8);
                }

                // Assign to the IVG_SHEET
                ivgSheet.Sheet_Number = sheetNumber;
                // Added so later sheets in this run cannot reuse it.
                existingSheetNumbers.Add(sheetNumber);

                // -----------------------------------------------------
                //  Determine Sheet Name
                // -----------------------------------------------------
                string sheetName = string.Empty;

                // The running name number gets the padding count. A taken name gets "_1", "_2" and
                // so on until it is free, and the running number advances once per sheet either
                // way.
                if (isSequentialNaming)
                {
                    // Format the running number with padding
                    string numberPart = startingNameNumber.ToString().PadLeft(namePaddingCount, '0');
                    sheetName = namingPrefix + numberPart + nameSuffix;

                    if (existingSheetNames.Contains(sheetName) ||
                        IVG_Parameters.iVG_SHEETs.Any(x => x != ivgSheet && x.Sheet_Name == sheetName))
                    {
                        // If that name is taken, append "_1", "_2", etc.
                        int i = 1;
                        string baseName = sheetName;
                        while (existingSheetNames.Contains(sheetName) ||
                               IVG_Parameters.iVG_SHEETs.Any(x => x != ivgSheet && x.Sheet_Name == sheetName))
                        {
                            sheetName = $"{baseName}_{i}";
                            i++;
                        }
                    }

                    startingNameNumber++;
                }
                else
                {
                    // By Room Name(s): could have multiple rooms => join them
                    var distinctRoomNames = ivgSheet.List_Room_Name.Distinct();
                    // Room names are joined with underscores in first-seen order, then wrapped
                    // with the naming prefix and suffix.
                    sheetName = string.Join("_", distinctRoomNames);

                    // Apply naming prefix/suffix
                    if (!string.IsNullOrEmpty(namingPrefix))
                        sheetName = namingPrefix + sheetName;

                    if (!string.IsNullOrEmpty(nameSuffix))
                        sheetName += nameSuffix;
                }

                // A sheet with no rooms and no prefix or suffix falls back to "Sheet_" plus eight
                // hex characters of a new GUID.
                if (string.IsNullOrWhiteSpace(sheetName))
                {
                    sheetName = "Sheet_" + Guid.NewGuid().ToString("N").Substring(0, 8);
                }

                // Assign to the IVG_SHEET
                ivgSheet.Sheet_Name = sheetName;
                existingSheetNames.Add(sheetName);
            }

            // -------------------------------------------------------
            //  Save updated counters so next run picks up where we left
            // -------------------------------------------------------
            if (isSequentialNumbering)
            {
                // Saving the next free values lets the next run continue the sequence.
                settings.Sheet_Numbering_StartNr = startingNumber.ToString();
            }
            if (isSequentialNaming)
            {
                settings.Sheet_Naming_StartNr = startingNameNumber.ToString();
            }
            settings.Save();
        }



        /// <summary>
        /// Assigns numbers and names to every sheet in iVG_SHEETs. Numbers are either running
        /// (prefix, zero-padded counter, suffix) or built from the sheet's rooms through
        /// Sheet_Numbering_Combo_Parameter, and names are built the same way from the Sheet_Naming
        /// settings. Sheet numbers avoid those of the document's sheets and those already on listed
        /// sheets. The counters in settings are read but not saved back.
        /// </summary>
        public static void EnsureUniqueSheetNamesAndNumbers(Document doc)
        {
            var settings = Interior_View_Generator.Properties.Settings.Default;

            // Numbering config:
            string numberingPrefix = settings.Sheet_Numbering_Prefix;
            bool isSequentialNumbering = settings.Sheet_Numbering_Radio_Number;
            // running number if true, Sheet_Numbering_Combo_Parameter if false
            string numberingSuffix = settings.Sheet_Numbering_Suffix;

            // Counts '0' characters, so "000" gives 3, which becomes the D format width.
            int paddingCount = settings.Sheet_Numbering_Padding.Count(c => c == '0');

            int startingNumber;
            // A start number that does not parse becomes 1.
            if (!int.TryParse(settings.Sheet_Numbering_StartNr, out startingNumber))
            {
                startingNumber = 1;
            }

            // Naming config:
            string namingPrefix = settings.Sheet_Naming_Prefix;
            bool isSequentialNaming = settings.Sheet_Naming_Radio_Number;
            // running number if true, Sheet_Naming_Combo_Parameter if false
            string namingSuffix = settings.Sheet_Naming_Suffix;

            int startingNameNumber;
            if (!int.TryParse(settings.Sheet_Naming_StartNr, out startingNameNumber))
            {
                startingNameNumber = 1;
            }

            // Gather existing sheets for duplicate check.
            List<ViewSheet> existingSheets = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewSheet))
                .Cast<ViewSheet>()
                .ToList();

            var existingSheetNumbers = new HashSet<string>(existingSheets.Select(s => s.SheetNumber));
            var existingSheetNames = new HashSet<string>(existingSheets.Select(s => s.Name));
            // The current Sheet_Number values of listed sheets join the taken set, so on a rerun a
            // sheet's own earlier number also counts as taken.
            existingSheetNumbers.UnionWith(IVG_Parameters.iVG_SHEETs.Select(s => s.Sheet_Number));

            int counter = startingNumber;

            // Loop through each sheet in iVG_SHEETs.
            foreach (var ivgSheet in IVG_Parameters.iVG_SHEETs)
            {
                // Numbering
                string sheetNumber = string.Empty;

                if (isSequentialNumbering)
                {
                    // Prefix "IE-", counter 7 and padding 3 give "IE-007"; padding 0 gives "IE-7".
                    sheetNumber = numberingPrefix + counter.ToString("D" + paddingCount) + numberingSuffix;
                    if (existingSheetNumbers.Contains(sheetNumber))
                    {
                        // The counter jumps to the first free value and the ++ below moves past
                        // it, so the next sheet starts after the skipped range.
                        counter = GenerateUniqueNumber(existingSheetNumbers, counter, numberingPrefix, numberingSuffix, paddingCount);
                        sheetNumber = numberingPrefix + counter.ToString("D" + paddingCount) + numberingSuffix;
                    }
                    ivgSheet.Sheet_Number = sheetNumber;
                    existingSheetNumbers.Add(sheetNumber);
                    Logger.Log($"Assigned Sheet Number: {sheetNumber} to sheet.");
                    counter++;
                }
                else
                {
                    // Combo_Number mode: use the assigned combo parameter

                    // Get unique values from the sheet's rooms
                    List<string> roomNumbers = GetUniqueParameterValues(doc, ivgSheet.RoomElementIds, settings.Sheet_Numbering_Combo_Parameter);

                    // The distinct room values are joined with "-": rooms "101" and "102" with
                    // prefix "A-" and no suffix give "A-101-102". When the rooms give no values,
                    // the number becomes prefix + "UNDEF" + suffix.
                    if (roomNumbers.Any())
                    {
                        string combined = string.Join("-", roomNumbers);
                        sheetNumber = numberingPrefix + combined + numberingSuffix;
                    }
                    else
                    {
                        sheetNumber = numberingPrefix + "UNDEF" + numberingSuffix;
                    }

                    // Check for duplicates.
                    if (existingSheetNumbers.Contains(sheetNumber))
                    {
                        // A taken number gets "_01", "_02" and so on after the base until it is
                        // free.
                        int duplicateSuffix = 1;
                        string baseNumber = sheetNumber;
                        while (existingSheetNumbers.Contains(sheetNumber))
                        {
                            sheetNumber = baseNumber + "_" + duplicateSuffix.ToString("D2");
                            duplicateSuffix++;
                        }
                    }
                    ivgSheet.Sheet_Number = sheetNumber;
                    existingSheetNumbers.Add(sheetNumber);
                    Logger.Log($"Assigned Sheet Number: {sheetNumber} to sheet.");
                }

                // Naming
                string sheetName = string.Empty;

                if (isSequentialNaming)
                {
                    // Names always use three digits here; the naming padding setting is not read.
                    string namePart = startingNameNumber.ToString("D3");
                    sheetName = namingPrefix + namePart + namingSuffix;
                    if (existingSheetNames.Contains(sheetName))
                    {
                        // GenerateUniqueIdentifier advances the same counter used for running
                        // names. With "Sheet 001" taken and counter 1, the name becomes "Sheet
                        // 001_01" and the counter ends at 2, so after the ++ below the next name
                        // is "Sheet 003".
                        sheetName = GenerateUniqueIdentifier(sheetName, existingSheetNames, ref startingNameNumber);
                    }
                    ivgSheet.Sheet_Name = sheetName;
                    existingSheetNames.Add(sheetName);
                    Logger.Log($"Assigned Sheet Name: {sheetName} to sheet.");
                    startingNameNumber++;
                }
                else // Combo_Name mode:
                {
                    // Get unique values from the sheet's rooms using the combo parameter.
                    List<string> roomNames = GetUniqueParameterValues(doc, ivgSheet.RoomElementIds, settings.Sheet_Naming_Combo_Parameter);

                    // Room values are joined with "-"; with no values the name is prefix + "UNDEF"
                    // + suffix.
                    if (roomNames.Any())
                    {
                        string combined = string.Join("-", roomNames);
                        sheetName = namingPrefix + combined + namingSuffix;
                    }
                    else
                    {
                        sheetName = namingPrefix + "UNDEF" + namingSuffix ;
                    }

                    ivgSheet.Sheet_Name = sheetName;
                    Logger.Log($"Assigned Sheet Name: {sheetName} to sheet.");
                }
            }
        }


        /// <summary>
        /// Helper method to generate a unique sheet number based on numbering schemes.
        /// </summary>
        /// <param name="existingSheetNumbers">Set of existing sheet numbers.</param>
        /// <param name="currentCounter">Current counter value.</param>
        /// <param name="prefix">Numbering prefix.</param>
        /// <param name="suffix">Numbering suffix.</param>
        /// <param name="padding">Number of digits for padding.</param>
        /// <returns>Updated counter value with a unique sheet number.</returns>
        private static int GenerateUniqueNumber(
            HashSet<string> existingSheetNumbers,
            int currentCounter,
            string prefix,
            string suffix,
            int padding)
        {
            // Returns the first counter value, from currentCounter upward, whose formatted number
            // is not in the set; the set itself is not changed. With "P01" and "P02" taken, prefix
            // "P", no suffix, padding 2 and a start of 1, it returns 3.
            while (existingSheetNumbers.Contains(prefix + currentCounter.ToString("D" + padding) + suffix))
            {
                currentCounter++;
            }
            return currentCounter;
        }

        /// <summary>
        /// Helper method to generate a unique identifier for sheet names by appending a numerical suffix.
        /// </summary>
        /// <param name="baseName">Base name for the sheet.</param>
        /// <param name="existingNames">Set of existing sheet names.</param>
        /// <param name="counter">Current counter value.</param>
        /// <returns>Unique sheet name.</returns>
        private static string GenerateUniqueIdentifier(
            string baseName,
            HashSet<string> existingNames,
            ref int counter)
        {
            // Returns baseName when it is free; otherwise it appends "_" and the two-digit
            // counter, advancing the ref counter on each try. The returned name is added to
            // existingNames. With "Sheet 001" taken and counter 4, the result is "Sheet 001_04"
            // and counter is left at 5.
            string newName = baseName;
            while (existingNames.Contains(newName))
            {
                // Append "_01", "_02", etc. if the baseName is already present in the Document
                newName = baseName + "_" + counter.ToString("D2");
                Logger.Log($"Duplicate detected for '{baseName}'. Trying unique name: '{newName}'.");
                counter++;
            }
            existingNames.Add(newName);
            Logger.Log($"Unique identifier generated: '{newName}'.");
            return newName;
        }

        /// <summary>
        /// Retrieves unique parameter values from rooms associated with a sheet using the specified parameter name.
        /// </summary>
        /// <param name="doc">The Revit document.</param>
        /// <param name="roomElementIds">List of room element IDs.</param>
        /// <param name="parameterName">The name of the parameter to retrieve.</param>
        /// <returns>List of unique parameter values.</returns>
        private static List<string> GetUniqueParameterValues(
            Document doc,
            List<ElementId> roomElementIds,
            string parameterName)
        {
            // Convert ElementIds to Room Objects and get the parameter value
            return roomElementIds
                .Select(id => doc.GetElement(id) as Autodesk.Revit.DB.Architecture.Room)
                .Where(room => room != null)
                .Select(room => IVG_ViewCreationUtils.RoomHelper.GetSheetNumberingValue(room, parameterName))
                .Where(value => !string.IsNullOrWhiteSpace(value))
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Rotates the view's crop box element by the negated angle about a vertical axis through
        /// HelpCenter; angles below 1e-6 rad do nothing. Create_Sheets_In_Revit already passes
        /// −RotationAngleRadians, so the net rotation is +RotationAngleRadians: a stored 0.3
        /// reaches RotateElement as 0.3.
        /// </summary>
        private static void RotateViewCropShapeElement(Document doc, View view, double rotationAngleRadians, XYZ HelpCenter)
        {
            if (Math.Abs(rotationAngleRadians) > 1e-6)
            {
                Line axis = Line.CreateBound(HelpCenter, HelpCenter + XYZ.BasisZ);
                ElementId cropBoxId = GetCropBoxFor(view);
                ElementTransformUtils.RotateElement(doc, cropBoxId, axis, -rotationAngleRadians);
            }
        }

        #region Sheet Creation

        /// <summary>
        /// For each IVG_SHEET, creates a Revit sheet with the title block and sets its number,
        /// name, Sheet Use and Sheet Category. It then places each row's views: positions are
        /// computed and mirrored when needed, and for each viewport the crop is rotated, the type
        /// is set from the Viewport_type setting and the label is shifted. An enabled legend is
        /// then placed on every sheet. Any exception is logged with its stack trace and rethrown.
        /// </summary>
        public static void Create_Sheets_In_Revit(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                Logger.Log("Starting Create_Sheets_In_Revit");

                string viewportTypeName = Interior_View_Generator.Properties.Settings.Default.Viewport_type;
                // The legend viewport type is the first valid type whose name equals or contains
                // "No Title".
                string viewportTypeNameLegend = "No Title";

                foreach (IVG_SHEET ivgSheet in IVG_Parameters.iVG_SHEETs)
                {
                    Logger.Log($"Processing Sheet: {ivgSheet.Sheet_Number} - {ivgSheet.Sheet_Name}");

                    // Numbers must have been filled in by EnsureUniqueSheetNamesAndNumbers
                    // beforehand; a blank one stops the whole run.
                    if (string.IsNullOrWhiteSpace(ivgSheet.Sheet_Number))
                    {
                        Logger.Log("Sheet number is empty or whitespace.");
                        throw new InvalidOperationException("Sheet number cannot be empty or contain only whitespaces.");
                    }

                    // Create new sheet
                    ViewSheet sheet = ViewSheet.Create(doc, IVG_Parameters.TitleBlock_Family.Id);
                    if (sheet == null)
                    {
                        Logger.Log("Failed to create new sheet.");
                        throw new InvalidOperationException("Failed to create new sheet.");
                    }
                    Logger.Log("Created new sheet.");

                    // Set sheet number and name
                    sheet.SheetNumber = ivgSheet.Sheet_Number;
                    sheet.Name = ivgSheet.Sheet_Name;
                    Logger.Log($"Set SheetNumber to {ivgSheet.Sheet_Number} and Name to {ivgSheet.Sheet_Name}");

                    // Set optional sheet parameters
                    string sheetUse = Interior_View_Generator.Properties.Settings.Default.Sheet_Use;
                    string sheetCategory = Interior_View_Generator.Properties.Settings.Default.Sheet_Category;

                    // Parameters are looked up by display name, and a missing one is only logged.
                    Parameter sheetUseParam = sheet.LookupParameter("Sheet Use");
                    if (sheetUseParam != null)
                        sheetUseParam.Set(sheetUse);
                    else
                        Logger.Log("Parameter 'Sheet Use' not found.");

                    Parameter sheetCategoryParam = sheet.LookupParameter("Sheet Category");
                    if (sheetCategoryParam != null)
                        sheetCategoryParam.Set(sheetCategory);
                    else
                        Logger.Log("Parameter 'Sheet Category' not found.");

                    doc.Regenerate();
                    Logger.Log("Regenerated document after setting sheet parameters.");

                    // Place views in each row
                    foreach (var row in ivgSheet.Rows_List)
                    {
                        // The order matters: CalculateViewPositions fills Location_On_Sheet, and
                        // AdjustViewPositionsForRow then mirrors those values through the
                        // sheet-space centre unless DistributeFromTopLeft is set.
                        row.CalculateViewPositions();
                        Logger.Log("Calculated view positions for row.");

                        // Continue the reorganization of the positions on sheet
                        AdjustViewPositionsForRow(row);

                        foreach (var view in row.Views_List)
                        {
                            Logger.Log($"Placing view: {view.Revit_View.Name} at {view.Location_On_Sheet}");

                            XYZ viewLocation = view.Location_On_Sheet;
                            // A view whose row never set a location stops the run.
                            if (viewLocation == null)
                            {
                                Logger.Log("View location is null.");
                                throw new InvalidOperationException("View location is null.");
                            }

                            // The viewport centre is the computed location plus the view's
                            // ViewportPlacementOffset.
                            Autodesk.Revit.DB.Viewport viewport = Autodesk.Revit.DB.Viewport.Create(doc, sheet.Id, view.Revit_View.Id, viewLocation + view.ViewportPlacementOffset);
                            if (viewport == null)
                            {
                                Logger.Log("Failed to create viewport.");
                                throw new InvalidOperationException("Failed to create viewport.");
                            }
                            Logger.Log("Created viewport.");

                            // Rotate the crop of the plan view.
                            double rotationAngle = view.RotationAngleRadians;
                            XYZ rotationCenter = view.HelpCenter;
                            // The crop is rotated after the viewport exists, by the view's stored
                            // angle about its HelpCenter.
                            if (Math.Abs(rotationAngle) > 1e-6)
                            {
                                RotateViewCropShapeElement(doc, view.Revit_View, -rotationAngle, rotationCenter);
                            }

                            // Check viewport type
                            ElementType currentViewportType = doc.GetElement(viewport.GetTypeId()) as ElementType;
                            ElementType targetViewportType = null;

                            // Names are compared exactly and case-sensitively. When the current
                            // type already matches, no search runs and targetViewportType stays
                            // null.
                            if (currentViewportType.Name != viewportTypeName)
                            {
                                Logger.Log($"Current viewport type '{currentViewportType.Name}' does not match desired '{viewportTypeName}'. Searching for correct type.");

                                // Find ElementType by name
                                var validTypeIds = viewport.GetValidTypes();

                                foreach (var typeId in validTypeIds)
                                {
                                    ElementType type = doc.GetElement(typeId) as ElementType;

                                    if (type != null && type.Name == viewportTypeName)
                                    {
                                        targetViewportType = type;
                                        Logger.Log($"Found matching viewport type: {type.Name}");
                                        break;
                                    }
                                }
                            }

                            if (targetViewportType != null)
                            {
                                viewport.ChangeTypeId(targetViewportType.Id);
                                Logger.Log($"Changed viewport type to '{targetViewportType.Name}'");
                                doc.Regenerate();
                                Logger.Log("Regenerated document after changing viewport type.");
                            }
                            else if (currentViewportType.Name == viewportTypeName)
                            {
                                Logger.Log($"Viewport type already matches '{viewportTypeName}'. Keeping existing type.");
                            }
                            else
                            {
                                Logger.Log($"Viewport type '{viewportTypeName}' not found. Keeping existing type.");
                            }


                            // Adjust viewport label position
                            double labelOffsetY = 0.00656168; // 2 mm in feet
                            double labelOffsetX = 0.0492126;  // 15 mm in feet
                            // Moves the label 15 mm right and 2 mm down from its current offset,
                            // so the shift is relative to where Revit placed it.
                            XYZ modifiedLabelOffset = new XYZ(viewport.LabelOffset.X + labelOffsetX, viewport.LabelOffset.Y - labelOffsetY, viewport.LabelOffset.Z);
                            viewport.LabelOffset = modifiedLabelOffset;
                            Logger.Log($"Adjusted LabelOffset to {modifiedLabelOffset}");
                        }
                    }

                    // Place the Legend view on the sheet if specified
                    if (IVG_Parameters.LegendView && IVG_Parameters.LegendViewElement != null)
                    {
                        try
                        {
                            Logger.Log("Placing legend view on sheet.");

                            // LegendPosition comes from AdjustSheetSpaceForLegend, and without it
                            // the run stops.
                            XYZ legendPosition = IVG_Parameters.LegendPosition;
                            if (legendPosition == null)
                            {
                                Logger.Log("Legend position is not set.");
                                throw new InvalidOperationException("Legend position is not set.");
                            }

                            // Ensure the document is regenerated to avoid modifying it while processing
                            doc.Regenerate();
                            Logger.Log("Regenerated document before placing legend.");

                            // Create viewport and store in variable for type assignment
                            ElementType legendViewportType = null;
                            // The same legend view gets a viewport on every sheet in the loop.
                            Autodesk.Revit.DB.Viewport viewport = Autodesk.Revit.DB.Viewport.Create(doc, sheet.Id, IVG_Parameters.LegendViewElement.Id, legendPosition);
                            if (viewport == null)
                            {
                                Logger.Log("Failed to create legend viewport.");
                                throw new InvalidOperationException("Failed to create legend viewport.");
                            }
                            Logger.Log("Created legend viewport.");

                            // Find ElementType by name
                            var validTypeIdsLegend = viewport.GetValidTypes();

                            foreach (var typeId in validTypeIdsLegend)
                            {
                                ElementType type = doc.GetElement(typeId) as ElementType;

                                // The first valid type whose name equals or contains the target
                                // wins, so longer names that include "No Title" also match.
                                if (type.Name == viewportTypeNameLegend || type.Name.Contains(viewportTypeNameLegend))
                                {
                                    legendViewportType = type;
                                    Logger.Log($"Found matching legend viewport type: {type.Name}");

                                    break;
                                }
                            }

                            if (legendViewportType != null)
                            {
                                viewport.ChangeTypeId(legendViewportType.Id);
                                Logger.Log($"Changed legend viewport type to '{legendViewportType.Name}'");
                                doc.Regenerate();
                                Logger.Log("Regenerated document after changing legend viewport type.");
                            }
                            else
                            {
                                Logger.Log($"Legend viewport type '{viewportTypeNameLegend}' not found. Keeping existing type.");
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Log($"Error placing legend view: {ex.Message}");
                            // The inner catch logs the legend error and rethrows; the outer catch
                            // logs it again with the stack trace and rethrows.
                            throw;
                        }
                    }
                }
                Logger.Log("Finished Create_Sheets_In_Revit successfully.");
            }
            catch (Exception ex)
            {
                Logger.Log($"Exception in Create_Sheets_In_Revit: {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Failure preprocessor that calls DeleteWarning on every failure message and lets
        /// processing continue.
        /// </summary>
        private class SilencingFailuresPreprocessor : IFailuresPreprocessor
        {
            public FailureProcessingResult PreprocessFailures(FailuresAccessor fa)
            {
                foreach (var failure in fa.GetFailureMessages())
                {
                    fa.DeleteWarning(failure);
                }
                return FailureProcessingResult.Continue;
            }

            public SilencingFailuresPreprocessor()
            {
            }
        }

        /// <summary>
        /// Both methods read a room parameter by name with AsString and return an empty string when
        /// the parameter is missing or has no string value; GetUniqueParameterValues then drops
        /// those empty values.
        /// </summary>
        public static class RoomHelper
        {
            // Mapping for Sheet Numbering and Sheet Naming on the GUI - [Room Number, Room Name, Room Level, Room Program]
            // Get the room's parameter value for the sheet numbering combination
            public static string GetSheetNumberingValue(Autodesk.Revit.DB.Architecture.Room room, string parameterName)
            {
                // AsString gives null for parameters not stored as text, so numeric or id
                // parameters yield "" here.
                return room.LookupParameter(parameterName)?.AsString() ?? string.Empty;
            }

            // Get the room's parameter value for the sheet naming combination
            public static string GetSheetNamingValue(Autodesk.Revit.DB.Architecture.Room room, string parameterName)
            {
                return room.LookupParameter(parameterName)?.AsString() ?? string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// The underlying values run 0 to 3 in declared order, matching the index labels in the
        /// comment inside GetElevationIndexForSegment.
        /// </summary>
        public enum ElevationsDirection
        {
            North,
            East,
            South,
            West
        }
    }
}
