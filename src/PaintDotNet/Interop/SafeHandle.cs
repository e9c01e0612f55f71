/*
 * Helpers for borrowing and typing SafeHandle values. UseHandle and UseHandleT add a reference to
 * a SafeHandle and expose its raw value until Dispose releases that reference, so the handle
 * cannot be closed while it is in use. The abstract classes fix which raw values count as invalid.
 * They also let subclasses store a typed unmanaged handle by bit-casting it to and from nint, with
 * a size check run once per handle type before any cast.
 */
using System;
using System.Buffers;
using System.Runtime.Versioning;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Interop;

internal static class SafeHandleExtensions
{
    public static SafeHandleValue UseHandle(this SafeHandle safeHandle) => new(safeHandle);
    public static SafeHandleValue<THANDLE> UseHandleT<THANDLE>(this SafeHandle<THANDLE> safeHandle) where THANDLE : unmanaged => new(safeHandle);
}

internal struct SafeHandleValue : IDisposable
{
    private SafeHandle? safeHandle;
    private bool addRefSuccess;
    private nint value;

    public readonly bool HasValue => this.addRefSuccess;
    public readonly nint Value => this.value;
    public readonly SafeHandle? SafeHandle => this.safeHandle;

    public SafeHandleValue(
        SafeHandle safeHandle)
    {
        this.safeHandle = safeHandle;
        this.addRefSuccess = false;
        this.value = 0;

        // The raw value is read only after a successful add-ref; otherwise HasValue is false and
        // Value stays 0.
        this.safeHandle.DangerousAddRef(ref this.addRefSuccess);

        if (this.addRefSuccess)
        {
            this.value = this.safeHandle.DangerousGetHandle();
        }
    }

    public void Dispose()
    {
        // Clearing safeHandle makes a second Dispose on the same instance a no-op, so the
        // reference is released at most once.
        if (this.safeHandle is not null)
        {
            if (this.addRefSuccess)
            {
                this.safeHandle.DangerousRelease();
                addRefSuccess = false;
                this.value = 0;
            }

            this.safeHandle = null;
        }
    }

    public static implicit operator nint(SafeHandleValue handle)
    {
        return handle.Value;
    }
}

internal ref struct SafeHandleValue<THANDLE>
    : IDisposable
    where THANDLE : unmanaged
{
    private SafeHandle? safeHandle;
    private bool addRefSuccess;
    /// <summary>
    /// A public field that is reset to default when the reference is released.
    /// </summary>
    public THANDLE Value;

    /// <summary>
    /// Unsafe.BitCast requires THANDLE and nint to have the same size, and this validation runs
    /// once per THANDLE before any instance is used.
    /// </summary>
    static SafeHandleValue()
    {
        TVALUEHelpers.ValidateSize<THANDLE>();
    }

    public readonly bool HasValue => this.addRefSuccess;
    public readonly SafeHandle? SafeHandle => this.safeHandle;

    public SafeHandleValue(
        SafeHandle safeHandle)
    {
        this.safeHandle = safeHandle;
        this.addRefSuccess = false;
        this.Value = default;

        this.safeHandle.DangerousAddRef(ref this.addRefSuccess);

        if (this.addRefSuccess)
        {
            var value = this.safeHandle.DangerousGetHandle();
            this.Value = Unsafe.BitCast<nint, THANDLE>(value);
        }
    }

    public void Dispose()
    {
        if (this.safeHandle is not null)
        {
            if (this.addRefSuccess)
            {
                this.safeHandle.DangerousRelease();
                this.addRefSuccess = false;
                this.Value = default;
            }

            this.safeHandle = null;
        }
    }

    public static implicit operator nint(SafeHandleValue<THANDLE> handle)
    {
        return Unsafe.BitCast<THANDLE, nint>(handle.Value);
    }

    public static implicit operator THANDLE(SafeHandleValue<THANDLE> handle)
    {
        return handle.Value;
    }
}

internal abstract class SafeHandleZeroIsInvalid
    : SafeHandle
{
    public sealed override bool IsInvalid =>
        this.handle == IntPtr.Zero;

    protected SafeHandleZeroIsInvalid(
        bool ownsHandle)
        : base(IntPtr.Zero, ownsHandle)
    {
    }
}

internal abstract class SafeHandleZeroIsInvalid<THANDLE>
    : SafeHandle<THANDLE>
    where THANDLE : unmanaged
{
    static SafeHandleZeroIsInvalid()
    {
        TVALUEHelpers.ValidateSize<THANDLE>();
    }

    protected SafeHandleZeroIsInvalid(
        bool ownsHandle)
        : base(default, ownsHandle)
    {
    }

    public override bool IsInvalid
    {
        get
        {
            // The stored nint is compared directly, without being converted back to THANDLE.
            var valueAsNint = this.handle;
            return valueAsNint == IntPtr.Zero;
        }
    }
}

internal abstract class SafeHandleZeroOrMinusOneIsInvalid<THANDLE>
    : SafeHandle<THANDLE>
    where THANDLE : unmanaged
{
    protected SafeHandleZeroOrMinusOneIsInvalid(
        bool ownsHandle)
        : base(default, ownsHandle)
    {
    }

    public override bool IsInvalid
    {
        get
        {
            var valueAsNint = this.handle;
            // -1 covers INVALID_HANDLE_VALUE, which some Win32 APIs return on failure instead of
            // zero.
            return valueAsNint == IntPtr.Zero || valueAsNint == -1;
        }
    }
}

internal abstract class SafeHandle<THANDLE>
    : SafeHandle
    where THANDLE : unmanaged
{
    static SafeHandle()
    {
        TVALUEHelpers.ValidateSize<THANDLE>();
    }

    /// <summary>
    /// The typed invalid value is bit-cast to nint for the base SafeHandle.
    /// </summary>
    protected SafeHandle(
        THANDLE invalidHandleValue,
        bool ownsHandle)
        : base(Unsafe.BitCast<THANDLE, nint>(invalidHandleValue), ownsHandle)
    {
    }

    protected void SetHandle(THANDLE handle)
    {
        base.SetHandle(Unsafe.BitCast<THANDLE, nint>(handle));
    }

    /// <summary>
    /// Adopts a handle only while none is stored, and a nonzero current handle throws
    /// InvalidOperationException. On success the caller's variable is reset to default, so
    /// ownership moves here.
    /// </summary>
    public void TakeHandle(ref THANDLE gcHandle)
    {
        var valueAsNint = this.handle;

        if (valueAsNint != IntPtr.Zero)
        {
            throw new InvalidOperationException();
        }
        else
        {
            this.SetHandle(gcHandle);
            gcHandle = default;
        }
    }
}
