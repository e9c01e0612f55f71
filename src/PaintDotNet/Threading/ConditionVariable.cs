namespace PaintDotNet.Threading
{
    /// <summary>
    /// A lock paired with a condition: Wait releases the lock while it sleeps and holds it again on
    /// return, so Wait, Pulse and PulseAll are called between Enter and Exit. The implementations
    /// sit on a monitor (MonitorConditionVariable) or on a Win32 critical section and condition
    /// variable (Win32ConditionVariableCS), whose native memory the finalizer of Disposable frees
    /// when Dispose is not called.
    /// </summary>
    internal abstract class ConditionVariable
        : Disposable
    {
        protected ConditionVariable()
        {
        }

        public abstract void Enter();

        public abstract void Exit();

        public abstract void Pulse();

        public abstract void PulseAll();

        public abstract void Wait();
    }
}
