/*
 * Supplies the color context and color profile for one document, deriving them from its Exif
 * metadata and caching both until the metadata changes. A handler on the metadata's Changed event
 * frees both cached objects, so the next GetColorContext or TryGetColorProfile call rebuilds them.
 * SetColorContext writes the context into Exif and then caches it directly.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Runtime;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeDocumentColorContextProvider
    : RefTrackedObject, IFileTypeDocumentColorContextProvider
{
    private IFileTypeDocumentMetadata metadata;

    private readonly PixelFormat pixelFormat;

    // we need to store this off, otherwise if we subscribe via a lambda then
    // we can't unsubscribe
    private EventHandler? metadataChangedHandler;

    /// <summary>
    /// Both caches start empty and are filled on first request. Null means not yet computed, or for
    /// the profile, that none could be created.
    /// </summary>
    private IColorContext? colorContext = null;
    private IColorProfile? colorProfile = null;

    public FileTypeDocumentColorContextProvider(IFileTypeDocumentMetadata metadata, in PixelFormat pixelFormat)
    {
        this.metadata = metadata.CreateRef();
        this.pixelFormat = pixelFormat;

        // subscribe to value change event, and unsubscribe when we are disposed
        // weakThis is to avoid holding a ref in the event handler capture
        WeakReference<FileTypeDocumentColorContextProvider> weakThis = new(this);
        // Declared before it is assigned so the lambda can refer to itself and remove itself from
        // the sender.
        EventHandler? metadataChangedHandler = null;
        metadataChangedHandler = (sender, e) =>
        {
            // If the provider has been collected or disposed, the handler detaches itself and
            // returns, so the metadata stops calling into a dead object.
            if (weakThis.TryGetTarget() is not { IsDisposed: false } i)
            {
                ((IReadOnlyFileTypeMetadata)sender!).Changed -= metadataChangedHandler;
                return;
            }

            i.OnMetadataChanged();
        };

        this.metadataChangedHandler = metadataChangedHandler;

        this.metadata.Changed += this.metadataChangedHandler;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // unsubscribe from value change event
            metadata.Changed -= metadataChangedHandler;
        }

        metadataChangedHandler = null;

        DisposableUtil.Free(ref this.metadata, disposing);
        DisposableUtil.Free(ref this.colorContext, disposing);
        DisposableUtil.Free(ref this.colorProfile, disposing);

        base.Dispose(disposing);
    }

    private void OnMetadataChanged()
    {
        DisposableUtil.Free(ref this.colorContext);
        DisposableUtil.Free(ref this.colorProfile);
    }

    public IColorContext GetColorContext()
    {
        if (this.colorContext is null)
        {
            // Falls back to the pixel format's default context when Exif yields no preferred color
            // context.
            IColorContext? theColorContext = TryGetColorContextFromMetadata() ?? this.pixelFormat.CreateDefaultColorContext();
            this.colorContext = this.colorContext.ReplaceRef(theColorContext);
        }

        // Each call hands out a new reference that the caller must dispose, while the cached one
        // stays with this provider.
        return this.colorContext.CreateRef();
    }

    private IColorContext? TryGetColorContextFromMetadata()
    {
        IEnumerable<IColorContext> colorContexts = metadata.Exif.GetColorContextPropertyItems().GetColorContexts();
        IColorContext? preferredColorContext = colorContexts.GetPreferredColorContext();
        DisposableUtil.FreeItems(colorContexts);
        return preferredColorContext;
    }

    public IColorProfile? TryGetColorProfile()
    {
        if (this.colorProfile is null)
        {
            using IColorContext colorContext = GetColorContext();
            // If TryCreate returns null the field stays null, so the next call tries again.
            this.colorProfile = ColorProfile.TryCreate(colorContext);
        }

        return this.colorProfile is null ? null : ImagingObjectRefExtensionsInternal.CreateRef(this.colorProfile);
    }

    public void SetColorContext(IColorContext colorContext)
    {
        Validate.IsNotNull(colorContext);

        using (IFileTypeExifMetadataTransaction exifTransaction = metadata.Exif.CreateTransaction())
        {
            // Existing color context Exif keys are removed first, so only the item for the new
            // context remains.
            exifTransaction.RemoveRange(ColorContextUtil.GetColorContextExifPropertyKeys());
            ExifPropertyItem colorSpacePropertyItem = ColorContextUtil.ConvertToExifPropertyItem(colorContext);
            exifTransaction.SetItem(colorSpacePropertyItem);
        }

        // The cache is set after the transaction ends, so if writing Exif raises Changed and
        // clears the cache, the new context is still stored. The profile is freed so that it is
        // rebuilt from the new context.
        this.colorContext = this.colorContext.ReplaceRef(colorContext.CreateRef());
        DisposableUtil.Free(ref this.colorProfile);
    }
}
