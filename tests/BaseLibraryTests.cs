/*
 * Exercises the disposal, validation and pointer-cast helpers of the base library. Two counting
 * subclasses record each run of Dispose(bool), so the disposal fact can check that reference
 * counts, repeated Dispose calls and combined scopes reach the teardown exactly once. The
 * validation fact checks the exception type and parameter name that come back, from a single check
 * and from a chain that ends in Check. The pointer fact builds a nested struct on the stack and
 * checks that every cast view reports the same address.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PointerToolkit;
using Xunit;

namespace Editor.Tests;

public class BaseLibraryTests
{
    /// <summary>
    /// Counts each call to Dispose(bool) before passing it to the base class, so the test can tell
    /// the owner's Dispose from the final release that actually tears the object down.
    /// </summary>
    private sealed class CountingRefTracked : RefTrackedObject
    {
        public int DisposeCount;

        protected override void Dispose(bool disposing)
        {
            ++this.DisposeCount;
            base.Dispose(disposing);
        }
    }

    private sealed class CountingDisposable : Disposable
    {
        public int DisposeCount;

        /// <summary>
        /// Only calls VerifyNotDisposed, so it throws once Dispose has run and does nothing before
        /// that.
        /// </summary>
        public void Use() => VerifyNotDisposed();

        protected override void Dispose(bool disposing)
        {
            ++this.DisposeCount;
            base.Dispose(disposing);
        }
    }

    [Fact]
    public void DisposalRunsOnceAndIsSeenByVerifyNotDisposed()
    {
        var obj = new CountingRefTracked();
        obj.VerifyNotDisposed();

        // A reference added by another holder keeps the object alive past the owner's Dispose.
        Assert.True(obj.TryAddRef());
        // The reference taken by TryAddRef is still outstanding, so the count stays at 0 and the
        // object stays usable.
        obj.Dispose();
        Assert.Equal(0, obj.DisposeCount);
        obj.VerifyNotDisposed();

        // ReleaseRef returns the references left; dropping the last one is what runs
        // Dispose(bool), once.
        Assert.Equal(0, obj.ReleaseRef(true));
        Assert.Equal(1, obj.DisposeCount);
        Assert.True(obj.IsDisposed);
        Assert.Throws<ObjectDisposedException>(() => obj.VerifyNotDisposed());
        Assert.False(obj.TryAddRef());
        Assert.Null(obj.TryCreateRef(typeof(IObjectRef), out _));

        // Another Dispose and an extra release after teardown must not run Dispose(bool) again, so
        // the count stays 1.
        obj.Dispose();
        obj.ReleaseRef(true);
        Assert.Equal(1, obj.DisposeCount);

        var disposable = new CountingDisposable();
        disposable.Use();
        disposable.Dispose();
        disposable.Dispose();
        Assert.Equal(1, disposable.DisposeCount);
        Assert.Throws<ObjectDisposedException>(disposable.Use);

        int actionCount = 0;
        // With disposeSecondFirst the second action runs first: 0 * 10 + 2 = 2, then 2 * 10 + 1 =
        // 21. A second run of both on the repeated Dispose would give 2121.
        IDisposable scope = Disposable.Combine(
            Disposable.FromAction(() => actionCount = actionCount * 10 + 1),
            Disposable.FromAction(() => actionCount = actionCount * 10 + 2),
            disposeSecondFirst: true);
        scope.Dispose();
        scope.Dispose();
        Assert.Equal(21, actionCount);

        CountingDisposable? field = new CountingDisposable();
        CountingDisposable held = field;
        // Free disposes the object and sets the field to null. The second call then finds null, so
        // the count seen through held stays 1.
        DisposableUtil.Free(ref field);
        DisposableUtil.Free(ref field);
        Assert.Null(field);
        Assert.Equal(1, held.DisposeCount);
    }

    [Fact]
    public void ValidationThrowsTheRightExceptionOnANull()
    {
        object? missing = null;
        var ex = Assert.Throws<ArgumentNullException>(() => Validate.IsNotNull(missing, "source"));
        Assert.Equal("source", ex.ParamName);

        ex = Assert.Throws<ArgumentNullException>(() => Validate.IsNotNull(missing));
        // With no name passed, ParamName is the text of the argument expression, which here equals
        // nameof(missing).
        Assert.Equal(nameof(missing), ex.ParamName);

        unsafe
        {
            Assert.Throws<ArgumentNullException>(() => Validate.IsNotNull((void*)null, "p"));
        }

        // A chain reports its one failure as that exception, and several together.
        ex = Assert.Throws<ArgumentNullException>(() => Validate.Begin().IsNotNull("ok").IsNotNull(missing, "second").Check());
        Assert.Equal("second", ex.ParamName);
        // Two failures come back as an AggregateException whose inner exceptions follow the
        // chain's order. IsPositive rejects 0.
        var aggregate = Assert.Throws<AggregateException>(() => Validate.Begin().IsNotNull(missing, "a").IsPositive(0, "b").Check());
        Assert.Collection(
            aggregate.InnerExceptions,
            e => Assert.IsType<ArgumentNullException>(e),
            e => Assert.IsType<ArgumentOutOfRangeException>(e));
        // Every check passes (5 lies in 0 to 9), so Check returns without throwing.
        Validate.Begin().IsNotNull("ok").IsPositive(1).IsValueInRange(5, 0, 9).Check();
    }

    /// <summary>
    /// Base is the first field of Derived, so a Derived* and the Base* cast from it point at the
    /// same address.
    /// </summary>
    private struct Base
    {
        public int Value;
    }

    private struct Derived
    {
        public Base Base;
        public int Extra;
    }

    [Fact]
    public unsafe void APointerCastKeepsTheAddress()
    {
        Derived derived = new() { Base = new Base { Value = 7 }, Extra = 9 };
        Derived* pDerived = &derived;

        // The implicit conversions of CastPtr reinterpret the pointer without any offset, which
        // the three asserts below confirm.
        CastPtr<Derived, Base> cast = pDerived;
        Base* pBase = cast;
        void* pVoid = cast;
        Assert.True(pBase == (Base*)pDerived);
        Assert.True(pVoid == pDerived);
        Assert.Equal(7, pBase->Value);

        // Each type argument gives one more conversion target, and all of them still share the one
        // address.
        CastPtr<Derived, Base, int, long, short, byte, sbyte, uint, ulong, ushort> wide = pDerived;
        ushort* pLast = wide;
        Assert.True(pLast == (ushort*)pDerived);

        Ptr<Derived> ptr = pDerived;
        Assert.True(ptr.Get() == pDerived);
        Assert.True((Derived*)ptr == pDerived);
        Assert.Equal((nint)pDerived, (nint)(Ptr)ptr);

        void* location = pDerived;
        // As reinterprets the storage of the pointer variable itself, so the nint read from it is
        // the address.
        Assert.Equal((nint)pDerived, UnsafePtr.As<nint>(ref location));
    }
}
