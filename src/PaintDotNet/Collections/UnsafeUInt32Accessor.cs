/*
 * Implements IUnsafeElementAccessor<uint> over raw memory. It copies uint ranges between arrays
 * and native pointers through BufferUtil.CopyElements, and it reads or writes single 32-bit values
 * through untyped pointers. The struct holds no state.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    public struct UnsafeUInt32Accessor : IUnsafeElementAccessor<uint>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyElements(void* pDst, uint[] src, int srcIndex, int length)
        {
            // Pins the array while pSrc is in use, and passes its length, the index, the count and
            // an element size of 4.
            fixed (uint* pSrc = src)
            {
                BufferUtil.CopyElements(pDst, pSrc, src.Length, srcIndex, length, SizeOfElement);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyElements(uint[] dst, int dstIndex, void* pSrc, int length)
        {
            fixed (uint* pDst = dst)
            {
                BufferUtil.CopyElements(pDst, dst.Length, dstIndex, pSrc, length, SizeOfElement);
            }
        }

        public Type ElementType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return typeof(uint);
            }
        }

        public int SizeOfElement
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return sizeof(uint);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint ReadElement(void* pSrc)
        {
            uint* pSrcT = (uint*)pSrc;
            return *pSrcT;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void WriteElement(void* pDst, void* pSrc)
        {
            // Writes through an int pointer. In the default unchecked context the cast keeps all
            // 32 bits, so 0xFFFFFFFF is stored as -1 and the destination bytes match the source
            // exactly.
            uint* pSrcT = (uint*)pSrc;
            int* pDstT = (int*)pDst;
            *pDstT = (int)(*pSrcT);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void WriteElement(void* pDst, uint srcValue)
        {
            // Same bit-preserving cast as above: a value of 4294967295 lands in memory as the int
            // -1.
            int* pDstT = (int*)pDst;
            *pDstT = (int)srcValue;
        }
    }
}
