namespace PaintDotNet.Interop
{
    /// <summary>
    /// An object that says who it is in the exceptions thrown for its failed native calls.
    /// </summary>
    public interface IExceptionThrowerInfo
    {
        /// <summary>A fixed text naming the thrower (for example its interface), added to the message.</summary>
        string GetExceptionMessageStaticTag();
    }
}
