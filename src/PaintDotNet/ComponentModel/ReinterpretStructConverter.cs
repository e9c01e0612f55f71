/*
 * Converts between two unmanaged struct types by reading the bytes of one as the other, with no
 * per-field conversion. The static constructor compares the two sizes once per pair of type
 * arguments. On a mismatch, the InternalErrorException surfaces as TypeInitializationException at
 * the first use of that closed type.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;

namespace PaintDotNet.ComponentModel
{
    internal sealed class ReinterpretStructConverter<TManaged, TNative>
        : INativeStructConverter<TManaged, TNative>
        where TManaged: unmanaged
        where TNative: unmanaged
    {
        static ReinterpretStructConverter()
        {
            if (Unsafe.SizeOf<TManaged>() != Unsafe.SizeOf<TNative>())
            {
                throw new InternalErrorException($"(sizeof(TManaged) == {Unsafe.SizeOf<TManaged>()}) != (sizeof(TNative) == {Unsafe.SizeOf<TNative>()})");
            }
        }

        public unsafe TManaged FromNative(ref TNative value)
        {
            // Pinning the ref argument gives a stable address whose bytes are read as TManaged.
            // Only the sizes are checked, so the field layouts must line up for the result to mean
            // anything.
            fixed (TNative* p = &value)
            {
                TManaged* tp = (TManaged*)p;
                return *tp;
            }
        }

        public unsafe TNative ToNative(ref TManaged value)
        {
            fixed (TManaged* p = &value)
            {
                TNative* tp = (TNative*)p;
                return *tp;
            }
        }
    }
}
