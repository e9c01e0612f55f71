/*
 * The constructor passes the owner type, name and default to the base property and stores the
 * optional minimum and maximum, either of which may be null.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class DynamicImageValueProperty<T>
        : DynamicImageProperty<T>
        where T : unmanaged
    {
        public DynamicImageValueProperty(Type ownerType, string name, in T defaultValue, in T? minValue, in T? maxValue)
            : base(ownerType, name, in defaultValue)
        {
            this.MinValue = minValue;
            this.MaxValue = maxValue;
        }
    }
}
