/*
 * Holds a serializable preset: a format version that defaults to 3 and a list of entries, each
 * holding a name, a kind and a string value.
 */
using System.Xml.Serialization;

namespace Interior_View_Generator
{
    public sealed class RoomDocsPreset
    {
        public int FormatVersion { get; set; } = 3;

        public System.Collections.Generic.List<RoomDocsPresetValue> Values { get; set; }
            = new System.Collections.Generic.List<RoomDocsPresetValue>();
    }

    public sealed class RoomDocsPresetValue
    {
        public string Name { get; set; }
        public string Kind { get; set; }
        public string Value { get; set; }
    }
}
