namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Direct2D helpers of the effects. The GPU effects name this class through a using
    /// alias but call none of its members yet, so it holds none.
    /// </summary>
    internal static class D2DUtil
    {
    }
}
