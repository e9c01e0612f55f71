/*
 * A typed descriptor for an unmanaged-valued dynamic image property, where owner type, name and
 * default go to the base class.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class DynamicImageValueProperty<T>
        : DynamicImageProperty<T>
        where T : unmanaged
    {
        public DynamicImageValueProperty(
            Type ownerType,
            string name,
            in T defaultValue,
            in T? minValue,
            in T? maxValue)
            : base(ownerType, name, in defaultValue)
        {
            // The bounds are stored exactly as passed, and either one may be null.
            MinValue = minValue;
            MaxValue = maxValue;
        }
    }
}
