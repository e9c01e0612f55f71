/*
 * Implements IUnsafeElementAccessor<int> over raw memory. It copies int ranges between managed
 * arrays and native pointers through BufferUtil.CopyElements, and it reads or writes single ints
 * through untyped pointers. The struct has no fields, so a default instance is enough and can be
 * passed by value as a generic type argument.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    public struct UnsafeInt32Accessor : IUnsafeElementAccessor<int>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyElements(void* pDst, int[] src, int srcIndex, int length)
        {
            // Pinning keeps the array fixed in place while pSrc is used. The array's full length,
            // srcIndex and length are passed along with an element size of 4.
            fixed (int* pSrc = src)
            {
                BufferUtil.CopyElements(pDst, pSrc, src.Length, srcIndex, length, SizeOfElement);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyElements(int[] dst, int dstIndex, void* pSrc, int length)
        {
            // The array is the destination here; dst.Length goes along with dstIndex and length.
            fixed (int* pDst = dst)
            {
                BufferUtil.CopyElements(pDst, dst.Length, dstIndex, pSrc, length, SizeOfElement);
            }
        }

        public Type ElementType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return typeof(int);
            }
        }

        public int SizeOfElement
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return sizeof(int);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe int ReadElement(void* pSrc)
        {
            int* pSrcT = (int*)pSrc;
            return *pSrcT;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void WriteElement(void* pDst, void* pSrc)
        {
            // Moves one whole 4-byte int, so each pointer must address at least 4 usable bytes.
            int* pSrcT = (int*)pSrc;
            int* pDstT = (int*)pDst;
            *pDstT = *pSrcT;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void WriteElement(void* pDst, int srcValue)
        {
            int* pDstT = (int*)pDst;
            *pDstT = srcValue;
        }
    }
}
