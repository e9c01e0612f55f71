/*
 * Abstract base for writing an XMP packet into an encoded image. The constructor checks that both
 * the encoder and its first frame encoder are non-null before taking its own references to them
 * and to the imaging factory, and Dispose releases all three. Subclasses persist the packet in
 * CommitXmpPacket by using the protected Target, Frame0 and Factory.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

internal abstract class XmpMetadataEncoder
    : Disposable,
    IXmpMetadataEncoder
{
    private IImagingComponentFactory factory;

    private IBitmapEncoder target;
    protected IBitmapEncoder Target
    { 
        get { return this.target; }
    }

    private IBitmapFrameEncode frame0;
    protected IBitmapFrameEncode Frame0
    { 
        get { return this.frame0; }
    }

    /// <summary>
    /// Subclasses must implement the logic for committing (persisting) the XMP packet.
    /// </summary>
    public abstract void CommitXmpPacket(XmpPacket xmpPacket);

    public XmpMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        Validate.Begin()
            .IsNotNull(target, nameof(target))
            .IsNotNull(frame0, nameof(frame0))
            .Check();

        this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();

        // CreateRef gives this object separate references, so the caller keeps its own and must
        // still release them.
        this.target = target.CreateRef();
        this.frame0 = frame0.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.factory, disposing);
        DisposableUtil.Free(ref this.target, disposing);
        DisposableUtil.Free(ref this.frame0, disposing);
        base.Dispose(disposing);
    }

    protected IImagingComponentFactory Factory
    {
        get { return this.factory; } 
    }
}
