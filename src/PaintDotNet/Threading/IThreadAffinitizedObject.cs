using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// An object that may be used only from the one thread it belongs to.
    /// </summary>
    public interface IThreadAffinitizedObject
    {
        /// <summary>True on the object's own thread.</summary>
        bool CheckAccess();

        /// <summary>Throws when called from any other thread than the object's own.</summary>
        void VerifyAccess();
    }

    /// <summary>
    /// Belongs to the thread that created it.
    /// </summary>
    public abstract class ThreadAffinitizedObjectBase
        : IThreadAffinitizedObject
    {
        private readonly int ownerManagedThreadId;

        protected ThreadAffinitizedObjectBase()
        {
            this.ownerManagedThreadId = Environment.CurrentManagedThreadId;
        }

        public bool CheckAccess()
        {
            return Environment.CurrentManagedThreadId == this.ownerManagedThreadId;
        }

        public void VerifyAccess()
        {
            if (!CheckAccess())
            {
                throw new InvalidOperationException("The object may not be accessed from this thread");
            }
        }
    }
}
