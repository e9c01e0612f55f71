namespace PaintDotNet.Direct3D11;

/// <summary>
/// A 3-D box of texels, from (Left, Top, Front) inclusive to (Right, Bottom, Back) exclusive.
/// Mirrors the fields of the native D3D11_BOX in the same order and size, since the wrappers pass
/// a pointer to it as a pointer to the native struct; reordering the properties would change the
/// layout. A box with Right &lt;= Left, Bottom &lt;= Top or Back &lt;= Front is empty.
/// </summary>
public struct D3D11Box
{
    public int Left { get; set; }

    public int Top { get; set; }

    public int Front { get; set; }

    public int Right { get; set; }

    public int Bottom { get; set; }

    public int Back { get; set; }

    public D3D11Box(int left, int top, int front, int right, int bottom, int back)
    {
        Left = left;
        Top = top;
        Front = front;
        Right = right;
        Bottom = bottom;
        Back = back;
    }
}
