/*
 * Wraps a disposable value, which may be null, in a reference-tracked object that exposes it
 * through Ref. An explicit dispose disposes the value and then sets it to null.
 */
using System;

namespace PaintDotNet.ComponentModel
{
    internal static class SharedRef
    {
        private sealed class Impl<T> : RefTrackedObject, ISharedRef<T>
            where T : class, IDisposable
        {
            private T? value;

            public Impl(T? value)
            {
                this.value = value;
                // Finalization of this wrapper is suppressed at construction, and the value is
                // disposed only when disposing is true.
                GC.SuppressFinalize(this);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    value?.Dispose();
                    value = null;
                }

                base.Dispose(disposing);
            }

            public T? Ref => value;
        }

        public static ISharedRef<T> Create<T>(T? value)
            where T : class, IDisposable
        {
            return new Impl<T>(value);
        }
    }
}
