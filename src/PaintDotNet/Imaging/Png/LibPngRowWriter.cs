/*
 * Hands each row straight to the native libpng write context, and on Finish has libpng end the
 * image; it keeps no buffers of its own.
 */
using PaintDotNet.Native.LibPng;
using System;

namespace PaintDotNet.Imaging.Png;

internal sealed class LibPngRowWriter : PngRowWriter
{
    private readonly LibPngWriteContext writeContext;

    internal LibPngRowWriter(LibPngWriteContext writeContext)
    {
        this.writeContext = writeContext;
    }

    public override void WriteRow(ReadOnlySpan<byte> row)
    {
        LibPngMethods.WriteRow(this.writeContext, row);
    }

    public override void Finish()
    {
        LibPngMethods.WriteEnd(this.writeContext);
    }
}
