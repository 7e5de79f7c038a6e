/*
 * Creates Revit tags for rooms and the elements inside them, in the floor plans, ceiling plans and
 * elevations generated for each room. Categories pairs each taggable element category with its tag
 * category. Types feeds a type picker, and Validate checks the user's rules before Generate
 * changes anything. Generate walks each distinct view, records existing annotations as occupied
 * rectangles in view coordinates, creates tags per rule and hands each one to Place. Place chooses
 * a clear head position and adds it to that same occupied list, so later tags in the view avoid
 * earlier ones.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System.Collections.Generic;
using System.Linq;

namespace Interior_View_Generator;

public static class RoomDocsTagging
{
  /// <summary>
  /// Each entry holds a rule key, a display name, the element category and its tag category. Rules
  /// refer to an entry by matching Key exactly, and the "Rooms" key is special-cased throughout the
  /// file.
  /// </summary>
  public static readonly RoomDocsTagCategory[] Categories = new RoomDocsTagCategory[] {
    new("Rooms", "Rooms", BuiltInCategory.OST_Rooms, BuiltInCategory.OST_RoomTags),
    new("Doors", "Doors", BuiltInCategory.OST_Doors, BuiltInCategory.OST_DoorTags),
    new("Windows", "Windows", BuiltInCategory.OST_Windows, BuiltInCategory.OST_WindowTags),
    new("Furniture", "Furniture", BuiltInCategory.OST_Furniture, BuiltInCategory.OST_FurnitureTags),
    new("Plumbing", "Plumbing fixtures", BuiltInCategory.OST_PlumbingFixtures, BuiltInCategory.OST_PlumbingFixtureTags),
    new("Lighting", "Lighting fixtures", BuiltInCategory.OST_LightingFixtures, BuiltInCategory.OST_LightingFixtureTags),
    new("Electrical", "Electrical fixtures", BuiltInCategory.OST_ElectricalFixtures, BuiltInCategory.OST_ElectricalFixtureTags),
    new("Mechanical", "Mechanical equipment", BuiltInCategory.OST_MechanicalEquipment, BuiltInCategory.OST_MechanicalEquipmentTags),
    new("AirTerminals", "Air terminals", BuiltInCategory.OST_DuctTerminal, BuiltInCategory.OST_DuctTerminalTags),
    new("Casework", "Casework", BuiltInCategory.OST_Casework, BuiltInCategory.OST_CaseworkTags),
    new("Specialty", "Specialty equipment", BuiltInCategory.OST_SpecialityEquipment, BuiltInCategory.OST_SpecialityEquipmentTags),
    new("Generic", "Generic models", BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_GenericModelTags),
    new("ElectricalEquipment", "Electrical equipment", BuiltInCategory.OST_ElectricalEquipment, BuiltInCategory.OST_ElectricalEquipmentTags),
    new("LightingDevices", "Lighting devices", BuiltInCategory.OST_LightingDevices, BuiltInCategory.OST_LightingDeviceTags),
    new("DataDevices", "Data devices", BuiltInCategory.OST_DataDevices, BuiltInCategory.OST_DataDeviceTags),
    new("Communication", "Communication devices", BuiltInCategory.OST_CommunicationDevices, BuiltInCategory.OST_CommunicationDeviceTags),
    new("FireAlarm", "Fire alarm devices", BuiltInCategory.OST_FireAlarmDevices, BuiltInCategory.OST_FireAlarmDeviceTags),
    new("NurseCall", "Nurse call devices", BuiltInCategory.OST_NurseCallDevices, BuiltInCategory.OST_NurseCallDeviceTags),
    new("Security", "Security devices", BuiltInCategory.OST_SecurityDevices, BuiltInCategory.OST_SecurityDeviceTags),
    new("Sprinklers", "Sprinklers", BuiltInCategory.OST_Sprinklers, BuiltInCategory.OST_SprinklerTags),
  };

  /// <summary>
  /// Index equals RoomDocsTagRule.Position and equals the direction code d used in Place: 0 auto, 1
  /// centre, 2 above, 3 below, 4 left, 5 right.
  /// </summary>
  public static readonly string[] PositionNames = { "Auto", "Centre", "Above", "Below", "Left", "Right" };

  /// <summary>
  /// This extra tag category is accepted for every category except Rooms, in addition to that
  /// category's own tag category.
  /// </summary>
  private const BuiltInCategory OtherTags = (BuiltInCategory)(-2005022);

  /// <summary>
  /// A null type or a type without a category is never compatible.
  /// </summary>
  private static bool Compatible(RoomDocsTagCategory category, Element type)
  {
    return type != null
      && type.Category != null
      && (type.Category.Id.Value == (long)category.Tags
        || (category.Key != "Rooms" && type.Category.Id.Value == (long)OtherTags));
  }

  /// <summary>
  /// The category's own tag types come first, sorted by family and then type name. For non-room
  /// categories the OtherTags types follow as a separate sorted block, not interleaved with the
  /// first.
  /// </summary>
  public static List<FamilySymbol> Types(Document doc, RoomDocsTagCategory category)
  {
    List<FamilySymbol> general = new FilteredElementCollector(doc)
      .OfCategory(category.Tags)
      .OfClass(typeof(FamilySymbol))
      .Cast<FamilySymbol>()
      .OrderBy(x => x.Family.Name)
      .ThenBy(x => x.Name)
      .ToList();
    if (category.Key == "Rooms")
      return general;

    return general.Concat(new FilteredElementCollector(doc)
      .OfCategory(OtherTags)
      .OfClass(typeof(FamilySymbol))
      .Cast<FamilySymbol>()
      .OrderBy(x => x.Family.Name)
      .ThenBy(x => x.Name))
      .ToList();
  }

  /// <summary>
  /// Does nothing when options are null or disabled, and otherwise throws on the first bad rule in
  /// list order. An unknown category key produces the same message as an incompatible type, and
  /// room rules may not target elevations.
  /// </summary>
  public static void Validate(Document doc, RoomDocsTagOptions options)
  {
    if (options == null || !options.Enabled)
      return;
    if (options.Rules == null || options.Rules.Count == 0)
      throw new System.InvalidOperationException("Tags: enable at least one category, or turn off automatic tagging.");
    foreach (RoomDocsTagRule rule in options.Rules)
    {
      RoomDocsTagCategory category = Categories.FirstOrDefault(c => c.Key == rule.CategoryKey);
      FamilySymbol type = rule.TypeId == null ? null : doc.GetElement(rule.TypeId) as FamilySymbol;
      if (category == null || !Compatible(category, type))
        throw new System.InvalidOperationException("Tags: select a loaded compatible tag type for " + rule.CategoryKey + ".");
      if (!rule.FloorPlan && !rule.CeilingPlan && !rule.Elevations)
        throw new System.InvalidOperationException("Tags: choose target views for " + category.Name + ".");
      if (category.Key == "Rooms" && rule.Elevations)
        throw new System.InvalidOperationException("Room tags are supported in floor plans and RCP only.");
      if (rule.Position < 0 || rule.Position >= PositionNames.Length)
        throw new System.InvalidOperationException("Tags: choose a valid position for " + category.Name + ".");
    }
  }

  /// <summary>
  /// Validate runs first, so a bad rule throws before any tag is created. Views are deduplicated by
  /// Revit view id, keeping the first IVG_VIEW, whose RoomElementId then decides the room for that
  /// view. Views that are not floor plans, ceiling plans or elevations are skipped without a count.
  /// </summary>
  public static RoomDocsTagResult Generate(Document doc, IEnumerable<IVG_VIEW> views, RoomDocsTagOptions options)
  {
    RoomDocsTagResult result = new();
    Validate(doc, options);
    if (options == null || !options.Enabled)
      return result;

    foreach (IVG_VIEW iv in views.GroupBy(x => x.Revit_View.Id).Select(x => x.First()))
    {
      View view = iv.Revit_View;
      if (view.ViewType != ViewType.FloorPlan
        && view.ViewType != ViewType.CeilingPlan
        && view.ViewType != ViewType.Elevation)
        continue;

      Room room = doc.GetElement(iv.RoomElementId) as Room;
      if (room == null)
        throw new System.InvalidOperationException("Tags: room is missing for " + view.Name);
      // A view without a phase parameter falls back to the room's phase. Otherwise the two must
      // match, because Belongs reads room membership in this phase.
      ElementId roomPhase = room.get_Parameter(BuiltInParameter.ROOM_PHASE)?.AsElementId();
      Phase phase = doc.GetElement(view.get_Parameter(BuiltInParameter.VIEW_PHASE)?.AsElementId() ?? roomPhase) as Phase;
      if (phase == null || phase.Id != roomPhase)
        throw new System.InvalidOperationException("Tags: the room and view must use the same phase: " + room.Number + " / " + view.Name);

      // Passing the view id limits the collector to elements visible in the view; these become the
      // tag candidates.
      IList<Element> instances = new FilteredElementCollector(doc, view.Id)
        .WhereElementIsNotElementType()
        .ToElements();
      List<IndependentTag> preexisting = new FilteredElementCollector(doc)
        .OwnedByView(view.Id)
        .OfClass(typeof(IndependentTag))
        .Cast<IndependentTag>()
        .ToList();
      List<RoomTag> preexistingRoomTags = new FilteredElementCollector(doc)
        .OwnedByView(view.Id)
        .OfClass(typeof(SpatialElementTag))
        .ToElements()
        .OfType<RoomTag>()
        .ToList();
      // Ids already tagged in this view; created tags are added as well, so a second rule for the
      // same category does not tag an element twice.
      HashSet<ElementId> tagged = new(preexisting.SelectMany(x => x.GetTaggedLocalElementIds()));
      IEnumerable<Element> annotations = preexisting.Cast<Element>()
        .Concat(preexistingRoomTags)
        .Concat(new FilteredElementCollector(doc).OwnedByView(view.Id)
          .OfClass(typeof(Dimension)).ToElements())
        .Concat(new FilteredElementCollector(doc).OwnedByView(view.Id)
          .OfClass(typeof(TextNote)).ToElements());
      IList<Element> markers = view is ViewPlan
        ? new FilteredElementCollector(doc, view.Id)
          .OfClass(typeof(ElevationMarker)).ToElements()
        : new List<Element>();
      // Rectangles, in view coordinates, of visible annotations, plus elevation markers on plans
      // only; elements with no bounds are dropped. The list is shared by every rule in this view
      // and grows as Place adds tags.
      List<Rect> occupied = annotations.Concat(markers).Where(x => !x.IsHidden(view)).Select(x => Bounds(x, view)).Where(x => x != null).ToList();

      foreach (RoomDocsTagRule rule in options.Rules.Where(x => x.Applies(view)))
      {
        // Validate has already confirmed the key, and keys in Categories are distinct, so Single
        // finds exactly one entry.
        RoomDocsTagCategory category = Categories.Single(c => c.Key == rule.CategoryKey);
        // Throws instead of creating tags the user would never see.
        if (view.GetCategoryHidden(new ElementId(category.Tags)))
          throw new System.InvalidOperationException("Tags: " + category.Name + " tags are hidden by view/template settings in "
            + view.Name + ". Enable their visibility or disable that rule.");
        FamilySymbol symbol = (FamilySymbol)doc.GetElement(rule.TypeId);
        // A family symbol must be active before instances of it are placed; the regenerate lets
        // the activation take effect.
        if (!symbol.IsActive)
        {
          symbol.Activate();
          doc.Regenerate();
        }
        // A room rule has a single candidate, the room itself. Other rules take visible family
        // instances of the element category that Belongs to this room.
        List<Element> candidates = category.Key == "Rooms"
          ? new List<Element> { room }
          : instances.OfType<FamilyInstance>()
            .Where(x => x.Category != null
              && x.Category.Id.Value == (long)category.Elements
              && Belongs(x, room, phase, category.Key))
            .Cast<Element>()
            .ToList();
        foreach (Element element in candidates)
        {
          bool existing = category.Key == "Rooms"
            ? preexistingRoomTags.Any(t => t.TaggedLocalRoomId == room.Id)
            : tagged.Contains(element.Id);
          if (existing)
          {
            result.AlreadyTagged++;
            continue;
          }
          // In elevations, doors and windows facing more than 60° away from the view direction are
          // skipped. For example, a door facing across the view gives a dot product of 0 and is
          // skipped, and one facing the viewer gives 1 and is tagged.
          if (view.ViewType == ViewType.Elevation
            && (category.Key == "Doors" || category.Key == "Windows")
            && element is FamilyInstance opening
            && System.Math.Abs(opening.FacingOrientation.DotProduct(view.ViewDirection)) < 0.5)
          {
            result.SkippedEdgeOn++;
            continue;
          }
          try
          {
            XYZ anchor = Anchor(element, view, room);
            // Room tags are placed at the anchor's X and Y; other tags attach to a reference to
            // the element with the rule's leader and orientation.
            Element tag = category.Key == "Rooms"
              ? doc.Create.NewRoomTag(new LinkElementId(room.Id), new UV(anchor.X, anchor.Y), view.Id)
              : IndependentTag.Create(doc, rule.TypeId, view.Id, new Reference(element), rule.Leader,
                rule.Vertical ? TagOrientation.Vertical : TagOrientation.Horizontal, anchor);
            if (category.Key == "Rooms")
            {
              RoomTag roomTag = tag as RoomTag;
              // The creation call passes none of the rule's type, leader or orientation, so they
              // are set afterwards.
              roomTag.RoomTagType = (RoomTagType)doc.GetElement(rule.TypeId);
              roomTag.HasLeader = rule.Leader;
              roomTag.TagOrientation = rule.Vertical ? SpatialElementTagOrientation.Vertical : SpatialElementTagOrientation.Horizontal;
            }
            // Regenerating first gives the new tag a real bounding box for TagHalfSize to measure
            // inside Place.
            doc.Regenerate();
            // Rooms pass no element bounds, so a room tag is never blocked by its own room's
            // footprint.
            Place(doc, tag, view, anchor, element is Room ? null : Bounds(element, view), rule.Position,
              occupied, rule.Leader, result, room.Number, category.Name);
            tagged.Add(element.Id);
            if (tag is RoomTag createdRoomTag)
              preexistingRoomTags.Add(createdRoomTag);
            result.Created++;
          }
          catch (System.Exception ex)
          {
            // Any failure stops the whole run and carries the category, room, view and element for
            // context.
            throw new System.InvalidOperationException(
              "Tags: " + category.Name + ", room " + room.Number + ", view " + view.Name
              + ", element " + element.Id + ": " + ex.Message, ex);
          }
        }
      }
    }
    return result;
  }

  /// <summary>
  /// Revit's own room assignment in the phase (from/to rooms for doors and windows) decides the
  /// answer whenever it reports a room. The geometric test below runs only when no room is
  /// reported.
  /// </summary>
  private static bool Belongs(FamilyInstance element, Room room, Phase phase, string categoryKey)
  {
    if (categoryKey == "Doors" || categoryKey == "Windows")
    {
      Room from = element.get_FromRoom(phase), to = element.get_ToRoom(phase);
      if (from != null || to != null)
        return from?.Id == room.Id || to?.Id == room.Id;
    }
    else
    {
      Room owner = element.get_Room(phase);
      if (owner != null)
        return owner.Id == room.Id;
    }
    BoundingBoxXYZ box = element.get_BoundingBox(null);
    if (box == null)
      return false;
    // The centre of the model bounding box, tested 1 ft above the room's location point, which
    // avoids testing exactly at floor level.
    XYZ centre = box.Transform.OfPoint((box.Min + box.Max) * .5);
    double z = ((LocationPoint)room.Location).Point.Z + 1.0;
    if (room.IsPointInRoom(new XYZ(centre.X, centre.Y, z)))
      return true;
    if (categoryKey == "Doors" || categoryKey == "Windows")
    {
      // A door or window centre usually lies inside the wall, so points 0.75 ft to each side along
      // X and along Y are also probed.
      double[] off = { .75, -.75 };
      foreach (double dx in off)
        if (room.IsPointInRoom(new XYZ(centre.X, centre.Y, z) + new XYZ(dx, 0, 0)))
          return true;
      foreach (double dy in off)
        if (room.IsPointInRoom(new XYZ(centre.X, centre.Y, z) + new XYZ(0, dy, 0)))
          return true;
    }
    return false;
  }

  /// <summary>
  /// A room uses its location point. Another element uses its view bounding box centre, then its
  /// model bounding box centre, then its location point.
  /// </summary>
  private static XYZ Anchor(Element element, View view, Room room)
  {
    BoundingBoxXYZ box = element.get_BoundingBox(view) ?? element.get_BoundingBox(null);
    XYZ point = element is Room ? ((LocationPoint)room.Location).Point
      : box != null ? box.Transform.OfPoint((box.Min + box.Max) * .5)
      : ((element.Location as LocationPoint)?.Point);
    if (point == null)
      throw new System.InvalidOperationException("No tag position could be found.");
    // In elevations the point is projected onto the plane through the view origin: p − n·((p −
    // o)·n). A point 10 ft in front of that plane moves 10 ft back along the view direction.
    return view is ViewPlan ? point
      : point - view.ViewDirection * (point - view.Origin).DotProduct(view.ViewDirection);
  }

  /// <summary>
  /// Returns a rectangle whose u axis runs along RightDirection and v along UpDirection, relative
  /// to the view origin. It returns null when nothing can be measured.
  /// </summary>
  private static Rect Bounds(Element element, View view)
  {
    if (element is Dimension d && d.Curve is Line line && d.Value.HasValue && d.Origin != null)
    {
      // Only linear dimensions with a value get this treatment. The padding is 3 mm on paper; at
      // scale 100 it is 3/304.8·100 ≈ 0.98 ft.
      double half = d.Value.Value / 2.0, pad = 3.0 / 304.8 * view.Scale;
      XYZ o = d.Origin - view.Origin, a = o - line.Direction * half, b = o + line.Direction * half;
      double x1 = System.Math.Min(a.DotProduct(view.RightDirection), b.DotProduct(view.RightDirection));
      double x2 = System.Math.Max(a.DotProduct(view.RightDirection), b.DotProduct(view.RightDirection));
      double y1 = System.Math.Min(a.DotProduct(view.UpDirection), b.DotProduct(view.UpDirection));
      double y2 = System.Math.Max(a.DotProduct(view.UpDirection), b.DotProduct(view.UpDirection));
      return new Rect { X1 = x1 - pad, X2 = x2 + pad, Y1 = y1 - pad, Y2 = y2 + pad };
    }
    // Existing tag heads are tiny, so approximate their real text envelope from head/orientation.
    if (element is IndependentTag || element is RoomTag)
    {
      XYZ h = element is RoomTag roomTag ? roomTag.TagHeadPosition : ((IndependentTag)element).TagHeadPosition;
      if (h == null)
        return null;
      TagHalfSize(element, view, out double hw, out double hh);
      double u = (h - view.Origin).DotProduct(view.RightDirection);
      double v = (h - view.Origin).DotProduct(view.UpDirection);
      return new Rect { X1 = u - hw, X2 = u + hw, Y1 = v - hh, Y2 = v + hh };
    }
    BoundingBoxXYZ box = element.get_BoundingBox(view);
    if (box == null)
      return null;
    // All eight corners of the transformed box are projected, because a box in an elevation is not
    // aligned with the view axes.
    List<XYZ> points = new();
    for (int i = 0; i < 2; i++)
      for (int j = 0; j < 2; j++)
        for (int k = 0; k < 2; k++)
          points.Add(box.Transform.OfPoint(new XYZ(i == 0 ? box.Min.X : box.Max.X, j == 0 ? box.Min.Y : box.Max.Y, k == 0 ? box.Min.Z : box.Max.Z)) - view.Origin);
    return new Rect
    {
      X1 = points.Min(p => p.DotProduct(view.RightDirection)),
      X2 = points.Max(p => p.DotProduct(view.RightDirection)),
      Y1 = points.Min(p => p.DotProduct(view.UpDirection)),
      Y2 = points.Max(p => p.DotProduct(view.UpDirection)),
    };
  }

  /// <summary>
  /// Half sizes are in model feet from millimetre sizes on paper. At scale 50 the factor is ≈
  /// 0.164, so the fallback without a bounding box is about 1.31 × 0.33 ft.
  /// </summary>
  private static void TagHalfSize(Element tag, View view, out double halfW, out double halfH)
  {
    double scaleFactor = view.Scale / 304.8;
    halfW = 8.0 * scaleFactor;
    halfH = 2.0 * scaleFactor;
    BoundingBoxXYZ box = tag.get_BoundingBox(view);
    if (box == null)
      return;
    List<XYZ> corners = new() { box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Max) };
    double dU = System.Math.Abs((corners[1] - corners[0]).DotProduct(view.RightDirection)) / 2.0;
    double dV = System.Math.Abs((corners[1] - corners[0]).DotProduct(view.UpDirection)) / 2.0;
    // A vertical (rotated) tag's text runs up the view, not across it
    if (tag is IndependentTag rotTag && rotTag.TagOrientation == TagOrientation.Vertical)
      (dU, dV) = (dV, dU);
    // The measured size is clamped to 2–45 mm wide and 1.2–8 mm high along the text, then swapped
    // back to view axes for vertical tags.
    halfW = System.Math.Max(2.0 * scaleFactor, System.Math.Min(45.0 * scaleFactor, dU));
    halfH = System.Math.Max(1.2 * scaleFactor, System.Math.Min(8.0 * scaleFactor, dV));
    if (tag is IndependentTag vTag && vTag.TagOrientation == TagOrientation.Vertical)
      (halfW, halfH) = (halfH, halfW);
  }

  /// <summary>
  /// With no active crop every point counts as inside. A point outside the rectangular crop box, in
  /// crop-local coordinates, is rejected early.
  /// </summary>
  private static bool InCrop(View view, XYZ point)
  {
    if (!view.CropBoxActive)
      return true;
    XYZ local = view.CropBox.Transform.Inverse.OfPoint(point);
    BoundingBoxXYZ box = view.CropBox;
    if (local.X < box.Min.X || local.X > box.Max.X || local.Y < box.Min.Y || local.Y > box.Max.Y)
      return false;
    foreach (CurveLoop loop in view.GetCropRegionShapeManager().GetCropShape())
    {
      // Each crop loop is tessellated and projected onto right/up; the point uses the same
      // projection without subtracting the origin, so both agree.
      List<UV> ring = loop.SelectMany(c => c.Tessellate()).Select(p => new UV(p.DotProduct(view.RightDirection), p.DotProduct(view.UpDirection))).ToList();
      double u = point.DotProduct(view.RightDirection), v = point.DotProduct(view.UpDirection);
      bool inside = false;
      // Even–odd ray casting: each polygon edge crossed by a horizontal ray from the point toggles
      // inside.
      for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
        if ((ring[i].V > v) != (ring[j].V > v) && u < (ring[j].U - ring[i].U) * (v - ring[i].V) / (ring[j].V - ring[i].V) + ring[i].U)
          inside = !inside;
      if (inside)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Anything that is not a RoomTag is cast to IndependentTag, so other element types throw here.
  /// </summary>
  private static void Head(Element tag, XYZ point)
  {
    if (tag is RoomTag roomTag)
      roomTag.TagHeadPosition = point;
    else
      ((IndependentTag)tag).TagHeadPosition = point;
  }

  private static void Place(Document doc, Element tag, View view, XYZ anchor, Rect elementBounds, int position,
    List<Rect> occupied, bool leader, RoomDocsTagResult result, string roomNumber, string categoryName)
  {
    const double mm = 1 / 304.8;
    // Candidate spacing is 4 mm on paper and the clearance gap is 0.7 mm, both scaled to model
    // feet.
    double step = 4.0 * mm * view.Scale, gap = 0.7 * mm * view.Scale, halfW, halfH;
    TagHalfSize(tag, view, out halfW, out halfH);
    double ax = (anchor - view.Origin).DotProduct(view.RightDirection), ay = (anchor - view.Origin).DotProduct(view.UpDirection);
    // Converts view coordinates (u, v) back to a model point by offsetting the anchor, so
    // elevations keep the anchor's depth.
    System.Func<double, double, XYZ> at = (u, v) => anchor + view.RightDirection * (u - ax) + view.UpDirection * (v - ay);
    List<XYZ> heads = new();
    Rect fp = elementBounds ?? new Rect { X1 = ax, X2 = ax, Y1 = ay, Y2 = ay };
    // Element edges used for offsets are clamped to within 12.5 mm on paper of the anchor (about
    // 2.05 ft at scale 50), so a large element cannot push its tag far away.
    double minBox = 25.0 * mm * view.Scale;
    double top = System.Math.Min(fp.Y2, ay + minBox / 2.0);
    double bottom = System.Math.Max(fp.Y1, ay - minBox / 2.0);
    double leftEnd = System.Math.Max(fp.X1, ax - minBox / 2.0);
    double rightEnd = System.Math.Min(fp.X2, ax + minBox / 2.0);
    // Each direction adds three heads stepping outward by step. Centre tries the anchor, then
    // +step, then −step vertically.
    System.Action<int> addHeadsFor = d =>
    {
      for (int i = 0; i < 3; i++)
      {
        double clearance = gap + i * step;
        if (d == 1)
          heads.Add(at(ax, ay + (i == 0 ? 0 : (i % 2 == 1 ? 1 : -1) * step)));
        if (d == 2) heads.Add(at(ax, top + halfH + clearance));
        if (d == 3) heads.Add(at(ax, bottom - halfH - clearance));
        if (d == 4) heads.Add(at(leftEnd - halfW - clearance, ay));
        if (d == 5) heads.Add(at(rightEnd + halfW + clearance, ay));
      }
    };
    // Auto tries centre first for room tags, and above, right, below, left, centre for others. An
    // explicit position goes first, followed by the rest in default order; for example, Left gives
    // 4, 2, 5, 3, 1.
    int[] order = position == 0
      ? (tag is RoomTag ? new[] { 1, 2, 3, 5, 4 } : new[] { 2, 5, 3, 4, 1 })
      : new[] { position }.Concat(new[] { 2, 5, 3, 4, 1 }.Where(x => x != position)).ToArray();
    foreach (int d in order)
      addHeadsFor(d);
    // Twelve (right, up) pairs in units of step: the eight neighbours one step away, then four
    // points two steps out, as a last resort.
    double[] encircling = { 0, 1, 1, 0, -1, 0, 0, -1, 1, 1, -1, 1, 1, -1, -1, -1, 0, 2, 2, 0, -2, 0, 0, -2 };
    for (int i = 0; i < encircling.Length; i += 2)
      heads.Add(anchor + view.RightDirection * (encircling[i] * step) + view.UpDirection * (encircling[i + 1] * step));
    // A centred tag may cover its element; other positions must stay off it
    List<Rect> blockers = elementBounds == null || position == 1 ? occupied : occupied.Concat(new[] { elementBounds }).ToList();
    XYZ chosen = null, best = null;
    double bestOverlap = double.MaxValue;
    System.Func<XYZ, Rect> boundsAt = h =>
    {
      double hx = (h - view.Origin).DotProduct(view.RightDirection), hy = (h - view.Origin).DotProduct(view.UpDirection);
      return new Rect { X1 = hx - halfW, X2 = hx + halfW, Y1 = hy - halfH, Y2 = hy + halfH };
    };
    // Total intersection area with the blockers, used only to rank fallback heads.
    System.Func<Rect, double> overlap = r => blockers.Sum(x =>
      System.Math.Max(0, System.Math.Min(r.X2, x.X2) - System.Math.Max(r.X1, x.X1))
      * System.Math.Max(0, System.Math.Min(r.Y2, x.Y2) - System.Math.Max(r.Y1, x.Y1)));
    foreach (XYZ head in heads)
    {
      if (!InCrop(view, head))
        continue;
      // Without a leader a room tag's head must sit within its room
      if (tag is RoomTag rt && !leader && !rt.Room.IsPointInRoom(new XYZ(head.X, head.Y,
        ((LocationPoint)rt.Room.Location).Point.Z + 1.0)))
        continue;
      Rect r = boundsAt(head);
      // Only heads whose whole rectangle lies in the crop are eligible. The least-overlapping one
      // is kept as the fallback, and the first head clear of every blocker by gap is taken
      // immediately.
      bool cornersInCrop = new[] { new UV(r.X1, r.Y1), new UV(r.X1, r.Y2),
        new UV(r.X2, r.Y1), new UV(r.X2, r.Y2) }.All(p => InCrop(view, view.Origin + view.RightDirection * p.U + view.UpDirection * p.V));
      if (cornersInCrop)
      {
        double ov = overlap(r);
        if (ov < bestOverlap)
        {
          bestOverlap = ov;
          best = head;
        }
      }
      if (cornersInCrop && !blockers.Any(x => r.Overlaps(x, gap)))
      {
        chosen = head;
        break;
      }
    }
    // With no clear head, the least-overlapping head is used, or the anchor if none fit the crop,
    // and a review note is recorded.
    if (chosen == null)
    {
      chosen = best ?? anchor;
      result.Review.Add(roomNumber + " / " + view.Name + " / " + categoryName + ": crowded or clipped tag placement; adjust manually.");
    }
    Head(tag, chosen);
    doc.Regenerate();
    if (!InCrop(view, anchor))
      result.Review.Add(roomNumber + " / " + view.Name + " / " + categoryName + ": tag anchor outside crop; review visibility.");
    // The chosen rectangle is added so later tags in this view treat it as occupied.
    occupied.Add(boundsAt(chosen));
  }

  private sealed class Rect
  {
    public double X1, Y1, X2, Y2;

    /// <summary>
    /// Both rectangles are effectively grown by gap. With X2 = 1, other.X1 = 1.5 and gap 0.7, 1
    /// &gt; 0.8 holds, so they overlap on X.
    /// </summary>
    public bool Overlaps(Rect other, double gap)
    {
      return X1 < other.X2 + gap && X2 > other.X1 - gap && Y1 < other.Y2 + gap && Y2 > other.Y1 - gap;
    }
  }
}
