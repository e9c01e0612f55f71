namespace PaintDotNet.ComponentModel
{
    internal interface IObjectRefProxy : IObjectRef
    {
        /// <summary>
        /// The wrapped reference that calls are forwarded to.
        /// </summary>
        IObjectRef InnerRef { get; }

        ObjectRefProxyOptions ProxyOptions { get; }
    }
}
