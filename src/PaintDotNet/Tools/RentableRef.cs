using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.Tools
{
    // This RentableRef is used to protect against a race condition with disposal
    // by preventing a tool from being disposed while it is being rented. If a tool
    // is disposed while it is being rented then disposal is deferred until it is
    // no longer being rented.
    internal sealed class RentableRef<T>
        : Disposable
        where T : class, IObjectRef
    {
        // 1) A Ticket must be either Disposed or it must have its 'owner' nulled out.
        // 2) When a ticket is destroyed, it decrements the reference count.
        // 3) If an object has been told to destroy itself, it can tell by checking for the
        //    existence of destroyMarker in the refCount value.
        private const int DestroyMarker = unchecked((int)0xC0000000);
        private T? objectRef;
        private int refCount;

        public RentableRef(ref T objectRef)
        {
            this.objectRef = Validate.IsNotNull(objectRef);
            // The caller hands over ownership; its variable is cleared.
            objectRef = null!;
            refCount = 0;
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Tickets made after this read null and never touch refCount.
                var myref = Interlocked.Exchange(ref objectRef, null);

                // If nobody is using us now, but more people start using us, that's ok!
                // They'll get null objects, so they won't think they can use us.
                if (Interlocked.Add(ref refCount, DestroyMarker) == DestroyMarker)
                {
                    myref!.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public Ticket TryAcquire()
        {
            return new Ticket(this);
        }

        public ref struct Ticket
            : IDisposable
        {
            private RentableRef<T>? owner;
            private T? objectRef;

            [MemberNotNullWhen(true, "objectRef")]
            [MemberNotNullWhen(true, nameof(Ref))]
            public bool HasRef => objectRef is not null;

            public T? Ref => objectRef;

            public Ticket(RentableRef<T> owner)
            {
                this.owner = Validate.IsNotNull(owner);
                this.objectRef = Volatile.Read(in owner.objectRef);

                // The marker is negative, so once disposal has added it the count is left alone
                // and this ticket backs out; the tickets still counted release the object.
                if (objectRef is not null)
                {
                    int count;
                    do
                    {
                        count = Volatile.Read(ref owner.refCount);
                    }
                    while (count >= 0 && Interlocked.CompareExchange(ref owner.refCount, count + 1, count) != count);

                    if (count < 0)
                    {
                        // Oops, the tool was destroyed.
                        objectRef = null;
                    }
                }
            }

            public void Dispose()
            {
                if (owner is not null)
                {
                    if (objectRef is not null)
                    {
                        // When the last reference is destroyed,
                        if (Interlocked.Decrement(ref owner.refCount) == DestroyMarker)
                        {
                            // If the toolinfo has been destroyed and we are the last
                            // reference to it, destroy the tool info
                            objectRef.Dispose();
                        }

                        objectRef = null;
                    }

                    // Clearing owner makes a second Dispose do nothing, so the count is
                    // decremented at most once.
                    owner = null;
                }
            }
        }
    }
}
