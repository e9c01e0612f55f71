/*
 * Keeps its target alive until disposal by holding both a field reference and a Normal GC handle;
 * disposing clears the field and frees the handle. Instances come from Create or the generic
 * subclass, because the constructor is private protected.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Runtime
{
    internal abstract class PartitioningReference
        : Disposable
    {
        public static PartitioningReference<T> Create<T>(T target)
            where T : class
        {
            return new PartitioningReference<T>(target);
        }

        public object Target => this.target;

        private object target;
        private GCHandle targetHandle;

        private protected PartitioningReference(object target)
        {
            Validate.IsNotNull(target, nameof(target));

            this.target = target;
            this.targetHandle = GCHandle.Alloc(target, GCHandleType.Normal);
        }

        protected override void Dispose(bool disposing)
        {
            this.target = null!;
            this.targetHandle.Free();
            base.Dispose(disposing);
        }
    }
}
