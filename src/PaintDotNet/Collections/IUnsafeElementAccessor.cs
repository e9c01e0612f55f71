#nullable enable

using System;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Reads and writes elements of type T at raw addresses, and copies runs of them between
    /// managed arrays and unmanaged memory; each element takes SizeOfElement bytes.
    /// </summary>
    public interface IUnsafeElementAccessor<T>
    {
        Type ElementType { get; }

        int SizeOfElement { get; }

        /// <summary>
        /// Copies length elements of src, starting at srcIndex, to pDst.
        /// </summary>
        unsafe void CopyElements(void* pDst, T[] src, int srcIndex, int length);

        /// <summary>
        /// Copies length elements from pSrc into dst, starting at dstIndex.
        /// </summary>
        unsafe void CopyElements(T[] dst, int dstIndex, void* pSrc, int length);

        unsafe T ReadElement(void* pSrc);

        /// <summary>
        /// Copies one element from pSrc to pDst.
        /// </summary>
        unsafe void WriteElement(void* pDst, void* pSrc);

        unsafe void WriteElement(void* pDst, T srcValue);
    }
}
