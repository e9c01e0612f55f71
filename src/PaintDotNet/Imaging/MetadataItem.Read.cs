namespace PaintDotNet.Imaging
{
    internal sealed partial class MetadataItem
    {
        /// <summary>
        /// For values freshly read from a native block: the item takes ownership of them, as
        /// CreateTakeOwnership does, and releases IObjectRef values on Dispose.
        /// </summary>
        internal MetadataItem(in object? schema, in object? id, in object? value)
            : this(schema!, id!, value!)
        {
        }
    }
}
