// Stand-in for the TerraFX.Interop.Windows package, written by hand: the constructors that the files
// call on RECT and POINT (windef.h), whose fields gen/gen.py emits without constructors.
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
