namespace PaintDotNet.FileTypes;

/// <summary>
/// The save options of a file type whose saving has nothing to configure: nothing to store or
/// read back, and every copy is like every other.
/// </summary>
public sealed class EmptyFileTypeSaveOptions
    : FileTypeSaveOptions
{
    public EmptyFileTypeSaveOptions()
    {
    }

    private EmptyFileTypeSaveOptions(EmptyFileTypeSaveOptions copyMe)
        : base(copyMe)
    {
    }

    protected override void OnSerializeTo(IFileTypePropertyBag output)
    {
    }

    protected override void OnDeserializeFrom(IReadOnlyFileTypePropertyBag input)
    {
    }

    protected override FileTypeSaveOptions OnClone()
    {
        return new EmptyFileTypeSaveOptions(this);
    }
}
