// Stand-in for Revit (RevitAPI.dll): views, crop boxes and crop shapes, elevation markers, sheets
// and viewports. A view's frame is its crop box transform (right, up, view direction); outlines
// on sheets follow from the crop and the scale. Plain code, not Autodesk's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
        internal ViewFamilyType(ViewFamily family, string name)
        {
            ViewFamily = family;
            Name = name;
            AddParameter("Default Template", BuiltInParameter.DEFAULT_VIEW_TEMPLATE, StorageType.ElementId, ElementId.InvalidElementId);
        }

        public ViewFamily ViewFamily { get; }
    }

    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
        {
            EyePosition = eyePosition; UpDirection = upDirection; ForwardDirection = forwardDirection;
        }

        public XYZ EyePosition { get; }
        public XYZ UpDirection { get; }
        public XYZ ForwardDirection { get; }
    }

    public class View : Element
    {
        private BoundingBoxXYZ crop;
        private bool cropActive;
        private CurveLoop cropShape;
        private int scale = 100;
        private ElementId template = ElementId.InvalidElementId;
        private HashSet<long> hidden = new HashSet<long>();

        internal View(ViewType viewType, Transform frame, XYZ min, XYZ max)
        {
            ViewType = viewType;
            BuiltInCategory = viewType == ViewType.DrawingSheet ? BuiltInCategory.OST_Sheets : BuiltInCategory.OST_Views;
            crop = new BoundingBoxXYZ { Transform = frame, Min = min, Max = max };
            AddParameter("Title on Sheet", BuiltInParameter.VIEW_DESCRIPTION, StorageType.String, "");
        }

        public ViewType ViewType { get; }
        public bool IsTemplate { get; internal set; }
        /// <summary>A legend's or a sheet's own extent on paper, in sheet feet.</summary>
        internal BoundingBoxUV FixedOutline { get; set; }

        /// <summary>Names are unique among views of one type, ignoring case.</summary>
        public override string Name
        {
            get => base.Name;
            set
            {
                if (string.IsNullOrWhiteSpace(value)) throw new Exceptions.ArgumentException("A view name cannot be empty.");
                if (Document != null && UniqueNames && Document.Elements.OfType<View>().Any(v => v != this && v.ViewType == ViewType && string.Equals(v.Name, value, StringComparison.OrdinalIgnoreCase)))
                    throw new Exceptions.ArgumentException("The name \"" + value + "\" is already in use.");
                base.Name = value;
            }
        }

        internal virtual bool UniqueNames => true;

        public int Scale
        {
            get => scale;
            set
            {
                if (template != ElementId.InvalidElementId) throw new Exceptions.InvalidOperationException("The view scale is controlled by its view template.");
                if (value < 1 || value > 24000) throw new Exceptions.ArgumentException("The scale must be between 1 and 24000.");
                Change(ref scale, value, v => scale = v);
            }
        }

        /// <summary>A template of the same view type; it takes over the view's scale and category visibility.</summary>
        public ElementId ViewTemplateId
        {
            get => template;
            set
            {
                if (value != ElementId.InvalidElementId && !(Document.GetElement(value) is View t && t.IsTemplate && t.ViewType == ViewType))
                    throw new Exceptions.ArgumentException("The template does not suit this view.");
                Change(ref template, value, v => template = v);
                if (Document.GetElement(value) is View applied) Change(ref scale, applied.Scale, v => scale = v);
            }
        }

        public BoundingBoxXYZ CropBox
        {
            get => crop.Copy();
            set
            {
                if (value == null || value.Max.X <= value.Min.X || value.Max.Y <= value.Min.Y) throw new Exceptions.ArgumentException("The crop box is empty.");
                Change(ref crop, value.Copy(), v => crop = v);
                Change(ref cropShape, null, v => cropShape = v);
            }
        }

        public bool CropBoxActive { get => cropActive; set => Change(ref cropActive, value, v => cropActive = v); }

        public bool CropBoxVisible
        {
            get => get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE)?.AsInteger() == 1;
            set => get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE)?.Set(value ? 1 : 0);
        }

        public XYZ Origin => crop.Transform.Origin;
        public XYZ RightDirection => crop.Transform.BasisX;
        public XYZ UpDirection => crop.Transform.BasisY;
        public XYZ ViewDirection => crop.Transform.BasisZ;

        /// <summary>The crop on paper, centred on the view's origin; a legend's own extent.</summary>
        public BoundingBoxUV Outline => FixedOutline ?? new BoundingBoxUV(crop.Min.X / scale, crop.Min.Y / scale, crop.Max.X / scale, crop.Max.Y / scale);

        public bool CanCategoryBeHidden(ElementId categoryId) => categoryId.Value < 0 && Enum.IsDefined(typeof(BuiltInCategory), (int)categoryId.Value);

        public bool GetCategoryHidden(ElementId categoryId) => hidden.Contains(categoryId.Value);

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            if (!CanCategoryBeHidden(categoryId)) throw new Exceptions.ArgumentException("The category cannot be hidden.");
            if (template != ElementId.InvalidElementId) throw new Exceptions.InvalidOperationException("Visibility is controlled by the view template.");
            var changed = new HashSet<long>(hidden);
            if (hide) changed.Add(categoryId.Value); else changed.Remove(categoryId.Value);
            Change(ref hidden, changed, v => hidden = v);
        }

        public ViewCropRegionShapeManager GetCropRegionShapeManager() => new ViewCropRegionShapeManager(this);

        public IList<TransformWithBoundary> GetModelToProjectionTransforms() => new List<TransformWithBoundary> { new TransformWithBoundary(ModelToProjection()) };

        /// <summary>Crop-local coordinates divided by the scale: paper feet around the crop origin.</summary>
        internal Transform ModelToProjection()
        {
            Transform inverse = crop.Transform.Inverse;
            return new Transform { Origin = inverse.Origin / scale, BasisX = inverse.BasisX / scale, BasisY = inverse.BasisY / scale, BasisZ = inverse.BasisZ / scale };
        }

        internal IList<CurveLoop> CropShape
        {
            get
            {
                if (cropShape != null) return new List<CurveLoop> { cropShape };
                Transform t = crop.Transform;
                XYZ[] c = { new XYZ(crop.Min.X, crop.Min.Y, 0), new XYZ(crop.Max.X, crop.Min.Y, 0), new XYZ(crop.Max.X, crop.Max.Y, 0), new XYZ(crop.Min.X, crop.Max.Y, 0) };
                return new List<CurveLoop> { CurveLoop.Create(c.Select((p, i) => (Curve)Line.CreateBound(t.OfPoint(p), t.OfPoint(c[(i + 1) % 4]))).ToList()) };
            }
        }

        /// <summary>The crop takes the shape's bounding rectangle in the view plane.</summary>
        internal void SetCropShape(CurveLoop boundary)
        {
            if (boundary == null || !boundary.IsClosed) throw new Exceptions.ArgumentException("The crop shape must be a closed loop.");
            Transform inverse = crop.Transform.Inverse;
            List<XYZ> local = boundary.Select(c => inverse.OfPoint(c.GetEndPoint(0))).ToList();
            if (local.Max(p => p.Z) - local.Min(p => p.Z) > 1e-6) throw new Exceptions.ArgumentException("The crop shape must lie in the view plane.");
            var box = crop.Copy();
            box.Min = new XYZ(local.Min(p => p.X), local.Min(p => p.Y), crop.Min.Z);
            box.Max = new XYZ(local.Max(p => p.X), local.Max(p => p.Y), crop.Max.Z);
            CropBox = box;
            Change(ref cropShape, boundary, v => cropShape = v);
        }

        /// <summary>Whether a model box meets the view's volume: the crop (when active) and its depth range.</summary>
        internal virtual bool Sees(BoundingBoxXYZ box)
        {
            if (IsTemplate || ViewType == ViewType.DrawingSheet || ViewType == ViewType.Legend || ViewType == ViewType.Schedule) return false;
            Transform inverse = crop.Transform.Inverse;
            List<XYZ> local = Corners(box).Select(inverse.OfPoint).ToList();
            bool depth = local.Max(p => p.Z) >= crop.Min.Z && local.Min(p => p.Z) <= crop.Max.Z;
            if (!cropActive) return depth;
            return depth && local.Max(p => p.X) >= crop.Min.X && local.Min(p => p.X) <= crop.Max.X && local.Max(p => p.Y) >= crop.Min.Y && local.Min(p => p.Y) <= crop.Max.Y;
        }

        internal static IEnumerable<XYZ> Corners(BoundingBoxXYZ box)
        {
            for (int i = 0; i < 8; i++)
                yield return box.Transform.OfPoint(new XYZ((i & 1) == 0 ? box.Min.X : box.Max.X, (i & 2) == 0 ? box.Min.Y : box.Max.Y, (i & 4) == 0 ? box.Min.Z : box.Max.Z));
        }

        /// <summary>Plan-view extents of the model with some room around it.</summary>
        internal static BoundingBoxXYZ ModelExtents(Document document)
        {
            List<XYZ> points = document.Elements.Where(e => e is HostObject || e is SpatialElement).Select(e => e.get_BoundingBox(null)).Where(b => b != null).SelectMany(b => new[] { b.Min, b.Max }).ToList();
            if (points.Count == 0) points = new List<XYZ> { new XYZ(-50, -50, 0), new XYZ(50, 50, 0) };
            BoundingBoxXYZ box = BoundingBoxXYZ.Around(points);
            return new BoundingBoxXYZ { Min = box.Min - new XYZ(10, 10, 10), Max = box.Max + new XYZ(10, 10, 10) };
        }

        /// <summary>"Base", then "Base (1)", "Base (2)" among views of the type.</summary>
        internal static string FreeName(Document document, ViewType type, string baseName)
        {
            var names = new HashSet<string>(document.Elements.OfType<View>().Where(v => v.ViewType == type).Select(v => v.Name), StringComparer.OrdinalIgnoreCase);
            string name = baseName;
            for (int i = 1; names.Contains(name); i++) name = baseName + " (" + i + ")";
            return name;
        }

        /// <summary>Adds a new model view with its phase and crop parameters and a free name.</summary>
        internal static T AddView<T>(Document document, T view, ViewFamilyType type, string baseName) where T : View
        {
            view.AddParameter("Phase", BuiltInParameter.VIEW_PHASE, StorageType.ElementId, document.Elements.OfType<Phase>().LastOrDefault()?.Id ?? ElementId.InvalidElementId);
            view.AddParameter("Crop Region Visible", BuiltInParameter.VIEWER_CROP_REGION_VISIBLE, StorageType.Integer, 0);
            document.Add(view);
            view.Name = FreeName(document, view.ViewType, baseName);
            if (type != null)
            {
                view.SetType(type.Id);
                ElementId defaultTemplate = type.get_Parameter(BuiltInParameter.DEFAULT_VIEW_TEMPLATE).AsElementId();
                if (defaultTemplate != ElementId.InvalidElementId) view.ViewTemplateId = defaultTemplate;
            }
            return view;
        }

        public override ICollection<ElementId> GetValidTypes()
        {
            ViewFamily family = (Document.GetElement(GetTypeId()) as ViewFamilyType)?.ViewFamily ?? ViewFamily.Invalid;
            return Document.Elements.OfType<ViewFamilyType>().Where(t => t.ViewFamily == family && family != ViewFamily.Invalid).Select(t => t.Id).ToList();
        }

        internal override bool IsVisibleIn(View view) => false;
    }

    public class ViewCropRegionShapeManager
    {
        private readonly View view;
        internal ViewCropRegionShapeManager(View view) { this.view = view; }

        /// <summary>
        /// In this stub the four annotation crop offsets are plain stored values that change
        /// neither the crop nor the viewport's box outline. In Revit they move the view's
        /// annotation crop.
        /// </summary>
        public double LeftAnnotationCropOffset { get; set; }
        public double RightAnnotationCropOffset { get; set; }
        public double TopAnnotationCropOffset { get; set; }
        public double BottomAnnotationCropOffset { get; set; }

        /// <summary>Model-space loops; the crop rectangle until a shape is set.</summary>
        public IList<CurveLoop> GetCropShape() => view.CropShape;
        public void SetCropShape(CurveLoop boundary) => view.SetCropShape(boundary);
    }

    public class ViewPlan : View
    {
        private ViewPlan(ViewType viewType, Transform frame, XYZ min, XYZ max) : base(viewType, frame, min, max) { }

        /// <summary>A plan of the level: right (1,0,0), up (0,1,0), seen from above, 1 ft below to 10 ft above the level.</summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || (type.ViewFamily != ViewFamily.FloorPlan && type.ViewFamily != ViewFamily.CeilingPlan))
                throw new Exceptions.ArgumentException("viewFamilyTypeId is not a plan type.");
            if (!(document.GetElement(levelId) is Level level)) throw new Exceptions.ArgumentException("levelId is not a level.");
            return AddView(document, Blank(type.ViewFamily == ViewFamily.FloorPlan ? ViewType.FloorPlan : ViewType.CeilingPlan, document, level.Elevation), type, level.Name)
                .WithLevel(levelId);
        }

        internal static ViewPlan Blank(ViewType viewType, Document document, double elevation)
        {
            BoundingBoxXYZ extents = ModelExtents(document);
            return new ViewPlan(viewType, Transform.Frame(new XYZ(0, 0, elevation), XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ),
                new XYZ(extents.Min.X, extents.Min.Y, -1), new XYZ(extents.Max.X, extents.Max.Y, 10));
        }

        private ViewPlan WithLevel(ElementId levelId) { LevelId = levelId; return this; }
    }

    public class ViewSection : View
    {
        internal ViewSection(Transform frame, XYZ min, XYZ max) : base(ViewType.Elevation, frame, min, max) { }
        internal int MarkerIndex { get; set; }

        /// <summary>An elevation looking along -ViewDirection from its marker, seeing what lies in front.</summary>
        internal static ViewSection Looking(XYZ direction, XYZ origin, double farClip)
        {
            XYZ right = direction.CrossProduct(XYZ.BasisZ);
            return new ViewSection(Transform.Frame(origin, right, XYZ.BasisZ, -direction), new XYZ(-20, -10, -farClip), new XYZ(20, 20, 0));
        }
    }

    public class ViewSchedule : View
    {
        internal ViewSchedule() : base(ViewType.Schedule, Transform.Identity, XYZ.Zero, new XYZ(1, 1, 1)) { }
    }

    public class View3D : View
    {
        private BoundingBoxXYZ sectionBox;
        private bool sectionActive;

        internal View3D() : base(ViewType.ThreeD, Transform.Identity, new XYZ(-10, -10, -100), new XYZ(10, 10, 0)) { }

        /// <summary>An orthographic 3D view, looking down from the south-east until oriented.</summary>
        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.ThreeDimensional)
                throw new Exceptions.ArgumentException("viewFamilyTypeId is not a 3D view type.");
            var view = AddView(document, new View3D(), type, "3D View");
            view.SetOrientation(new ViewOrientation3D(new XYZ(50, -50, 50), new XYZ(-1, 1, 2).Normalize(), new XYZ(-1, 1, -1).Normalize()));
            return view;
        }

        /// <summary>The crop frame follows the camera: X = forward × up, Y = up, Z = -forward.</summary>
        public void SetOrientation(ViewOrientation3D newViewOrientation3D)
        {
            XYZ f = newViewOrientation3D.ForwardDirection.Normalize(), u = newViewOrientation3D.UpDirection.Normalize();
            if (Math.Abs(f.DotProduct(u)) > 1e-6) throw new Exceptions.ArgumentException("The up direction must be perpendicular to the forward direction.");
            BoundingBoxXYZ box = CropBox;
            box.Transform = Transform.Frame(newViewOrientation3D.EyePosition, f.CrossProduct(u), u, -f);
            CropBox = box;
        }

        public bool IsSectionBoxActive { get => sectionActive; set => Change(ref sectionActive, value && sectionBox != null, v => sectionActive = v); }

        public void SetSectionBox(BoundingBoxXYZ boundingBoxXYZ)
        {
            if (boundingBoxXYZ.Max.X <= boundingBoxXYZ.Min.X || boundingBoxXYZ.Max.Y <= boundingBoxXYZ.Min.Y || boundingBoxXYZ.Max.Z <= boundingBoxXYZ.Min.Z)
                throw new Exceptions.ArgumentException("The section box is empty.");
            Change(ref sectionBox, boundingBoxXYZ.Copy(), v => sectionBox = v);
            IsSectionBoxActive = true;
        }

        public BoundingBoxXYZ GetSectionBox() => sectionBox?.Copy();

        /// <summary>Everything inside the active section box.</summary>
        internal override bool Sees(BoundingBoxXYZ box)
        {
            if (IsTemplate) return false;
            if (!sectionActive) return true;
            Transform inverse = sectionBox.Transform.Inverse;
            List<XYZ> local = Corners(box).Select(inverse.OfPoint).ToList();
            return local.Max(p => p.X) >= sectionBox.Min.X && local.Min(p => p.X) <= sectionBox.Max.X && local.Max(p => p.Y) >= sectionBox.Min.Y
                && local.Min(p => p.Y) <= sectionBox.Max.Y && local.Max(p => p.Z) >= sectionBox.Min.Z && local.Min(p => p.Z) <= sectionBox.Max.Z;
        }
    }

    /// <summary>Places up to four elevations around its point; index 0 looks to -X, 1 to +Y, 2 to +X, 3 to -Y.</summary>
    public class ElevationMarker : Element
    {
        private XYZ point;
        private int scale;

        public static ElevationMarker CreateElevationMarker(Document document, ElementId viewFamilyTypeId, XYZ origin, int initialViewScale)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.Elevation)
                throw new Exceptions.ArgumentException("viewFamilyTypeId is not an elevation type.");
            if (initialViewScale < 1) throw new Exceptions.ArgumentException("The scale must be positive.");
            var marker = document.Add(new ElevationMarker { point = origin, scale = initialViewScale, BuiltInCategory = BuiltInCategory.OST_Elev });
            marker.SetType(viewFamilyTypeId);
            return marker;
        }

        public ViewSection CreateElevation(Document document, ElementId viewPlanId, int index)
        {
            if (!(document.GetElement(viewPlanId) is ViewPlan plan) || plan.IsTemplate) throw new Exceptions.ArgumentException("viewPlanId is not a plan view.");
            if (index < 0 || index > 3) throw new Exceptions.ArgumentException("The index must be 0 to 3.");
            if (document.Elements.OfType<ViewSection>().Any(v => v.HostId == Id && v.MarkerIndex == index)) throw new Exceptions.ArgumentException("The marker already has an elevation at this index.");
            XYZ[] looking = { -XYZ.BasisX, XYZ.BasisY, XYZ.BasisX, -XYZ.BasisY };
            BoundingBoxXYZ extents = View.ModelExtents(document);
            ViewSection view = ViewSection.Looking(looking[index], point, extents.Min.DistanceTo(extents.Max));
            view.HostId = Id;
            view.MarkerIndex = index;
            view.CropBoxActive = true;
            int number = document.Elements.OfType<ElevationMarker>().TakeWhile(m => m != this).Count() + 1;
            View.AddView(document, view, document.GetElement(GetTypeId()) as ViewFamilyType, "Elevation " + number + " - " + "abcd"[index]);
            if (view.ViewTemplateId == ElementId.InvalidElementId) view.Scale = scale;
            return view;
        }

        public override Location Location => new LocationPoint(point);
        public override BoundingBoxXYZ get_BoundingBox(View view) => new BoundingBoxXYZ { Min = point - new XYZ(0.5, 0.5, 0.5), Max = point + new XYZ(0.5, 0.5, 0.5) };
    }

    public class ViewSheet : View
    {
        private string number;

        private ViewSheet() : base(ViewType.DrawingSheet, Transform.Identity, XYZ.Zero, new XYZ(1, 1, 0)) { }

        /// <summary>A sheet with an instance of the title block type, or with none for InvalidElementId.</summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            FamilySymbol titleBlock = null;
            if (titleBlockTypeId != ElementId.InvalidElementId && !((titleBlock = document.GetElement(titleBlockTypeId) as FamilySymbol) != null && titleBlock.BuiltInCategory == BuiltInCategory.OST_TitleBlocks))
                throw new Exceptions.ArgumentException("titleBlockTypeId is not a title block type.");
            var sheet = document.Add(new ViewSheet());
            sheet.Name = "Unnamed";
            int next = document.Elements.OfType<ViewSheet>().Count();
            while (document.Elements.OfType<ViewSheet>().Any(s => s.number == "S" + next)) next++;
            sheet.number = "S" + next;
            if (titleBlock != null)
            {
                BoundingBoxXYZ size = titleBlock.get_BoundingBox(null);
                sheet.FixedOutline = new BoundingBoxUV(size.Min.X, size.Min.Y, size.Max.X, size.Max.Y);
                document.Add(new FamilyInstance(titleBlock, XYZ.Zero, XYZ.BasisY, 0, 0, 0) { OwnerViewId = sheet.Id });
            }
            return sheet;
        }

        internal override bool UniqueNames => false;

        /// <summary>Unique in the project.</summary>
        public string SheetNumber
        {
            get => number;
            set
            {
                if (string.IsNullOrWhiteSpace(value)) throw new Exceptions.ArgumentException("The sheet number cannot be empty.");
                if (Document.Elements.OfType<ViewSheet>().Any(s => s != this && s.number == value))
                    throw new Exceptions.ArgumentException("Sheet number \"" + value + "\" is already in use.");
                Change(ref number, value, v => number = v);
            }
        }
    }

    /// <summary>A view placed on a sheet, its box centred on the given point.</summary>
    public class Viewport : Element
    {
        /// <summary>Revit draws a datum's head a little beyond its line.</summary>
        private const double DatumHead = 0.03;
        private XYZ center, labelOffset = XYZ.Zero;

        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            if (!(document.GetElement(viewSheetId) is ViewSheet)) throw new Exceptions.ArgumentException("viewSheetId is not a sheet.");
            if (!(document.GetElement(viewId) is View view) || view.IsTemplate || view is ViewSheet) throw new Exceptions.ArgumentException("The view cannot be placed on a sheet.");
            if (view.ViewType != ViewType.Legend && document.Elements.OfType<Viewport>().Any(v => v.ViewId == viewId))
                throw new Exceptions.ArgumentException("The view \"" + view.Name + "\" is already placed on a sheet.");
            var viewport = document.Add(new Viewport { ViewId = viewId, center = point, OwnerViewId = viewSheetId, BuiltInCategory = BuiltInCategory.OST_Viewports });
            viewport.SetType(viewport.GetValidTypes().First());
            return viewport;
        }

        public ElementId ViewId { get; private set; }
        public ElementId SheetId => OwnerViewId;
        public XYZ LabelOffset { get => labelOffset; set => Change(ref labelOffset, value, v => labelOffset = v); }
        public XYZ GetBoxCenter() => center;

        public override ICollection<ElementId> GetValidTypes()
            => Document.Elements.OfType<ElementType>().Where(t => t.FamilyName == "Viewport").Select(t => t.Id).ToList();

        private View View => (View)Document.GetElement(ViewId);

        /// <summary>Moves the crop's centre on paper to the box centre.</summary>
        public Transform GetProjectionToSheetTransform()
        {
            BoundingBoxUV outline = View.Outline;
            return Transform.Frame(center - new XYZ((outline.Min.U + outline.Max.U) / 2, (outline.Min.V + outline.Max.V) / 2, 0), XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
        }

        /// <summary>The view's body on the sheet, with the visible datums and their heads.</summary>
        public Outline GetBoxOutline()
        {
            BoundingBoxUV outline = View.Outline;
            double halfWidth = (outline.Max.U - outline.Min.U) / 2, halfHeight = (outline.Max.V - outline.Min.V) / 2;
            var points = new List<XYZ> { center - new XYZ(halfWidth, halfHeight, 0), center + new XYZ(halfWidth, halfHeight, 0) };
            if (!View.GetCategoryHidden(new ElementId(BuiltInCategory.OST_Levels)))
            {
                Transform modelToSheet = GetProjectionToSheetTransform().Multiply(View.ModelToProjection());
                foreach (Level level in Document.Elements.OfType<Level>().Where(l => l.IsVisibleIn(View)))
                    foreach (XYZ corner in View.Corners(level.get_BoundingBox(View)))
                    {
                        XYZ p = modelToSheet.OfPoint(corner);
                        points.Add(new XYZ(p.X - DatumHead, p.Y - DatumHead, 0));
                        points.Add(new XYZ(p.X + DatumHead, p.Y + DatumHead, 0));
                    }
            }
            return new Outline(new XYZ(points.Min(p => p.X), points.Min(p => p.Y), 0), new XYZ(points.Max(p => p.X), points.Max(p => p.Y), 0));
        }

        /// <summary>The title under the box's left edge; none for a type that shows no title.</summary>
        public Outline GetLabelOutline()
        {
            if (!((Document.GetElement(GetTypeId()) as ElementType)?.ShowsTitle ?? false)) return null;
            BoundingBoxUV outline = View.Outline;
            XYZ corner = center - new XYZ((outline.Max.U - outline.Min.U) / 2, (outline.Max.V - outline.Min.V) / 2, 0) + labelOffset;
            // The label width here is an estimate from the name's length, 0.05 ft plus 0.008 ft a
            // character, so a 10-character name gives 0.13 ft. Revit measures the drawn title text
            // instead.
            double width = 0.05 + 0.008 * View.Name.Length;
            return new Outline(corner - new XYZ(0, 0.025, 0), corner + new XYZ(width, 0, 0));
        }

        internal override bool DependsOn(Element element) => base.DependsOn(element) || ViewId == element.Id;
    }
}
