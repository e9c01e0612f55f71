/*
 * Service provider for file types with shortcut properties for the imaging, Direct2D and
 * DirectWrite factories; each property looks its service up again on every read and passes the
 * result through NotNull.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.FileTypes;

public interface IFileTypeServiceProvider1
    : IServiceProvider
{
    public IImagingFactory ImagingFactory => this.GetService<IImagingFactory>().NotNull();

    public IDirect2DFactory Direct2DFactory => this.GetService<IDirect2DFactory>().NotNull();

    public IDirectWriteFactory DirectWriteFactory => this.GetService<IDirectWriteFactory>().NotNull();
}
