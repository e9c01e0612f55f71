/*
 * Implements IUnsafeElementAccessor<byte> over raw memory. It copies byte ranges between managed
 * arrays and native pointers through BufferUtil.CopyElements, and it reads or writes single bytes
 * through untyped pointers. The struct has no fields, so a default instance works and can be
 * passed by value as a generic type argument.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    public struct UnsafeByteAccessor : IUnsafeElementAccessor<byte>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyElements(void* pDst, byte[] src, int srcIndex, int length)
        {
            // Pinning keeps the array from moving while pSrc is handed on. The array's full length
            // goes along with srcIndex and length, and SizeOfElement here is 1.
            fixed (byte* pSrc = src)
            {
                BufferUtil.CopyElements(pDst, pSrc, src.Length, srcIndex, length, SizeOfElement);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyElements(byte[] dst, int dstIndex, void* pSrc, int length)
        {
            // Same pinning as above, but in the other direction: the array is the destination, and
            // dst.Length is passed so the range can be checked against it.
            fixed (byte* pDst = dst)
            {
                BufferUtil.CopyElements(pDst, dst.Length, dstIndex, pSrc, length, SizeOfElement);
            }
        }

        public Type ElementType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return typeof(byte);
            }
        }

        public int SizeOfElement
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return sizeof(byte);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe byte ReadElement(void* pSrc)
        {
            byte* pSrcT = (byte*)pSrc;
            return *pSrcT;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void WriteElement(void* pDst, void* pSrc)
        {
            // Copies exactly one byte, so the two pointers need no particular alignment.
            byte* pSrcT = (byte*)pSrc;
            byte* pDstT = (byte*)pDst;
            *pDstT = *pSrcT;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void WriteElement(void* pDst, byte srcValue)
        {
            byte* pDstT = (byte*)pDst;
            *pDstT = srcValue;
        }
    }
}
