/*
 * Defines an unmanaged-valued image property that stores optional minimum and maximum bounds
 * beside the name and default kept by its base.
 */
namespace PaintDotNet.Direct2D1;

internal sealed class DynamicImageValueProperty<T>
    : DynamicImageProperty<T>
    where T: unmanaged
{
    public DynamicImageValueProperty(Type ownerType, string name, in T defaultValue, in T? minValue, in T? maxValue)
        : base(ownerType, name, in defaultValue)
    {
        this.MinValue = minValue;
        this.MaxValue = maxValue;
    }
}
