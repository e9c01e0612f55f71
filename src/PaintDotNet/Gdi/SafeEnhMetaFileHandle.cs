/*
 * Owns an enhanced metafile handle built from the raw bytes of an EMF, and deletes it with
 * DeleteEnhMetaFile when released. GetHeader reads the metafile header into a
 * GdiEnhMetaFileHeader, and PlayInto draws the records onto a device context scaled to a
 * rectangle. Both use the handle inside a UseHandleT scope. A Win32 failure throws an exception
 * that carries the last system error.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using System.Runtime.InteropServices;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed unsafe class SafeEnhMetaFileHandle
    : SafeHandleZeroOrMinusOneIsInvalid<HENHMETAFILE>
{
    public static SafeEnhMetaFileHandle FromBytes(ReadOnlySpan<byte> metafileBytes)
    {
        fixed (byte* pMetafileBytes = &metafileBytes.GetPinnableReference())
        {
            // The bytes stay pinned only for the duration of this call.
            HENHMETAFILE hEnhMetafile = Windows.SetEnhMetaFileBits((uint)metafileBytes.Length, pMetafileBytes);

            if (hEnhMetafile == HENHMETAFILE.NULL)
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(Windows.SetEnhMetaFileBits)}() returned {nameof(HENHMETAFILE.NULL)}", error);
            }

            return new(hEnhMetafile, ownsHandle: true);
        }
    }

    public SafeEnhMetaFileHandle()
        : base(true)
    {
    }

    public SafeEnhMetaFileHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    public SafeEnhMetaFileHandle(HENHMETAFILE handle, bool ownsHandle)
        : base(ownsHandle)
    {
        this.SetHandle(handle);
    }

    protected override bool ReleaseHandle()
    {
        return Windows.DeleteEnhMetaFile(this.handle);
    }

    public GdiEnhMetaFileHeader GetHeader()
    {
        using var rhf = this.UseHandleT();

        ENHMETAHEADER enhMetaheader = default;

        if (Windows.GetEnhMetaFileHeader(rhf.Value, (uint)sizeof(ENHMETAHEADER), &enhMetaheader) == 0)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.GetEnhMetaFileHeader)}() returned 0", error);
        }

        // rclBounds is in device units and rclFrame is in hundredths of a millimeter; both are
        // kept as edge rectangles, and nRecords becomes the record count.
        GdiEnhMetaFileHeader ourHeader = new(
            RectInt32.FromEdges(enhMetaheader.rclBounds.left, enhMetaheader.rclBounds.top, enhMetaheader.rclBounds.right, enhMetaheader.rclBounds.bottom),
            RectInt32.FromEdges(enhMetaheader.rclFrame.left, enhMetaheader.rclFrame.top, enhMetaheader.rclFrame.right, enhMetaheader.rclFrame.bottom),
            new(enhMetaheader.szlDevice.cx, enhMetaheader.szlDevice.cy),
            new(enhMetaheader.szlMillimeters.cx, enhMetaheader.szlMillimeters.cy),
            (int)enhMetaheader.nRecords
        );

        return ourHeader;
    }

    public void PlayInto(HDC hdc, RectInt32 destination)
    {
        using var rhf = this.UseHandleT();

        // PlayEnhMetaFile stretches the metafile's frame to fit this rectangle, so a destination
        // twice the frame's size draws the picture at twice the scale.
        RECT rectDestination = default;
        rectDestination.left = destination.Left;
        rectDestination.top = destination.Top;
        rectDestination.right = destination.Right;
        rectDestination.bottom = destination.Bottom;

        if (Windows.PlayEnhMetaFile(hdc, rhf.Value, &rectDestination) == FALSE)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.PlayEnhMetaFile)}() returned FALSE", error);
        }
    }
}
