/*
 * Typed layer over the object-based writer: the public typed calls go through the base null and
 * CanAddData checks, and the sealed object overrides cast back to T for subclasses.
 */
namespace PaintDotNet.Clipboard;

internal abstract class ClipboardWriter<T>
    : ClipboardWriter
    , IClipboardWriter<T>
    where T : class
{
    protected abstract bool OnCanAddData(T? data);

    protected abstract void OnAddData(T data);

    public bool CanAddData(T? data)
    {
        return data is not null && base.CanAddData(data);
    }

    protected sealed override bool OnCanAddData(object? data)
    {
        return OnCanAddData((T?)data);
    }

    public void AddData(T data) => base.AddData(data);

    protected sealed override void OnAddData(object data)
    {
        OnAddData((T)data);
    }
}
