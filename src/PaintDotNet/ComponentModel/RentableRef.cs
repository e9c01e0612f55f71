using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Allows for serialized disposal of an object.
/// After an instance of this is created, in order to get access to the underlying object, you 
/// must acquire a "ticket". The ticket guarantees lifetime of the object. As long as a ticket
/// is alive, the object will not be disposed. When this object is disposed, it signals to all
/// tickets to not acquire new tickets. When all existing tickets are destroyed, then the
/// underlying object is finally disposed.
/// </summary>
internal sealed class RentableRef<T> : Disposable
    where T : class, IObjectRef
{
    private const int DestroyMarker = -1073741824; // 0xC0000000

    /// <summary>
    /// A reference to the underlying object.
    /// The reference is taken from <see cref="RentableRef{T}"/>'s constructor. RentableRef
    /// will clear the referenced variable (that was passed to its constructor) by setting it
    /// to null.
    /// </summary>
    private T objectRef;

    /// <summary>
    /// The reference count.
    /// * When objectRef holds a valid reference, this will be zero or a positive number.
    /// * When objectRef has been cleared due to disposal, this will be negative.
    /// * When objectRef has finally been destroyed, this will equal -1073741824.
    /// </summary>
    private int refCount;

    public RentableRef(ref T objectRef)
    {
        this.objectRef = Validate.IsNotNull(objectRef);
        // Nulling the caller's variable makes this instance the sole owner, so the object is
        // released only through the ticket protocol.
        objectRef = null;
        this.refCount = 0;
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Clearing the field first stops new tickets from seeing the object, so only tickets
            // that already read it can still race with disposal.
            T disposableRef = Interlocked.Exchange(ref objectRef, null);

            // Shift the count so that any tickets waiting to increment it
            // will get a negative number and will know it's time to exit.
            int count = Interlocked.Add(ref refCount, DestroyMarker);
            // Only when no tickets are outstanding does the count land exactly on DestroyMarker;
            // otherwise the last ticket to be returned releases the object instead.
            if (count == DestroyMarker)
            {
                disposableRef.Dispose();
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

        [MemberNotNullWhen(true, nameof(objectRef))]
        [MemberNotNullWhen(true, nameof(Ref))]
        public bool HasRef => objectRef is not null;

        public T? Ref => objectRef;

        public Ticket(RentableRef<T> owner)
        {
            this.owner = Validate.IsNotNull(owner);
            this.objectRef = Volatile.Read(in this.owner.objectRef);
            if (objectRef is not null)
            {
                int count = Volatile.Read(ref this.owner.refCount);
                while (count >= 0)
                {
                    int prev = Interlocked.CompareExchange(ref this.owner.refCount, count + 1, count);
                    if (prev == count)
                    {
                        count++;
                        break;
                    }

                    count = prev;
                }

                // A negative count means Dispose already added DestroyMarker, so this ticket must
                // back out rather than hand out a reference to an object being torn down.
                if (count < 0)
                {
                    // Too late -- the disposal routine already ran. refCount was
                    // not incremented, so there is nothing to undo, and releasing
                    // the underlying object is left to its remaining holders.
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
                    int count = Interlocked.Decrement(ref owner.refCount);
                    // The object is released exactly once: by whichever decrement brings the
                    // shifted count to DestroyMarker.
                    if (count == DestroyMarker)
                    {
                        objectRef.Dispose();
                    }

                    // Clearing here makes a second Dispose a no-op, so the count is never
                    // decremented twice.
                    objectRef = null;
                }

                owner = null;
            }
        }
    }
}
