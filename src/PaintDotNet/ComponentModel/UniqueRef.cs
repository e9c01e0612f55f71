/*
 * Wraps a disposable object in a ref-tracked owner exposed as IUniqueRef<T>, so the object's
 * lifetime follows the owner: disposing the owner frees the value before RefTrackedObject's own
 * cleanup runs.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel
{
    internal static class UniqueRef
    {
        public static IUniqueRef<T> Create<T>(T value) where T: class, IDisposable
        {
            return new Impl<T>(value);
        }

        private sealed class Impl<T> : RefTrackedObject, IUniqueRef<T> where T: class, IDisposable
        {
            T? value;

            public Impl(T? value)
            {
                this.value = value;
                // With finalization suppressed, the finalizer does not run for this instance, and
                // the value is freed only through explicit disposal.
                GC.SuppressFinalize(this);
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.value, disposing);
                base.Dispose(disposing);
            }

            public T? Ref => this.value;

            IDisposable? IDisposableHolder.Ref => this.value;
        }
    }
}
