// Stand-in for the TerraFX.Interop.Windows package, written by hand: the painting names of
// winuser.h (BeginPaint, EndPaint, PAINTSTRUCT, WM_PRINTCLIENT, EnumThreadWindows) and the buffered
// paint names of uxtheme.h (BeginBufferedPaint, BufferedPaintSetAlpha, EndBufferedPaint,
// BP_PAINTPARAMS, BP_BUFFERFORMAT, BPPF_ERASE) that the generator (gen/gen.py) does not emit.
// Values and layouts from the Windows SDK headers; HPAINTBUFFER is an nint, as the package has it.
#pragma warning disable CS1591

using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

public unsafe partial struct PAINTSTRUCT
{
    public HDC hdc;
    public BOOL fErase;
    public RECT rcPaint;
    public BOOL fRestore;
    public BOOL fIncUpdate;
    public fixed byte rgbReserved[32];
}

public enum BP_BUFFERFORMAT
{
    BPBF_TOPDOWNDIB = 2,
}

public unsafe partial struct BP_PAINTPARAMS
{
    public uint cbSize;
    public uint dwFlags;
    public RECT* prcExclude;
    public void* pBlendFunction;
}

public static unsafe partial class Windows
{
    public const int WM_PRINTCLIENT = 0x0318;
    public const uint BPPF_ERASE = 0x0001;

    [DllImport("user32", ExactSpelling = true)]
    public static extern HDC BeginPaint(HWND hWnd, PAINTSTRUCT* lpPaint);

    [DllImport("user32", ExactSpelling = true)]
    public static extern BOOL EndPaint(HWND hWnd, PAINTSTRUCT* lpPaint);

    [DllImport("user32", ExactSpelling = true)]
    public static extern BOOL EnumThreadWindows(uint dwThreadId, delegate* unmanaged<HWND, LPARAM, BOOL> lpfn, LPARAM lParam);

    [DllImport("uxtheme", ExactSpelling = true)]
    public static extern nint BeginBufferedPaint(HDC hdcTarget, RECT* prcTarget, BP_BUFFERFORMAT dwFormat, BP_PAINTPARAMS* pPaintParams, HDC* phdc);

    [DllImport("uxtheme", ExactSpelling = true)]
    public static extern HRESULT BufferedPaintSetAlpha(nint hBufferedPaint, RECT* prc, byte alpha);

    [DllImport("uxtheme", ExactSpelling = true)]
    public static extern HRESULT EndBufferedPaint(nint hBufferedPaint, BOOL fUpdateTarget);
}
