namespace PaintDotNet.Imaging;

/// <summary>
/// A set of development parameters a raw codec can load; values equal the native WICRawParameterSet.
/// </summary>
public enum RawParameterSet
{
    AsShot = 1,
    UserAdjusted = 2,
    AutoAdjusted = 3,
}
