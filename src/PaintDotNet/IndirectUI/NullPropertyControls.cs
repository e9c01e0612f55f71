/*
 * Placeholder property controls, one per property type, grouped as sealed nested classes. Each
 * class is tagged with PropertyControlInfo, which pairs its property type with
 * PropertyControlType.ItemController. Each class derives from NullPropertyControl with the value
 * type and property class as the two type arguments. None of them adds members; the constructors
 * only pass the PropertyControlInfo to the generic base, so all behaviour comes from there.
 */
using System;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
    internal static class NullPropertyControls
    {
        /// <summary>
        /// The property type named in the attribute must be the same class as the second type
        /// argument of the base. Keep them in step when adding a new control, or the attribute and
        /// the base will describe different properties.
        /// </summary>
        [PropertyControlInfo(typeof(BooleanProperty), PropertyControlType.ItemController)]
        public sealed class NullBooleanPropertyControl : NullPropertyControl<bool, BooleanProperty>
        {
            public NullBooleanPropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        [PropertyControlInfo(typeof(DoubleProperty), PropertyControlType.ItemController)]
        public sealed class NullDoublePropertyControl : NullPropertyControl<double, DoubleProperty>
        {
            public NullDoublePropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        /// <summary>
        /// Vector-valued properties use the PaintDotNet.Rendering vector structs as the value type:
        /// Vector2Double here and Vector3Double for the three-component property below.
        /// </summary>
        [PropertyControlInfo(typeof(DoubleVectorProperty), PropertyControlType.ItemController)]
        public sealed class NullDoubleVectorPropertyControl : NullPropertyControl<PaintDotNet.Rendering.Vector2Double, DoubleVectorProperty>
        {
            public NullDoubleVectorPropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        [PropertyControlInfo(typeof(DoubleVector3Property), PropertyControlType.ItemController)]
        public sealed class NullDoubleVector3PropertyControl : NullPropertyControl<PaintDotNet.Rendering.Vector3Double, DoubleVector3Property>
        {
            public NullDoubleVector3PropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        [PropertyControlInfo(typeof(Int32Property), PropertyControlType.ItemController)]
        public sealed class NullInt32PropertyControl : NullPropertyControl<int, Int32Property>
        {
            public NullInt32PropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        /// <summary>
        /// Object-valued property with object as its value type.
        /// </summary>
        [PropertyControlInfo(typeof(ObjectProperty), PropertyControlType.ItemController)]
        public sealed class NullObjectPropertyControl : NullPropertyControl<object, ObjectProperty>
        {
            public NullObjectPropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        /// <summary>
        /// A static list choice is typed as object here rather than as an enum or index, so the
        /// value type matches ObjectProperty's.
        /// </summary>
        [PropertyControlInfo(typeof(StaticListChoiceProperty), PropertyControlType.ItemController)]
        public sealed class NullStaticListChoicePropertyControl : NullPropertyControl<object, StaticListChoiceProperty>
        {
            public NullStaticListChoicePropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        [PropertyControlInfo(typeof(StringProperty), PropertyControlType.ItemController)]
        public sealed class NullStringPropertyControl : NullPropertyControl<string, StringProperty>
        {
            public NullStringPropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        /// <summary>
        /// The value type is the TabContainerState struct or class that the property carries, not a
        /// primitive.
        /// </summary>
        [PropertyControlInfo(typeof(TabContainerStateProperty), PropertyControlType.ItemController)]
        public sealed class NullTabContainerStatePropertyControl : NullPropertyControl<TabContainerState, TabContainerStateProperty>
        {
            public NullTabContainerStatePropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }

        /// <summary>
        /// URI properties carry System.Uri, which needs the using System directive at the top of
        /// the file.
        /// </summary>
        [PropertyControlInfo(typeof(UriProperty), PropertyControlType.ItemController)]
        public sealed class NullUriPropertyControl : NullPropertyControl<Uri, UriProperty>
        {
            public NullUriPropertyControl(PropertyControlInfo propInfo) : base(propInfo)
            {
            }
        }
    }
}
