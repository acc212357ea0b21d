using System;
using System.Reflection;

namespace Belvara.Components.UI.Attribute
{
    /// <summary>Marks a view-model property whose value is kept in the UI configuration; MandantSpezifisch keeps it per mandate.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UIConfigSerializable : System.Attribute
    {
        public bool MandantSpezifisch { get; set; }

        public static bool TryGetSerializableAttribute(PropertyInfo property, out UIConfigSerializable attribute)
        {
            attribute = (UIConfigSerializable)GetCustomAttribute(property, typeof(UIConfigSerializable));
            return attribute != null;
        }
    }
}
