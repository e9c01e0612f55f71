namespace PaintDotNet.Direct2D1;

/// <summary>
/// Describes one property registered for a dynamic image type: which type declared it, its name,
/// whether it holds a value (stored as raw bytes) or an object, and the type of what it holds.
/// </summary>
public interface IDynamicImagePropertyInfo
{
    Type OwnerType { get; }

    string Name { get; }

    DynamicImagePropertyType PropertyType { get; }

    Type ValueType { get; }
}
