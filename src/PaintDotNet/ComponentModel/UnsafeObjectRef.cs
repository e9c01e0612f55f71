/*
 * Stack-only handle that holds one reference to an IObjectRef for the length of a using scope. For
 * a RefTrackedObject it adds a count on the object itself and later releases that count. For any
 * other ref it creates a separate reference and later disposes it. Create throws when no reference
 * can be taken, while TryCreate returns an empty handle whose HasRef is false.
 */
using PaintDotNet.ComponentModel.Internal;
using System;

namespace PaintDotNet.ComponentModel
{
    internal ref struct UnsafeObjectRef : IDisposable
    {
        private IObjectRef? objectRef;
        private readonly bool forceCallDispose;

        public static UnsafeObjectRef Create(IObjectRef objectRef)
        {
            // A null result means no reference could be taken, and it is reported as an
            // ObjectDisposedException naming the original object's type.
            if (TryCreateRefImpl(objectRef, out var newRef) is { } rv)
            {
                if (rv)
                {
                    return newRef;
                }
                else
                {
                    return ExceptionUtil.ThrowInternalErrorException<UnsafeObjectRef>();
                }
            }
            else
            {
                return ExceptionUtil.ThrowObjectDisposedException<UnsafeObjectRef>(objectRef);
            }
        }

        public static UnsafeObjectRef TryCreate(IObjectRef objectRef)
        {
            if (TryCreateRefImpl(objectRef, out var newRef) == true)
            {
                return newRef;
            }
            else
            {
                return default;
            }
        }

        private static bool? TryCreateRefImpl(IObjectRef objectRef, out UnsafeObjectRef newObjectRef)
        {
            // If TryAddRef fails, the method falls through to null without trying TryCreateRef.
            if (objectRef is RefTrackedObject rt)
            {
                if (rt.TryAddRef())
                {
                    newObjectRef = new UnsafeObjectRef(objectRef, false);
                    return true;
                }
            }
            else if (objectRef.TryCreateRef<IObjectRef>() is { } tempRef)
            {
                newObjectRef = new UnsafeObjectRef(tempRef, true);
                return true;
            }

            newObjectRef = default;
            return null;
        }

        private UnsafeObjectRef(IObjectRef objectRef, bool forceCallDispose)
        {
            this.objectRef = objectRef;
            this.forceCallDispose = forceCallDispose;
        }

        public void Dispose()
        {
            if (!forceCallDispose && objectRef is RefTrackedObject rt)
            {
                rt.ReleaseRef(true);
            }
            else
            {
                objectRef?.Dispose();
            }

            // Clearing the field makes a second Dispose, or disposing a default handle, do
            // nothing. A copy of the struct still holds the same reference, so only one copy may
            // be disposed.
            objectRef = null;
        }

        public bool HasRef => objectRef != null;
    }
}
