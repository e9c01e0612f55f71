/*
 * Holds a disposable reference plus a flag saying whether disposing the holder must dispose the
 * object or only forget it. Because this is a struct, each copy has its own field, so disposing
 * one copy leaves other copies still pointing at the object.
 */
#nullable enable

using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.ComponentModel
{
    [StructLayout(LayoutKind.Auto)]
    internal struct RefHolder<T>
        : IDisposableHolder<T>
        , IIsDisposed
        where T: class, IDisposable
    {
        private T? refT;
        private bool needsDisposal;

        public bool HasRef => this.refT is not null;

        public T? Ref => this.refT;

        public bool IsDisposed => this.refT is null;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        public RefHolder(T? refT, bool needsDisposal)
        {
            this.needsDisposal = needsDisposal;
            // An owning holder must be given an object, so refT goes through IsNotNull only when
            // needsDisposal is true; a non-owning holder may start empty, with IsDisposed already
            // true.
            this.refT = needsDisposal ? refT.IsNotNull(nameof(refT)) : refT;
        }

        public void Free()
        {
            Dispose();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        public void Dispose()
        {
            if (this.needsDisposal)
            {
                DisposableUtil.Free(ref this.refT);
            }
            else
            {
                // Borrowed references are not disposed; clearing the field just turns HasRef false
                // and IsDisposed true.
                this.refT = null;
            }
        }

        // IDisposableHolder
        IDisposable? IDisposableHolder.Ref => this.Ref;
    }
}
