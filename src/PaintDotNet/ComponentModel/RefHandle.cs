/*
 * Holds a class reference plus a flag saying whether the holder owns it and must dispose it.
 * Dispose, Detach and Cast each clear both fields, so afterwards the handle is empty and
 * IsDisposed equals !HasRef. Null is the default, empty handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel
{
    internal struct RefHandle
    {
        public static RefHandle<T> Create<T>(T refT, bool ownsRef)
            where T : class
        {
            return new RefHandle<T>(refT, ownsRef);
        }
    }

    internal partial struct RefHandle<T> : IRef<T>, IDisposable, IIsDisposed
        where T : class
    {
        /// <summary>
        /// This is a struct, so a copy carries the same reference and ownership flag, and clearing
        /// one copy leaves the other set.
        /// </summary>
        private T? refT;

        private bool ownsRef;

        public static RefHandle<T> Null => default;

        public readonly bool HasRef
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            [MemberNotNullWhen(true, nameof(Ref))]
            [MemberNotNullWhen(true, nameof(refT))]
            get => refT is not null;
        }

        public readonly T? Ref
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => refT;
        }

        public readonly bool OwnsRef
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ownsRef;
        }

        public readonly bool IsDisposed
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => refT is null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RefHandle(T? refT, bool ownsRef)
        {
            // A null reference is never marked as owned, so a non-owning null handle is valid.
            this.ownsRef = ownsRef && refT != null;
            // An owned reference must be non-null, or ArgumentNullException is thrown. It is also
            // cast through IDisposable, so an owned T that is not disposable throws
            // InvalidCastException.
            this.refT = ownsRef
                ? refT != null ? (T)(object)(IDisposable)refT : ErrorRefTNull()
                : refT;
        }

        [DoesNotReturn]
        private static T ErrorRefTNull() => throw new ArgumentNullException("refT");

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            if (ownsRef)
            {
                if (refT is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }

            refT = default;
            ownsRef = false;
        }

        /// <summary>
        /// On the finalizer path (false), the referent is not disposed, but the handle is still
        /// cleared.
        /// </summary>
        public void Dispose(bool callerIsNotFinalizing)
        {
            if (callerIsNotFinalizing && ownsRef)
            {
                if (refT is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }

            refT = default;
            ownsRef = false;
        }

        public T? Detach()
        {
            T? result = refT;
            refT = default;
            ownsRef = false;
            return result;
        }

        /// <summary>
        /// The cast runs before Detach, so if refT is not a U, the exception leaves this handle
        /// unchanged. On success, ownership moves to the new handle and this one is emptied.
        /// </summary>
        public RefHandle<U> Cast<U>()
            where U : class
        {
            U? u = (U?)(object?)refT;
            bool ownsRef = this.ownsRef;
            Detach();
            return new RefHandle<U>(u, ownsRef);
        }
    }
}
