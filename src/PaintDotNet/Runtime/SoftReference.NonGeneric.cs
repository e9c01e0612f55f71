using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.Runtime
{
    /// <summary>
    /// A reference that holds its target strongly for a while and then only weakly: each full
    /// (generation 2) collection ages it, each read of the target makes it young again, and once
    /// it has gone <see cref="MaxGen2Age"/> full collections unread the strong hold is dropped, so
    /// the target lives on only while something else holds it.
    /// </summary>
    internal class SoftReference
        : ILooseReference
    {
        /// <summary>The number of full collections without a read that a target is kept through.</summary>
        private const int MaxGen2Age = 2;

        private readonly WeakReference weakTarget;
        private volatile object? strongTarget;
        private int gen2Age;

        public SoftReference(object target)
        {
            ArgumentNullException.ThrowIfNull(target);
            this.strongTarget = target;
            this.weakTarget = new WeakReference(target);
            Gen2GCCallback.Register(static obj => ((SoftReference)obj).OnGen2Collection(), this);
        }

        public object? Target
        {
            get
            {
                object? target = this.strongTarget ?? this.weakTarget.Target;
                if (target is not null)
                {
                    // a read revives the strong hold, as long as the target is still alive
                    this.strongTarget = target;
                    Volatile.Write(ref this.gen2Age, 0);
                }

                return target;
            }
        }

        public bool IsAlive => this.strongTarget is not null || this.weakTarget.IsAlive;

        /// <summary>
        /// Drops the strong hold at once (the reference is being replaced or dropped), so the target
        /// lives on only while something else holds it.
        /// </summary>
        public void Release()
        {
            this.strongTarget = null;
        }

        public bool TryGetTarget([NotNullWhen(true)] out object? target)
        {
            target = this.Target;
            return target is not null;
        }

        private bool OnGen2Collection()
        {
            if (this.strongTarget is null)
            {
                // already loose: keep listening only while the target may still be revived
                return this.weakTarget.IsAlive;
            }

            if (Interlocked.Increment(ref this.gen2Age) >= MaxGen2Age)
            {
                this.strongTarget = null;
            }

            return true;
        }
    }
}
