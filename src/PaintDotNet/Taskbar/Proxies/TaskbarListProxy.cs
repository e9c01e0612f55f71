/*
 * Wraps a native ITaskbarList4 pointer in the TaskbarList base class while acting as a proxy for
 * another IObjectRef. ComObjectRefProxyHelper fills innerRef and cleanupRef in the constructor and
 * clears them on dispose, according to proxyOptions.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Taskbar.Proxies
{
    internal sealed unsafe class TaskbarListProxy
        : TaskbarList,
        IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public TaskbarListProxy(IObjectRef innerRef, ITaskbarList4* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The helper receives the fields by ref so it can store the inner reference and any
            // cleanup reference directly in this instance.
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The helper handles the proxy's references before base.Dispose, the reverse of
            // construction, where the base was built first.
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
