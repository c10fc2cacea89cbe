// Stand-in for Odin Inspector (Sirenix.OdinInspector / Sirenix.Serialization), an editor extension: the
// inspector-only attributes the project puts on its members. They only carry their arguments.
using System;

namespace Sirenix.OdinInspector
{
    public class ShowInInspectorAttribute : Attribute { }
    public class ReadOnlyAttribute : Attribute { }
    public class HideLabelAttribute : Attribute { }
    public class HideMonoScriptAttribute : Attribute { }
    public class HideReferenceObjectPickerAttribute : Attribute { }
    public class ButtonAttribute : Attribute { }

    public class LabelTextAttribute : Attribute
    {
        public string Text;
        public LabelTextAttribute(string text) { Text = text; }
    }

    public class TitleAttribute : Attribute
    {
        public string Title;
        public TitleAttribute(string title) { Title = title; }
    }

    public class PropertyOrderAttribute : Attribute
    {
        public float Order;
        public PropertyOrderAttribute(float order) { Order = order; }
    }

    public class BoxGroupAttribute : Attribute
    {
        public string GroupID;
        public BoxGroupAttribute(string group) { GroupID = group; }
    }

    public class HorizontalGroupAttribute : Attribute
    {
        public string GroupID, Title;
        public float Width;
        /// <summary>
        /// The real Odin attribute also takes left and right margins and an order; this stub keeps
        /// only group and width.
        /// </summary>
        public HorizontalGroupAttribute(string group, float width = 0f) { GroupID = group; Width = width; }
    }
}

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : Attribute { }
}
