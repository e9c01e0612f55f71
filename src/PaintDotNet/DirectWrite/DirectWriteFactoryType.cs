namespace PaintDotNet.DirectWrite;

/// <summary>
/// Whether a DirectWrite factory shares its font cache with other factories of the process; values equal the native DWRITE_FACTORY_TYPE.
/// </summary>
public enum DirectWriteFactoryType
{
    Shared = 0,
    Isolated = 1,
    // A shared factory, the one a caller gets when it asks for none in particular.
    Default = Shared,
}
