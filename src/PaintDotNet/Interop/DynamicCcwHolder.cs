/*
 * Keeps one holder per managed object in a ConditionalWeakTable, so a holder lives as long as the
 * object it is keyed by. Each holder tracks a native IUnknown pointer for its object and a lock
 * count, both guarded by a Monitor taken on the holder itself. Lock and Unlock must be called in
 * pairs on the same thread. OnCcwFinalRelease is only valid while the lock is held, and it clears
 * the pointer.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop
{
    [SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "IDisposable unknown")]
    internal sealed unsafe partial class DynamicCcwHolder
    {
        #region objectToSelfMap
        /// <summary>
        /// Keys are weak: an entry does not keep its object alive, and the holder can be collected
        /// once the object is.
        /// </summary>
        private static readonly ConditionalWeakTable<object, DynamicCcwHolder> objectToSelfMap = new();

        /// <summary>
        /// Cached delegate, so GetOrCreate does not allocate a new callback on every call.
        /// </summary>
        private static readonly ConditionalWeakTable<object, DynamicCcwHolder>.CreateValueCallback objectToSelfMapValueFactory = Create;

        private static DynamicCcwHolder Create(object objectRef) => new(objectRef);

        public static DynamicCcwHolder GetOrCreate(object @object)
        {
            // GetValue is atomic per key, so concurrent callers for the same object all get back
            // the single holder that was stored.
            return objectToSelfMap.GetValue(@object, objectToSelfMapValueFactory);
        }
        #endregion

        private readonly object @object;
        private IUnknown* pCcw;

        private int lockCount;

        public DynamicCcwHolder(object @object)
        {
            this.@object = @object;
            this.pCcw = null;
            this.lockCount = 0;
        }

        private object Sync => this;

        public void OnCcwFinalRelease()
        {
            // The caller must hold the lock, so lockCount must be at least 1; otherwise this
            // throws and pCcw is left unchanged.
            if (this.lockCount <= 0)
            {
                throw new InternalErrorException($"lock count ({this.lockCount}) is not zero");
            }

            this.pCcw = null;
        }

        public void Lock()
        {
            // Monitor is reentrant, so nested Lock calls on one thread each add one; a count that
            // is not positive after the increment means the counter wrapped.
            Monitor.Enter(Sync);

            ++lockCount;

            if (lockCount <= 0)
            {
                throw new InternalErrorException();
            }
        }

        public void Unlock()
        {
            // The decrement happens before Monitor.Exit, so lockCount only changes while the
            // monitor is held.
            --this.lockCount;

            if (this.lockCount < 0)
            {
                throw new InternalErrorException();
            }

            Monitor.Exit(this);
        }
    }
}
