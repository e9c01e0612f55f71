namespace PaintDotNet.Direct2D1;

/// <summary>
/// Storage precision of an effect's intermediate or output buffer. The values equal Direct2D's
/// D2D1_BUFFER_PRECISION, so the two convert by a cast.
/// </summary>
public enum BufferPrecision
{
    Unknown = 0,
    UInt8Normalized = 1,
    UInt8NormalizedSrgb = 2,
    UInt16Normalized = 3,
    Float16 = 4,
    Float32 = 5,

    // Older names (the resource textures use them)
    Bits8UInt = UInt8Normalized,
    Bits16UIntNormalized = UInt16Normalized,
    Bits16Float = Float16,
    Bits32Float = Float32
}
