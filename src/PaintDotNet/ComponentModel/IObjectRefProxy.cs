/*
 * Object ref that exposes the reference it forwards to and its ObjectRefProxyOptions.
 */
namespace PaintDotNet.ComponentModel
{
    public interface IObjectRefProxy : IObjectRef
    {
        IObjectRef InnerRef { get; }

        ObjectRefProxyOptions ProxyOptions { get; }
    }
}
