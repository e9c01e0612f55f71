using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Effects;

public static class EffectInputAccessorExtensions
{
    /// <summary>
    /// With setOnlyIfChanged, leaves the input alone when it already holds the same object, so
    /// the effect graph is not invalidated for nothing.
    /// </summary>
    public static void Set(this EffectInputAccessor accessor, IDeviceImage? input, bool setOnlyIfChanged, bool invalidate = true)
    {
        if (setOnlyIfChanged)
        {
            using IDeviceImage? current = accessor.Get();

            if (ReferenceEquals(current, input)
                || (current is IComObjectRef currentRef && input is IComObjectRef inputRef && currentRef.IsSameComObject(inputRef)))
            {
                return;
            }
        }

        accessor.Set(input, invalidate);
    }
}
