/*
 * Immutable record pairing a key and display name with the Revit built-in category of the elements
 * to tag and the category of their tags; values are set only through the constructor.
 */
using System.Collections.Concurrent;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    /// <summary>Additional architectural categories which can receive automatic tags.</summary>
    public sealed class RoomDocsTagCategory
    {
        public string Key { get; private set; }
        public string Name { get; private set; }
        public BuiltInCategory Elements { get; private set; }
        public BuiltInCategory Tags { get; private set; }

        public RoomDocsTagCategory(string key, string name, BuiltInCategory elements, BuiltInCategory tags)
        {
            Key = key;
            Name = name;
            Elements = elements;
            Tags = tags;
        }
    }
}
