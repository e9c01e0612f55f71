using System;
using System.Collections.Generic;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// A named value that each thread holds its own copy of. A thread's first read makes its copy
    /// with the factory given, or gives default(T) when there is none. With trackAllValues, the
    /// copies of every thread can be listed (to dispose them, say); the name tells the value apart
    /// in errors and in the debugger.
    /// </summary>
    public sealed class PdnThreadLocal<T>
        : IDisposable
    {
        private readonly string name;
        private readonly ThreadLocal<T> threadLocal;

        public PdnThreadLocal(string name, Func<T>? getDefaultValue = null, bool trackAllValues = false)
        {
            ArgumentNullException.ThrowIfNull(name);
            this.name = name;
            this.threadLocal = getDefaultValue is null
                ? new ThreadLocal<T>(trackAllValues)
                : new ThreadLocal<T>(getDefaultValue, trackAllValues);
        }

        public string Name => this.name;

        /// <summary>
        /// The calling thread's copy.
        /// </summary>
        public T Value
        {
            get => this.threadLocal.Value!;
            set => this.threadLocal.Value = value;
        }

        public bool IsValueCreated => this.threadLocal.IsValueCreated;

        /// <summary>
        /// The copies that the threads have made so far; only when made with trackAllValues.
        /// </summary>
        public IList<T> Values
        {
            get
            {
                try
                {
                    return this.threadLocal.Values;
                }
                catch (InvalidOperationException ex)
                {
                    throw new InvalidOperationException($"{this.name} does not track the values of all threads", ex);
                }
            }
        }

        /// <summary>
        /// Drops every thread's copy; the copies themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            this.threadLocal.Dispose();
        }

        public override string ToString() => this.name;
    }
}
