// Stand-in for the TerraFX.Interop.Windows package, written by hand: the constructors that the files
// call on RECT and POINT (windef.h), whose fields gen/gen.py emits without constructors, and COLORREF.
#pragma warning disable CS1591

namespace TerraFX.Interop.Windows;

public unsafe partial struct RECT
{
    public RECT(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }
}

public unsafe partial struct POINT
{
    public POINT(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}

/// <summary>The <c>COLORREF</c> type (windef.h): 0x00BBGGRR, red in the low byte; it stands for a DWORD.</summary>
public readonly partial struct COLORREF
{
    public readonly uint Value;

    public COLORREF(uint value)
    {
        this.Value = value;
    }

    /// <summary>The <c>RGB</c> macro (wingdi.h).</summary>
    public COLORREF(byte r, byte g, byte b)
    {
        this.Value = (uint)(r | (g << 8) | (b << 16));
    }

    public static implicit operator uint(COLORREF value) => value.Value;

    public static explicit operator COLORREF(uint value) => new COLORREF(value);
}
