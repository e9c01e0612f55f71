/*
 * Gives native code a stable char pointer to a ReadOnlyMemory<char>. Memory backed by a string or
 * an array is pinned in place through a pooled pinned GCHandle, and any other memory is copied
 * into a zeroed native buffer. Get throws once the instance is disposed, and Dispose releases
 * whichever of the two was used.
 */
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.DirectWrite
{
    internal partial struct CDWriteTextAnalysisSourceCcw
    {
        private struct PinnedText
            : IDisposable
        {
            private GCHandleT<object> pinnedHandle;
            private NativeAlloc<char> nativeCopy;
            private unsafe char* pText;

            public unsafe PinnedText(ReadOnlyMemory<char> text)
            {
                // Adding start to a char* moves by whole chars, so it points at the slice's first
                // char; for example, start 3 lands six bytes past the string's first char.
                if (MemoryMarshal.TryGetString(text, out string? s, out int start, out int _))
                {
                    pinnedHandle = GCHandlePool.Shared.Rent<object>(s, GCHandleType.Pinned);
                    pText = (char*)pinnedHandle.AddrOfPinnedObject() + start;
                }
                else if (MemoryMarshal.TryGetArray(text, out ArraySegment<char> segment))
                {
                    // An array segment is pinned through its whole backing array, and Offset then
                    // skips to the segment's first element in the same way that start does for
                    // strings.
                    pinnedHandle = GCHandlePool.Shared.Rent<object>(segment.Array, GCHandleType.Pinned);
                    pText = (char*)pinnedHandle.AddrOfPinnedObject() + segment.Offset;
                }
                else
                {
                    // This branch covers memory that is neither a string nor an array, so the data
                    // is copied and the copy is not linked to later changes of the source.
                    nativeCopy = NativeAlloc.New<char>(text.Length, clear: true);
                    text.Span.CopyTo(nativeCopy.Span);
                    pText = nativeCopy.Get();
                }
            }

            public readonly unsafe char* Get()
            {
                // A default or disposed instance has a null pointer, which is how use after
                // disposal is detected.
                if (pText == null)
                {
                    throw new ObjectDisposedException(nameof(PinnedText));
                }

                return pText;
            }

            public unsafe void Dispose()
            {
                GCHandlePool.Shared.Return(ref pinnedHandle, GCHandleType.Pinned);
                nativeCopy.Dispose();
                // Clearing the pointer makes any later Get throw ObjectDisposedException.
                pText = null;
            }
        }
    }
}
