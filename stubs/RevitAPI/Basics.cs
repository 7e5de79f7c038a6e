// Stand-in for Revit (RevitAPI.dll): ids, enums, units, exceptions and attributes that the add-in
// calls. Plain in-memory code written from the add-in's calls; not Autodesk's implementation.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Compares by value; built-in categories and parameters use their enum numbers.</summary>
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(long value) { Value = value; }
        public ElementId(BuiltInCategory id) : this((long)id) { }
        public ElementId(BuiltInParameter id) : this((long)id) { }

        public static ElementId InvalidElementId { get; } = new ElementId(-1L);
        public long Value { get; }

        public bool Equals(ElementId other) => other is not null && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Rooms = -2000160,
        OST_RoomTags = -2000480,
        OST_Doors = -2000023,
        OST_DoorTags = -2000460,
        OST_Windows = -2000014,
        OST_WindowTags = -2000450,
        OST_Furniture = -2000080,
        OST_FurnitureTags = -2005006,
        OST_PlumbingFixtures = -2001160,
        OST_PlumbingFixtureTags = -2005010,
        OST_LightingFixtures = -2001120,
        OST_LightingFixtureTags = -2005008,
        OST_ElectricalFixtures = -2001060,
        OST_ElectricalFixtureTags = -2005004,
        OST_MechanicalEquipment = -2001140,
        OST_MechanicalEquipmentTags = -2005009,
        OST_DuctTerminal = -2008013,
        OST_DuctTerminalTags = -2008014,
        OST_Casework = -2001000,
        OST_CaseworkTags = -2005001,
        OST_SpecialityEquipment = -2001350,
        OST_SpecialityEquipmentTags = -2005014,
        OST_GenericModel = -2000151,
        OST_GenericModelTags = -2005013,
        OST_ElectricalEquipment = -2001040,
        OST_ElectricalEquipmentTags = -2005003,
        OST_LightingDevices = -2008087,
        OST_LightingDeviceTags = -2008088,
        OST_DataDevices = -2008083,
        OST_DataDeviceTags = -2008084,
        OST_CommunicationDevices = -2008081,
        OST_CommunicationDeviceTags = -2008082,
        OST_FireAlarmDevices = -2008085,
        OST_FireAlarmDeviceTags = -2008086,
        OST_NurseCallDevices = -2008077,
        OST_NurseCallDeviceTags = -2008078,
        OST_SecurityDevices = -2008079,
        OST_SecurityDeviceTags = -2008080,
        OST_Sprinklers = -2008099,
        OST_SprinklerTags = -2008100,
        OST_Lines = -2000051,
        OST_TitleBlocks = -2000280,
        OST_Views = -2000279,
        OST_Sheets = -2003100,
        OST_Viewports = -2000510,
        OST_VolumeOfInterest = -2006000,
        OST_Elev = -2000535,
        OST_Dimensions = -2000260,
        OST_Grids = -2000220,
        OST_Levels = -2000240,
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_Ceilings = -2000038,
        OST_DetailComponents = -2002000,
        OST_SketchLines = -2000045,
        OST_Phases = -2006010,
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        ROOM_NAME = -1006920,
        ROOM_NUMBER = -1006921,
        ROOM_PHASE = -1006931,
        VIEW_PHASE = -1012101,
        DEFAULT_VIEW_TEMPLATE = -1005153,
        VIEWER_CROP_REGION_VISIBLE = -1153149,
        VIEW_DESCRIPTION = -1012500,
        ID_PARAM = -1002100,
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum ViewType { Undefined, FloorPlan, CeilingPlan, Elevation, ThreeD, Schedule, DrawingSheet, Legend, Section, Detail }

    public enum ViewFamily { Invalid, ThreeDimensional, FloorPlan, CeilingPlan, Elevation, Section, Sheet, Legend, Schedule }

    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }

    public enum GraphicsStyleType { Projection, Cut }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Error }

    public enum SpatialElementBoundaryLocation { Finish, Center, CoreBoundary, CoreCenter }

    public enum ShellLayerType { Exterior, Interior }

    public enum DimensionStyleType { Linear, Angular, Radial, ArcLength, SpotElevation }

    public enum TagOrientation { Horizontal, Vertical }

    public enum SpatialElementTagOrientation { Horizontal, Vertical }

    public enum FailureProcessingResult { Continue, ProceedWithCommit, ProceedWithRollBack }

    public enum ImageType { Image, Decal }

    /// <summary>Equal when the type identifiers are equal.</summary>
    public class ForgeTypeId
    {
        internal ForgeTypeId(string typeId, double feetPerUnit) { TypeId = typeId; FeetPerUnit = feetPerUnit; }
        public string TypeId { get; }
        internal double FeetPerUnit { get; }

        public override bool Equals(object obj) => obj is ForgeTypeId other && other.TypeId == TypeId;
        public override int GetHashCode() => TypeId.GetHashCode();
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Length { get; } = new ForgeTypeId("autodesk.spec.aec:length-2.0.0", 1);
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1", 1 / 304.8);
        public static ForgeTypeId Centimeters { get; } = new ForgeTypeId("autodesk.unit.unit:centimeters-1.0.1", 1 / 30.48);
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("autodesk.unit.unit:meters-1.0.1", 1 / 0.3048);
        public static ForgeTypeId FeetFractionalInches { get; } = new ForgeTypeId("autodesk.unit.unit:feetFractionalInches-1.0.0", 1);
    }

    public static class UnitUtils
    {
        /// <summary>Internal lengths are decimal feet.</summary>
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value * unitTypeId.FeetPerUnit;
    }

    public class FormatOptions
    {
        private readonly ForgeTypeId unit;
        internal FormatOptions(ForgeTypeId unit) { this.unit = unit; }
        public ForgeTypeId GetUnitTypeId() => unit;
    }

    public class Units
    {
        private readonly ForgeTypeId length;
        internal Units(ForgeTypeId length) { this.length = length; }
        /// <summary>
        /// The spec argument is ignored, so every spec gets the document's length unit, unlike
        /// Revit, which returns the format options set for the spec that is asked for.
        /// </summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) => new FormatOptions(length);
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message) : base(message) { }
    }

    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    public class RegenerationFailedException : Exception
    {
        public RegenerationFailedException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}
