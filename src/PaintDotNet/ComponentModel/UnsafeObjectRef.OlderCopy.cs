/*
 * Holds a temporary extra reference on an IObjectRef as a stack-only ref struct. TryCreate takes
 * an untracked reference directly on a RefTrackedObject, or otherwise keeps the new reference
 * returned by TryCreateRef; an empty result means no reference could be taken. Dispose releases or
 * frees whatever is held, choosing the path by the held object's runtime type.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel
{
    internal ref struct UnsafeObjectRef
    {
        private IObjectRef? objectRef;

        public static UnsafeObjectRef Create(IObjectRef objectRef)
        {
            UnsafeObjectRef result = TryCreate(objectRef);

            if (!result.HasRef)
            {
                throw new InvalidOperationException();
            }

            return result;
        }

        public static UnsafeObjectRef TryCreate(IObjectRef objectRef)
        {
            if (objectRef is RefTrackedObject rto)
            {
                if (rto.TryAddUntrackedRef())
                {
                    return new UnsafeObjectRef(objectRef);
                }
                else
                {
                    // Returning default leaves objectRef null, so HasRef is false and there is no
                    // untracked reference to release later.
                    return default;
                }
            }
            else
            {
                return new UnsafeObjectRef(objectRef.TryCreateRef());
            }
        }

        private UnsafeObjectRef(IObjectRef? objectRef)
        {
            this.objectRef = objectRef;
        }

        public void Dispose()
        {
            if (this.objectRef is RefTrackedObject rto)
            {
                // Clearing the field after the release keeps a second Dispose from releasing the
                // untracked reference again.
                rto.ReleaseUntrackedRef(true);
                this.objectRef = null;
            }
            else
            {
                DisposableUtil.Free(ref this.objectRef);
            }
        }

        public bool HasRef => this.objectRef is not null;
    }
}
