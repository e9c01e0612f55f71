/*
 * Type tags for properties, numbered 0 to 18. The later members are aliases that reuse those
 * numbers, so Bool equals Boolean and Bytes equals Unknown. Since two names share each aliased
 * value, ToString on such a value may return either name. Use these tags as the type argument of
 * the IProperties accessors, and match the type reported for each property.
 */
namespace PaintDotNet.Direct2D1
{
    public enum PropertyType
        : int
    {
        Unknown = 0,
        String = 1,
        Boolean = 2,
        UInt32 = 3,
        Int32 = 4,
        Float = 5,
        Vector2Float = 6,
        Vector3Float = 7,
        Vector4Float = 8,
        Blob = 9,
        IObjectRef = 10,
        Enum = 11,
        Array = 12,
        ClassID = 13,
        Matrix3x2Float = 14,
        Matrix4x3Float = 15,
        Matrix4x4Float = 16,
        Matrix5x4Float = 17,
        ColorContext = 18,
        // Older names of the same members, as the property extensions and marshalers use them.
        Bytes = Unknown,
        Bool = Boolean,
        Vector2 = Vector2Float,
        Vector3 = Vector3Float,
        Vector4 = Vector4Float,
        IUnknown = IObjectRef,
        Clsid = ClassID,
        ClassId = ClassID,
        Matrix3x2 = Matrix3x2Float,
        Matrix4x3 = Matrix4x3Float,
        Matrix4x4 = Matrix4x4Float,
        Matrix5x4 = Matrix5x4Float,
    }
}
