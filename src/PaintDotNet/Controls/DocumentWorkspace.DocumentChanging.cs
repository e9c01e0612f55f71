namespace PaintDotNet.Controls;

internal partial class DocumentWorkspace
{
    /// <summary>
    /// Raised before the document is replaced, with the old and the new one.
    /// </summary>
    public event EventHandler<ValueChangedEventArgs<Document?>>? DocumentChanging;

    partial void OnDocumentChanging(Document? oldValue, Document? newValue)
    {
        if (this.DocumentChanging is not null)
        {
            using ValueChangedEventArgs<Document?> e = ValueChangedEventArgs<Document?>.Get(oldValue, newValue);
            this.DocumentChanging(this, e);
        }
    }
}
