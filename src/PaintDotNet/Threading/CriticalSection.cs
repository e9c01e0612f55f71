using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// A lock entered with Enter and left with Exit on the same thread. The extension methods of
    /// CriticalSectionExtensions build scoped and conditional use on these two.
    /// </summary>
    public abstract class CriticalSection
        : Disposable
    {
        protected CriticalSection()
        {
        }

        public abstract void Enter();

        public abstract void Exit();
    }
}
