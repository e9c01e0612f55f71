using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Binds a property name to two native function addresses, a getter and a setter, as a read-only
/// value. Only the name is checked for null; either address may be zero.
/// </summary>
internal readonly struct NativeEffectPropertyBinding
{
    public string PropertyName { get; }

    public nint GetFunction { get; }

    public nint SetFunction { get; }

    public NativeEffectPropertyBinding(
        string propertyName,
        nint getFunction,
        nint setFunction)
    {
        Validate.IsNotNull(propertyName);

        this.PropertyName = propertyName;
        this.GetFunction = getFunction;
        this.SetFunction = setFunction;
    }
}
