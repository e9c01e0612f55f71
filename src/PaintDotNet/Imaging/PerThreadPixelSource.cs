/*
 * Presents a pixel source whose CopyPixels calls go to a separate factory-built source for each
 * thread. Format and size are read once, in the constructor.
 */
using System;
using System.Drawing;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging;

internal sealed partial class PerThreadPixelSource
    : IPixelSource
{
    private readonly Func<IPixelSource> outputFactory;
    private readonly PdnThreadLocal<IPixelSource> output;

    private readonly Guid format;
    private readonly SizeInt32 size;

    public PerThreadPixelSource(Func<IPixelSource> outputFactory)
    {
        this.outputFactory = outputFactory;
        // Without a third argument, so unlike the bitmap sources this type does not walk every
        // created value later.
        this.output = new PdnThreadLocal<IPixelSource>($"{nameof(PerThreadPixelSource)}.{nameof(this.output)}", this.outputFactory);
        // Built straight from the factory rather than through the thread-local, so this extra
        // instance serves only to read format and size and is not kept.
        IPixelSource outputExemplar = this.outputFactory();
        this.format = outputExemplar.Format;
        this.size = new SizeInt32(outputExemplar.Width, outputExemplar.Height);
    }

    public Guid Format => this.format;

    public void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
    {
        // A thread's first call creates its own source through the factory.
        this.output.Value.CopyPixels(sourceArea, cbStride, buffer);
    }
}
