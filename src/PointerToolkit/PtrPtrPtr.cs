#pragma warning disable 660
#pragma warning disable 661
namespace PointerToolkit
{
    using System;
    using System.Runtime.CompilerServices;
    /// <summary>An opaque version of void***/// </summary>
    public readonly unsafe struct PtrPtrPtr : IEquatable<PtrPtrPtr>, IComparable<PtrPtrPtr>, IFormattable
    {
        /// <summary>
        /// This single pointer-sized field must stay the only field. The Unsafe.As conversions
        /// below reinterpret the whole struct as one pointer or native integer, so adding a field
        /// would change its size and break them.
        /// </summary>
        private readonly void*** p;
        /// <summary>Internal use only.</summary>
        private PtrPtrPtr(void*** p)
        {
            this.p = p;
        }
        /// <summary>Returns the wrapped pointer.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void*** Get()
        {
            return p;
        }
        /// <summary>Formats the value of this instance using the specified format and the formatting conventions of the current culture. </summary>
        /// <returns>A String containing the value of this instance, formatted as specified by the <paramref name="format" /> and <paramref name="formatProvider" /> parameters.</returns>
        /// <param name="formatProvider">The format provider to use to format the value, or null to obtain the numeric format information from the current locale setting of the operating system.</param>
        /// <param name="format">A numeric format string. See Remarks.</param>
        /// <remarks>If <paramref name="format" /> is null or an empty string (""), the return value of this instance is formatted with the "G" format specifier (general format).
        /// If <paramref name="formatProvider" /> is null, the string representation of the return value of the current PtrPtrPtr is determined by the current culture.</remarks>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The caller's format is applied to the unsigned address, so "X" gives unpadded hex
            // and a null format gives decimal.
            return ((nuint)p).ToString(format, formatProvider);
        }
        /// <summary>Compares an instance of a pointer to a specified PtrPtrPtr.</summary>
        /// <returns>A signed number indicating the relative positions of this instance and <paramref name="other" />.</returns>
        /// <param name="other">A <see cref="PtrPtrPtr" /> to compare to the value of the current instance.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int CompareTo(PtrPtrPtr other)
        {
            // This orders by the signed value of the address, while the <, >, <= and >= operators
            // compare unsigned values. For an address with the top bit set the two can disagree,
            // so sorting with CompareTo may not match the operators.
            return ((nint)p).CompareTo((nint)other);
        }
        /// <summary>Returns a value indicating whether this instance is equal to a specified <see cref="T:System.Object" />.</summary>
        /// <returns>true if <paramref name="other" /> is an instance of <see cref="PtrPtrPtr" /> and if it is equal to this instance; otherwise, false.</returns>
        /// <param name="other">An object to compare to this instance.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object other)
        {
            // The pattern variable p hides the field, so the field must be reached as this.p.
            // Renaming either of them could silently compare the argument with itself.
            return other is PtrPtrPtr p && this.p == p.p;
        }
        /// <summary>Check equality between this <see cref="PtrPtrPtr" /> and other <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(PtrPtrPtr other)
        {
            return p == other.p;
        }
        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode()
        {
            // The hash is taken from the same address value that Equals compares, so equal
            // instances always hash alike.
            return ((nint)p).GetHashCode();
        }
        /// <summary>Converts the numeric value of this instance to its equivalent hexadecimal string representation.</summary>
        /// <returns>The hexadecimal string representation of this instance.</returns>
        public override string ToString()
        {
            // The address is formatted as unsigned so high addresses never appear with a minus
            // sign.
            var ptr = (nuint)p;
            // The output is zero-padded to the full pointer width: 8 hex digits for 4-byte
            // pointers and 16 for 8-byte ones. On 64-bit, 0x1000 prints as 0000000000001000.
            return ptr.ToString(sizeof(nint) == 4 ? "X8" : "X16");
        }
        /// <summary>Converts a pointer to a <see cref="PtrPtrPtr" />.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator PtrPtrPtr(void* p)
        {
            return UnsafePtr.As<PtrPtrPtr>(ref p);
        }
        /// <summary>Converts a pointer to a <see cref="PtrPtrPtr" />.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator PtrPtrPtr(void** p)
        {
            return UnsafePtr.As<PtrPtrPtr>(ref p);
        }
        /// <summary>Converts a pointer to a <see cref="PtrPtrPtr" />.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator PtrPtrPtr(void*** p)
        {
            // This is implicit because void*** is exactly the wrapped type, so no information or
            // meaning changes.
            return UnsafePtr.As<PtrPtrPtr>(ref p);
        }
        /// <summary>Reinterprets a <see cref="Ptr" /> as a <see cref="PtrPtrPtr" />.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator PtrPtrPtr(Ptr ptr)
        {
            // This reinterprets the bits of Ptr without conversion, which relies on Ptr being
            // exactly one pointer wide.
            return Unsafe.As<Ptr, PtrPtrPtr>(ref ptr);
        }
        /// <summary>Reinterprets a <see cref="PtrPtr" /> as a <see cref="PtrPtrPtr" />.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator PtrPtrPtr(PtrPtr ptr)
        {
            // This reinterprets PtrPtr bit for bit, with the same single-pointer size requirement
            // as the Ptr conversion.
            return Unsafe.As<PtrPtr, PtrPtrPtr>(ref ptr);
        }
        /// <summary>Converts a native integer to a <see cref="PtrPtrPtr" />.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator PtrPtrPtr(nint intPtr)
        {
            // The integer's bits become the address unchanged, so a negative value maps to a high
            // address.
            return Unsafe.As<nint, PtrPtrPtr>(ref intPtr);
        }
        /// <summary>Converts a <see cref="PtrPtrPtr" /> to a native integer.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator nint(PtrPtrPtr ptr)
        {
            // This returns the raw address as a signed value, so addresses at or above the
            // midpoint of the address space come out negative.
            return Unsafe.As<PtrPtrPtr, nint>(ref ptr);
        }
        /// <summary>Converts a native unsigned integer to a <see cref="PtrPtrPtr" />.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator PtrPtrPtr(nuint intPtr)
        {
            return Unsafe.As<nuint, PtrPtrPtr>(ref intPtr);
        }
        /// <summary>Converts a <see cref="PtrPtrPtr" /> to a native unsigned integer.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator nuint(PtrPtrPtr ptr)
        {
            // This returns the same bits as the nint conversion, read as unsigned.
            return Unsafe.As<PtrPtrPtr, nuint>(ref ptr);
        }
        /// <summary>Converts a <see cref="PtrPtrPtr" /> to a pointer.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator void*(PtrPtrPtr ptr)
        {
            return ptr.p;
        }
        /// <summary>Converts a <see cref="PtrPtrPtr" /> to a pointer.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator void**(PtrPtrPtr ptr)
        {
            // This is explicit because it changes the level of indirection, unlike the implicit
            // conversions to void* and void***.
            return (void**)ptr.p;
        }
        /// <summary>Converts a <see cref="PtrPtrPtr" /> to a pointer.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator void***(PtrPtrPtr ptr)
        {
            return ptr.p;
        }
        /// <summary>Check equality between two <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(PtrPtrPtr ptr1, PtrPtrPtr ptr3)
        {
            return ptr1.p == ptr3.p;
        }
        /// <summary>Check inequality between two <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(PtrPtrPtr ptr1, PtrPtrPtr ptr3)
        {
            return ptr1.p != ptr3.p;
        }
        /// <summary>Compares two <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator >(PtrPtrPtr ptr1, PtrPtrPtr ptr2)
        {
            // Comparisons go through nuint, so addresses are ordered as unsigned numbers. On
            // 64-bit, 0x8000000000000000 counts as greater than 0x1000.
            return (nuint)ptr1.p > (nuint)ptr2.p;
        }
        /// <summary>Compares two <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator <(PtrPtrPtr ptr1, PtrPtrPtr ptr2)
        {
            return (nuint)ptr1.p < (nuint)ptr2.p;
        }
        /// <summary>Compares two <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator >=(PtrPtrPtr ptr1, PtrPtrPtr ptr2)
        {
            return (nuint)ptr1.p >= (nuint)ptr2.p;
        }
        /// <summary>Compares two <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator <=(PtrPtrPtr ptr1, PtrPtrPtr ptr2)
        {
            return (nuint)ptr1.p <= (nuint)ptr2.p;
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(PtrPtrPtr ptr, int count)
        {
            // Adding to a void*** scales count by sizeof(void**) automatically. With 8-byte
            // pointers, +3 moves the address by 24 bytes.
            return (PtrPtrPtr)(ptr.p + count);
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(int count, PtrPtrPtr ptr)
        {
            // The byte offset is computed by hand here, so it must multiply by sizeof(void**) to
            // stay in step with the pointer + int overload.
            return (PtrPtrPtr)((nint)count * sizeof(void**) + (nint)ptr.p);
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(PtrPtrPtr ptr, long count)
        {
            // The product is formed in long and then cast to nint, which keeps only the low 32
            // bits in a 32-bit process.
            return (PtrPtrPtr)((nint)ptr.p + (nint)(count * sizeof(void**)));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(long count, PtrPtrPtr ptr)
        {
            return (PtrPtrPtr)((nint)(count * sizeof(void**)) + (nint)ptr.p);
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(PtrPtrPtr ptr, nint count)
        {
            return (PtrPtrPtr)((nint)ptr.p + count * sizeof(void**));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(nint count, PtrPtrPtr ptr)
        {
            return (PtrPtrPtr)(count * sizeof(void**) + (nint)ptr.p);
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(PtrPtrPtr ptr, uint count)
        {
            // Widening to long before multiplying keeps uint.MaxValue * 8 from wrapping in 32
            // bits. The later cast to nint still truncates on a 32-bit process.
            return (PtrPtrPtr)((nint)ptr.p + (nint)(count * sizeof(void**)));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(uint count, PtrPtrPtr ptr)
        {
            return (PtrPtrPtr)((nint)(count * sizeof(void**)) + (nint)ptr.p);
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(PtrPtrPtr ptr, ulong count)
        {
            // This is unsigned arithmetic throughout, so an oversized count wraps around modulo
            // the native word size instead of failing.
            return (PtrPtrPtr)((nuint)ptr.p + (nuint)(count * (ulong)sizeof(void**)));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(ulong count, PtrPtrPtr ptr)
        {
            return (PtrPtrPtr)((nuint)(count * (ulong)sizeof(void**)) + (nuint)ptr.p);
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(PtrPtrPtr ptr, nuint count)
        {
            // The count is already native-sized here, so the multiplication wraps at the word size
            // with no widening step.
            return (PtrPtrPtr)((nuint)ptr.p + count * (nuint)sizeof(void**));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator +(nuint count, PtrPtrPtr ptr)
        {
            return (PtrPtrPtr)(count * (nuint)sizeof(void**) + (nuint)ptr.p);
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator -(PtrPtrPtr ptr, int count)
        {
            // As with addition, the count is scaled by sizeof(void**). With 8-byte pointers, -2
            // moves the address back 16 bytes.
            return (PtrPtrPtr)(ptr.p - count);
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator -(PtrPtrPtr ptr, long count)
        {
            return (PtrPtrPtr)((nint)ptr.p - (nint)(count * sizeof(void**)));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator -(PtrPtrPtr ptr, nint count)
        {
            return (PtrPtrPtr)((nint)ptr.p - count * sizeof(void**));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator -(PtrPtrPtr ptr, uint count)
        {
            // The count is widened to long before scaling, for the same reason as the uint
            // addition, and is then subtracted as a signed native offset.
            return (PtrPtrPtr)((nint)ptr.p - (nint)(count * sizeof(void**)));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator -(PtrPtrPtr ptr, ulong count)
        {
            // An unsigned subtraction that goes below zero wraps to a high address rather than
            // throwing.
            return (PtrPtrPtr)((nuint)ptr.p - (nuint)(count * (ulong)sizeof(void**)));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PtrPtrPtr operator -(PtrPtrPtr ptr, nuint count)
        {
            return (PtrPtrPtr)((nuint)ptr.p - count * (nuint)sizeof(void**));
        }
        /// <summary>Provides pointer arithmetic for <see cref="PtrPtrPtr" /></summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long operator -(PtrPtrPtr ptr1, PtrPtrPtr ptr2)
        {
            // C# subtracts two void*** values as a byte difference divided by sizeof(void**),
            // giving an element count rather than bytes. With 8-byte pointers, addresses 24 bytes
            // apart give 3.
            return ptr1.p - ptr2.p;
        }
    }
}
