// Stand-in for the TerraFX.Interop.Windows / TerraFX.Interop.DirectX / TerraFX.Interop.WinRT
// packages (not served by any registry here): the hand-written base that the generated files
// (Generated/*.g.cs, made by gen/gen.py from the Windows SDK headers) stand on. Only what the
// program's files use. On a machine without the Windows DLLs the native calls fail when made.
#pragma warning disable CS0660, CS0661

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TerraFX.Interop
{
    /// <summary>A COM type that knows its interface or class id.</summary>
    public unsafe interface INativeGuid
    {
        static abstract Guid* NativeGuid { get; }
    }

    /// <summary>The vtable slot a COM method calls through.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class VtblIndexAttribute(uint index) : Attribute
    {
        public uint Index { get; } = index;
    }

    /// <summary>The native name of a type or member.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class NativeTypeNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    /// <summary>The native base interface of a COM interface struct.</summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public sealed class NativeInheritanceAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }
}

namespace TerraFX.Interop.Windows
{
    /// <summary>The address of an interface id, convertible to the id itself or to its pointer.</summary>
    public readonly unsafe struct UuidOfType
    {
        private readonly Guid* value;

        internal UuidOfType(Guid* value)
        {
            this.value = value;
        }

        public static implicit operator Guid*(UuidOfType value) => value.value;

        public static implicit operator Guid(UuidOfType value) => *value.value;
    }

    public static unsafe partial class Windows
    {
        public const int TRUE = 1;
        public const int FALSE = 0;

        // wingdi.h gives these colour-space types as four-character literals, which the generator
        // does not read.
        public const int LCS_sRGB = 0x73524742; // 'sRGB'
        public const int LCS_WINDOWS_COLOR_SPACE = 0x57696E20; // 'Win '
        public const int PROFILE_EMBEDDED = 0x4D424544; // 'MBED'

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        // Only "unmanaged" is asked of T, as generic callers constrained to IUnknown.Interface
        // need; the id is the type's own INativeGuid.NativeGuid, else its [Guid] attribute.
        public static UuidOfType __uuidof<T>() where T : unmanaged => new UuidOfType(UuidOf<T>.Value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static UuidOfType __uuidof<T>(T value) where T : unmanaged => new UuidOfType(UuidOf<T>.Value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static UuidOfType __uuidof<T>(T* value) where T : unmanaged => new UuidOfType(UuidOf<T>.Value);

        private static class UuidOf<T> where T : unmanaged
        {
            public static readonly Guid* Value = Find();

            private static Guid* Find()
            {
                if (typeof(INativeGuid).IsAssignableFrom(typeof(T)))
                {
                    var method = typeof(UuidOf<T>).GetMethod(nameof(FromNative), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
                        .MakeGenericMethod(typeof(T));
                    return (Guid*)System.Reflection.Pointer.Unbox(method.Invoke(null, null)!);
                }

                // Held for the life of the process, as the ids of the generated types are.
                Guid* pGuid = (Guid*)NativeMemory.Alloc((nuint)sizeof(Guid));
                *pGuid = typeof(T).GUID;
                return pGuid;
            }

            private static Guid* FromNative<U>() where U : unmanaged, INativeGuid => U.NativeGuid;
        }

        public static ushort LOWORD(nint l) => unchecked((ushort)((nuint)l & 0xFFFF));
        public static ushort LOWORD(nuint l) => unchecked((ushort)(l & 0xFFFF));
        public static ushort LOWORD(uint l) => unchecked((ushort)(l & 0xFFFF));
        public static ushort HIWORD(nint l) => unchecked((ushort)(((nuint)l >> 16) & 0xFFFF));
        public static ushort HIWORD(nuint l) => unchecked((ushort)((l >> 16) & 0xFFFF));
        public static ushort HIWORD(uint l) => unchecked((ushort)((l >> 16) & 0xFFFF));

        /// <summary>The signed x of a point packed in an LPARAM (windowsx.h).</summary>
        public static int GET_X_LPARAM(nint lp) => unchecked((short)LOWORD(lp));
        public static int GET_X_LPARAM(LPARAM lp) => GET_X_LPARAM(lp.Value);

        /// <summary>The signed y of a point packed in an LPARAM (windowsx.h).</summary>
        public static int GET_Y_LPARAM(nint lp) => unchecked((short)HIWORD(lp));
        public static int GET_Y_LPARAM(LPARAM lp) => GET_Y_LPARAM(lp.Value);

        public static bool SUCCEEDED(HRESULT hr) => hr.Value >= 0;

        public static bool FAILED(HRESULT hr) => hr.Value < 0;

        /// <summary>Win32 error code to HRESULT (FACILITY_WIN32), as the macro in winerror.h.</summary>
        public static HRESULT HRESULT_FROM_WIN32(int x) => x <= 0 ? x : unchecked((int)(((uint)x & 0x0000FFFF) | (7u << 16) | 0x80000000));

        public static HRESULT HRESULT_FROM_WIN32(uint x) => HRESULT_FROM_WIN32(unchecked((int)x));

        /// <summary>Clears a PROPVARIANT to VT_EMPTY, as the inline function in propidl.h (no DLL export).</summary>
        public static void PropVariantInit(PROPVARIANT* pvar) => Unsafe.InitBlockUnaligned(pvar, 0, (uint)sizeof(PROPVARIANT));

        public static void ThrowIfFailed(HRESULT value)
        {
            if (value.FAILED)
            {
                Marshal.ThrowExceptionForHR(value.Value);
            }
        }
    }

    public static unsafe partial class IID
    {
        /// <summary>The address of the interface id of <typeparamref name="T"/>.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Guid* Get<T>() where T : unmanaged, INativeGuid => T.NativeGuid;
    }

    /// <summary>A COM status code.</summary>
    public readonly partial struct HRESULT : IComparable, IComparable<HRESULT>, IEquatable<HRESULT>, IFormattable
    {
        public readonly int Value;

        public HRESULT(int value)
        {
            Value = value;
        }

        public bool SUCCEEDED => Value >= 0;

        public bool FAILED => Value < 0;

        public static bool operator ==(HRESULT left, HRESULT right) => left.Value == right.Value;
        public static bool operator !=(HRESULT left, HRESULT right) => left.Value != right.Value;
        public static bool operator <(HRESULT left, HRESULT right) => left.Value < right.Value;
        public static bool operator <=(HRESULT left, HRESULT right) => left.Value <= right.Value;
        public static bool operator >(HRESULT left, HRESULT right) => left.Value > right.Value;
        public static bool operator >=(HRESULT left, HRESULT right) => left.Value >= right.Value;

        public static implicit operator HRESULT(int value) => new HRESULT(value);
        public static implicit operator int(HRESULT value) => value.Value;
        public static explicit operator HRESULT(uint value) => new HRESULT(unchecked((int)value));
        public static explicit operator uint(HRESULT value) => unchecked((uint)value.Value);

        /// <summary>
        /// A null obj throws ArgumentException in this stub, while the real TerraFX HRESULT, like
        /// Int32.CompareTo(object) in the base library, returns 1 for null and throws only for an
        /// object of another type.
        /// </summary>
        public int CompareTo(object obj) => obj is HRESULT other ? CompareTo(other) : throw new ArgumentException("obj is not an instance of HRESULT.");
        public int CompareTo(HRESULT other) => Value.CompareTo(other.Value);
        public override bool Equals(object obj) => obj is HRESULT other && Equals(other);
        public bool Equals(HRESULT other) => Value == other.Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => "0x" + Value.ToString("X8");
        public string ToString(string format, IFormatProvider formatProvider) => Value.ToString(format, formatProvider);
    }

    /// <summary>The Win32 4-byte boolean.</summary>
    public readonly partial struct BOOL : IComparable, IComparable<BOOL>, IEquatable<BOOL>, IFormattable
    {
        public readonly int Value;

        public BOOL(int value)
        {
            Value = value;
        }

        public static BOOL FALSE => new BOOL(0);
        public static BOOL TRUE => new BOOL(1);

        public static bool operator ==(BOOL left, BOOL right) => left.Value == right.Value;
        public static bool operator !=(BOOL left, BOOL right) => left.Value != right.Value;
        public static bool operator true(BOOL value) => value.Value != 0;
        public static bool operator false(BOOL value) => value.Value == 0;
        public static BOOL operator !(BOOL value) => new BOOL(value.Value == 0 ? 1 : 0);

        public static implicit operator bool(BOOL value) => value.Value != 0;
        public static implicit operator BOOL(bool value) => new BOOL(value ? 1 : 0);
        public static implicit operator BOOL(int value) => new BOOL(value);
        public static implicit operator int(BOOL value) => value.Value;
        public static explicit operator uint(BOOL value) => unchecked((uint)value.Value);
        public static explicit operator WPARAM(BOOL value) => new WPARAM(unchecked((nuint)value.Value));
        public static explicit operator byte(BOOL value) => unchecked((byte)value.Value);

        /// <summary>
        /// A null obj throws ArgumentException in this stub, while the real TerraFX BOOL, like
        /// Int32.CompareTo(object) in the base library, returns 1 for null and throws only for an
        /// object of another type.
        /// </summary>
        public int CompareTo(object obj) => obj is BOOL other ? CompareTo(other) : throw new ArgumentException("obj is not an instance of BOOL.");
        public int CompareTo(BOOL other) => Value.CompareTo(other.Value);
        public override bool Equals(object obj) => obj is BOOL other && Equals(other);
        public bool Equals(BOOL other) => Value == other.Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public string ToString(string format, IFormatProvider formatProvider) => Value.ToString(format, formatProvider);
    }

    /// <summary>A pointer-sized message parameter.</summary>
    public readonly unsafe partial struct LPARAM : IEquatable<LPARAM>
    {
        public readonly nint Value;

        public LPARAM(nint value)
        {
            Value = value;
        }

        public static bool operator ==(LPARAM left, LPARAM right) => left.Value == right.Value;
        public static bool operator !=(LPARAM left, LPARAM right) => left.Value != right.Value;
        public static implicit operator LPARAM(nint value) => new LPARAM(value);
        public static implicit operator nint(LPARAM value) => value.Value;
        public static implicit operator LPARAM(int value) => new LPARAM(value);
        public static explicit operator int(LPARAM value) => (int)value.Value;
        public static explicit operator LPARAM(void* value) => new LPARAM((nint)value);
        public static explicit operator void*(LPARAM value) => (void*)value.Value;
        public static explicit operator LPARAM(long value) => new LPARAM((nint)value);
        public static explicit operator long(LPARAM value) => value.Value;
        public static explicit operator uint(LPARAM value) => unchecked((uint)value.Value);
        public override bool Equals(object obj) => obj is LPARAM other && Equals(other);
        public bool Equals(LPARAM other) => Value == other.Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    /// <summary>A pointer-sized unsigned message parameter.</summary>
    public readonly unsafe partial struct WPARAM : IEquatable<WPARAM>
    {
        public readonly nuint Value;

        public WPARAM(nuint value)
        {
            Value = value;
        }

        public static bool operator ==(WPARAM left, WPARAM right) => left.Value == right.Value;
        public static bool operator !=(WPARAM left, WPARAM right) => left.Value != right.Value;
        public static implicit operator WPARAM(nuint value) => new WPARAM(value);
        public static implicit operator nuint(WPARAM value) => value.Value;
        public static implicit operator WPARAM(uint value) => new WPARAM(value);
        public static explicit operator WPARAM(int value) => new WPARAM(unchecked((nuint)value));
        public static explicit operator uint(WPARAM value) => (uint)value.Value;
        public static explicit operator int(WPARAM value) => unchecked((int)value.Value);
        public static explicit operator WPARAM(nint value) => new WPARAM(unchecked((nuint)value));
        public static explicit operator nint(WPARAM value) => unchecked((nint)value.Value);
        public static explicit operator WPARAM(void* value) => new WPARAM((nuint)value);
        public static explicit operator void*(WPARAM value) => (void*)value.Value;
        public static explicit operator ulong(WPARAM value) => value.Value;
        public override bool Equals(object obj) => obj is WPARAM other && Equals(other);
        public bool Equals(WPARAM other) => Value == other.Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    /// <summary>A pointer-sized message result.</summary>
    public readonly unsafe partial struct LRESULT : IEquatable<LRESULT>
    {
        public readonly nint Value;

        public LRESULT(nint value)
        {
            Value = value;
        }

        public static bool operator ==(LRESULT left, LRESULT right) => left.Value == right.Value;
        public static bool operator !=(LRESULT left, LRESULT right) => left.Value != right.Value;
        public static implicit operator LRESULT(nint value) => new LRESULT(value);
        public static implicit operator nint(LRESULT value) => value.Value;
        public static implicit operator LRESULT(int value) => new LRESULT(value);
        public static explicit operator int(LRESULT value) => (int)value.Value;
        public static explicit operator LRESULT(void* value) => new LRESULT((nint)value);
        public static explicit operator void*(LRESULT value) => (void*)value.Value;
        public override bool Equals(object obj) => obj is LRESULT other && Equals(other);
        public bool Equals(LRESULT other) => Value == other.Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    /// <summary>64-bit signed integer as the Win32 union (winnt.h).</summary>
    [StructLayout(LayoutKind.Explicit)]
    public partial struct LARGE_INTEGER
    {
        [FieldOffset(0)] public uint LowPart;
        [FieldOffset(4)] public int HighPart;
        [FieldOffset(0)] public long QuadPart;
    }

    /// <summary>64-bit unsigned integer as the Win32 union (winnt.h).</summary>
    [StructLayout(LayoutKind.Explicit)]
    public partial struct ULARGE_INTEGER
    {
        [FieldOffset(0)] public uint LowPart;
        [FieldOffset(4)] public uint HighPart;
        [FieldOffset(0)] public ulong QuadPart;
    }

    /// <summary>Counted byte buffer (wtypes.h).</summary>
    public unsafe partial struct BLOB
    {
        public uint cbSize;
        public byte* pBlobData;
    }

    /// <summary>
    /// The tagged value of propidlbase.h: the 8-byte header (vt and three reserved words) and the
    /// value union, 16 bytes on 64-bit (24 in all). Only the union's members the program reads.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public unsafe partial struct PROPVARIANT
    {
        [FieldOffset(0)] public ushort vt;
        [FieldOffset(2)] public ushort wReserved1;
        [FieldOffset(4)] public ushort wReserved2;
        [FieldOffset(6)] public ushort wReserved3;
        [FieldOffset(8)] public sbyte cVal;
        [FieldOffset(8)] public byte bVal;
        [FieldOffset(8)] public short iVal;
        [FieldOffset(8)] public ushort uiVal;
        [FieldOffset(8)] public int lVal;
        [FieldOffset(8)] public uint ulVal;
        [FieldOffset(8)] public int intVal;
        [FieldOffset(8)] public uint uintVal;
        [FieldOffset(8)] public LARGE_INTEGER hVal;
        [FieldOffset(8)] public ULARGE_INTEGER uhVal;
        [FieldOffset(8)] public float fltVal;
        [FieldOffset(8)] public double dblVal;
        [FieldOffset(8)] public short boolVal;
        [FieldOffset(8)] public int scode;
        [FieldOffset(8)] public double date;
        [FieldOffset(8)] public char* bstrVal;
        [FieldOffset(8)] public sbyte* pszVal;
        [FieldOffset(8)] public char* pwszVal;
        [FieldOffset(8)] public IUnknown* punkVal;
        [FieldOffset(8)] public IStream* pStream;
        [FieldOffset(8)] public Guid* puuid;
        [FieldOffset(8)] public BLOB blob;
        [FieldOffset(8)] public void* parray;
        [FieldOffset(8)] public void* byref;
        [FieldOffset(8)] public CY cyVal;
        [FieldOffset(8)] public FILETIME filetime;
        [FieldOffset(8)] public CAC cac;
        [FieldOffset(8)] public CAUB caub;
        [FieldOffset(8)] public CAI cai;
        [FieldOffset(8)] public CAUI caui;
        [FieldOffset(8)] public CAL cal;
        [FieldOffset(8)] public CAUL caul;
        [FieldOffset(8)] public CAH cah;
        [FieldOffset(8)] public CAUH cauh;
        [FieldOffset(8)] public CAFLT caflt;
        [FieldOffset(8)] public CADBL cadbl;
        [FieldOffset(8)] public CABOOL cabool;
        [FieldOffset(8)] public CACLSID cauuid;
        [FieldOffset(8)] public CALPSTR calpstr;
        [FieldOffset(8)] public CALPWSTR calpwstr;
    }

    /// <summary>The automation VARIANT of oaidl.h, read with the same header and value layout.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public unsafe partial struct VARIANT
    {
        [FieldOffset(0)] public ushort vt;
        [FieldOffset(2)] public ushort wReserved1;
        [FieldOffset(4)] public ushort wReserved2;
        [FieldOffset(6)] public ushort wReserved3;
        [FieldOffset(8)] public long llVal;
        [FieldOffset(8)] public int lVal;
        [FieldOffset(8)] public byte bVal;
        [FieldOffset(8)] public short iVal;
        [FieldOffset(8)] public float fltVal;
        [FieldOffset(8)] public double dblVal;
        [FieldOffset(8)] public short boolVal;
        [FieldOffset(8)] public char* bstrVal;
        [FieldOffset(8)] public IUnknown* punkVal;
        [FieldOffset(8)] public void* byref;
        [FieldOffset(8)] public uint ulVal;
        [FieldOffset(8)] public int intVal;
        [FieldOffset(8)] public uint uintVal;
        [FieldOffset(16)] private nint recordInfo;
    }

    /// <summary>
    /// Owning COM pointer (the shape of WRL's ComPtr): releases its reference on Dispose.
    /// </summary>
    public unsafe struct ComPtr<T> : IDisposable
        where T : unmanaged, IUnknown.Interface
    {
        internal T* ptr_;

        public ComPtr(T* other)
        {
            ptr_ = other;
            InternalAddRef();
        }

        public ComPtr(ComPtr<T> other)
            : this(other.ptr_)
        {
        }

        public static implicit operator ComPtr<T>(T* other) => new ComPtr<T>(other);

        public static implicit operator T*(ComPtr<T> other) => other.Get();

        public readonly HRESULT As<U>(ComPtr<U>* p)
            where U : unmanaged, IUnknown.Interface, INativeGuid
        {
            return ((IUnknown*)ptr_)->QueryInterface(U.NativeGuid, (void**)p->ReleaseAndGetAddressOf());
        }

        public readonly HRESULT As<U>(ref ComPtr<U> other)
            where U : unmanaged, IUnknown.Interface, INativeGuid
        {
            U* ptr;
            HRESULT result = ((IUnknown*)ptr_)->QueryInterface(U.NativeGuid, (void**)&ptr);
            other.Attach(ptr);
            return result;
        }

        public readonly HRESULT AsIID(Guid* riid, ComPtr<IUnknown>* p)
        {
            return ((IUnknown*)ptr_)->QueryInterface(riid, (void**)p->ReleaseAndGetAddressOf());
        }

        public void Attach(T* other)
        {
            if (ptr_ != null)
            {
                var @ref = ((IUnknown*)ptr_)->Release();
                Debug.Assert((@ref != 0) || (ptr_ != other));
            }

            ptr_ = other;
        }

        public readonly HRESULT CopyTo(T** ptr)
        {
            InternalAddRef();
            *ptr = ptr_;
            return 0;
        }

        public readonly HRESULT CopyTo<U>(U** ptr)
            where U : unmanaged, INativeGuid
        {
            return ((IUnknown*)ptr_)->QueryInterface(U.NativeGuid, (void**)ptr);
        }

        public readonly HRESULT CopyTo(Guid* riid, void** ptr)
        {
            return ((IUnknown*)ptr_)->QueryInterface(riid, ptr);
        }

        public T* Detach()
        {
            T* ptr = ptr_;
            ptr_ = null;
            return ptr;
        }

        public void Dispose()
        {
            T* pointer = ptr_;

            if (pointer != null)
            {
                ptr_ = null;
                _ = ((IUnknown*)pointer)->Release();
            }
        }

        public readonly T* Get() => ptr_;

        /// <summary>
        /// The address of the held pointer itself. Readonly, so that on a <c>using var</c> local
        /// (a readonly variable) it still gives the variable's address, not a defensive copy's.
        /// </summary>
        public readonly T** GetAddressOf() => (T**)Unsafe.AsPointer(ref Unsafe.AsRef(in this));

        /// <summary>The same address as <see cref="GetAddressOf"/>, typed as <c>void**</c>.</summary>
        public readonly void** GetVoidAddressOf() => (void**)GetAddressOf();

        [UnscopedRef]
        public readonly ref T* GetPinnableReference() => ref Unsafe.AsRef(in this).ptr_;

        /// <summary>
        /// The address of the held pointer as the out parameter of a function that creates or
        /// queries an interface (the <c>operator&amp;</c> of the C++ ComPtr): the reference held
        /// now is released first, and the result converts to <c>IUnknown**</c> or <c>void**</c>.
        /// </summary>
        public readonly ComPtrRef<T> AsPointerRef() => new ComPtrRef<T>(Unsafe.AsRef(in this).ReleaseAndGetAddressOf());

        /// <summary>
        /// As <see cref="AsPointerRef"/>, typed as the <c>void**</c> that QueryInterface takes.
        /// </summary>
        public readonly void** AsVoidPointerRef() => (void**)Unsafe.AsRef(in this).ReleaseAndGetAddressOf();

        public T** ReleaseAndGetAddressOf()
        {
            _ = InternalRelease();
            return GetAddressOf();
        }

        public uint Reset() => InternalRelease();

        public void Swap(ComPtr<T>* r)
        {
            T* tmp = ptr_;
            ptr_ = r->ptr_;
            r->ptr_ = tmp;
        }

        public void Swap(ref ComPtr<T> other)
        {
            T* tmp = ptr_;
            ptr_ = other.ptr_;
            other.ptr_ = tmp;
        }

        private readonly void InternalAddRef()
        {
            T* temp = ptr_;

            if (temp != null)
            {
                _ = ((IUnknown*)temp)->AddRef();
            }
        }

        private uint InternalRelease()
        {
            uint @ref = 0;
            T* temp = ptr_;

            if (temp != null)
            {
                ptr_ = null;
                @ref = ((IUnknown*)temp)->Release();
            }

            return @ref;
        }
    }

    /// <summary>
    /// The address of a <see cref="ComPtr{T}"/>'s pointer, from <see cref="ComPtr{T}.AsPointerRef"/>,
    /// for the out parameter of a creating function whose pointer-to-pointer type is not the
    /// interface's own.
    /// </summary>
    public readonly unsafe struct ComPtrRef<T>
        where T : unmanaged, IUnknown.Interface
    {
        private readonly T** pointer;

        public ComPtrRef(T** pointer)
        {
            this.pointer = pointer;
        }

        public static implicit operator IUnknown**(ComPtrRef<T> value) => (IUnknown**)value.pointer;

        public static implicit operator void**(ComPtrRef<T> value) => (void**)value.pointer;
    }

    file static class Debug
    {
        [System.Diagnostics.Conditional("DEBUG")]
        public static void Assert(bool condition) => System.Diagnostics.Debug.Assert(condition);
    }
}

namespace TerraFX.Interop.DirectX
{
    /// <summary>Colour with four float channels (D3DCOLORVALUE, D2D1_COLOR_F of the headers).</summary>
    public partial struct DXGI_RGBA
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public DXGI_RGBA(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
