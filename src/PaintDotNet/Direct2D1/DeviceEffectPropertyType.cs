namespace PaintDotNet.Direct2D1;

/// <summary>
/// The type of an effect property's value; the values are Direct2D's property types
/// (D2D1_PROPERTY_TYPE), so a native value converts by a cast.
/// </summary>
public enum DeviceEffectPropertyType
{
    Unknown = 0,
    String = 1,
    Boolean = 2,
    UInt32 = 3,
    Int32 = 4,
    Float = 5,
    Vector2 = 6,
    Vector3 = 7,
    Vector4 = 8,
    Blob = 9,

    /// <summary>An object reference (a COM object on the native side).</summary>
    IObjectRef = 10,
    ReferenceObject = IObjectRef,

    Enum = 11,
    Array = 12,
    ClassID = 13,
    Matrix3X2 = 14,
    Matrix4X3 = 15,
    Matrix4X4 = 16,
    Matrix5X4 = 17,
    ColorContext = 18,
}
