namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Direct2D helpers of the effects. The effects of part 018 name this class through a using
    /// alias but call none of its members yet, so it holds none.
    /// </summary>
    internal static class D2DUtil
    {
    }
}
