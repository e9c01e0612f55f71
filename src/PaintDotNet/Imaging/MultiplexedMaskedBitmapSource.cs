/*
 * Pairs a content bitmap with an optional mask bitmap of the same size, plus a mask fill value,
 * taking its own reference to each source.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging;

internal sealed class MultiplexedMaskedBitmapSource<TContent, TMask>
    : RefTrackedObject, IMaskedBitmapSource<TContent, TMask>
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    private IBitmapSource<TContent> contentSource;
    private IBitmapSource<TMask>? maskSource;
    private TMask maskFill;

    /// <summary>
    /// Size comes from the content; a mask, when present, was checked to match it.
    /// </summary>
    public SizeInt32 Size => this.contentSource.Size;

    public bool HasContentMask => this.maskSource is not null;

    public MultiplexedMaskedBitmapSource(IBitmapSource<TContent> contentSource, IBitmapSource<TMask>? maskSource)
        : this(contentSource, maskSource, default)
    {
    }

    /// <summary>
    /// Sizes are compared before any reference is taken, so a mismatch throws ArgumentException
    /// without holding either source. The other constructor passes the default TMask as maskFill.
    /// </summary>
    public MultiplexedMaskedBitmapSource(IBitmapSource<TContent> contentSource, IBitmapSource<TMask>? maskSource, TMask maskFill)
    {
        if (maskSource is not null)
        {
            if (contentSource.Size != maskSource.Size)
            {
                throw new ArgumentException($"{nameof(contentSource)}.Size ({contentSource.Size}) != {nameof(maskSource)}.Size ({maskSource.Size})");
            }
        }

        this.contentSource = contentSource.CreateRefT<TContent>();
        this.maskSource = maskSource?.CreateRefT<TMask>();
        this.maskFill = maskFill;
    }
}
