using System;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Identifies a reference-typed property by owner and name; its default is always null.
    /// </summary>
    internal sealed class DynamicImageObjectProperty<T>
        : DynamicImageProperty<T?>
        where T : class
    {
        public DynamicImageObjectProperty(Type ownerType, string name)
            : base(ownerType, name, null)
        {
        }
    }
}
