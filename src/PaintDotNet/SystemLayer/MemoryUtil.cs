/*
 * Wraps Windows memory calls: a system memory status query, process-heap allocation through
 * Allocate and Free, and VirtualAlloc allocation through AllocateLarge and FreeLarge. Each
 * allocation reports its size to the GC as memory pressure, and the matching free removes it.
 * Blocks must go back to the free method of the same pair. FreeLarge trusts the caller's byte
 * count, so that count must match the one given to AllocateLarge, or the pressure will not
 * balance.
 */
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer
{
    internal static class MemoryUtil
    {
        private unsafe static GlobalMemoryStatus GetGlobalStatus()
        {
            MEMORYSTATUSEX status = default;
            // GlobalMemoryStatusEx rejects the structure unless dwLength holds its size, so this
            // must be set before the call.
            status.dwLength = (uint)sizeof(MEMORYSTATUSEX);

            if (GlobalMemoryStatusEx(&status) == FALSE)
            {
                int lastError = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(GlobalMemoryStatusEx)} returned FALSE", lastError);
            }

            return new GlobalMemoryStatus(in status);
        }

        /// <summary>
        /// Each read calls the API again, so every access returns a fresh snapshot rather than a
        /// cached one.
        /// </summary>
        internal static GlobalMemoryStatus GlobalStatus => GetGlobalStatus();

        /// <summary>
        /// The process heap handle is fetched once, when the type is initialized, and both Allocate
        /// and Free use it; a block freed through a different heap would fail.
        /// </summary>
        private static readonly HANDLE hHeap = GetProcessHeap();

        internal unsafe static nint Allocate(ulong bytes, bool zeroFill = true)
        {
            void* pBlock;

            try
            {
                nuint nuBytes = (nuint)bytes;

                // HEAP_ZERO_MEMORY makes the heap clear the block; without it, the contents are
                // undefined.
                uint dwFlags =
                    zeroFill
                    ? HEAP_ZERO_MEMORY
                    : 0u;

                pBlock = HeapAlloc(hHeap, dwFlags, nuBytes);
            }
            catch (OverflowException ex)
            {
                throw new OutOfMemoryException($"Overflow while trying to allocate {bytes:N0} bytes", ex);
            }

            // HeapAlloc is called without HEAP_GENERATE_EXCEPTIONS, so it reports failure by
            // returning null, which is turned into OutOfMemoryException here.
            if (pBlock == null)
            {
                throw new OutOfMemoryException($"HeapAlloc returned a null pointer while trying to allocate {bytes:N0} bytes");
            }

            // A zero-byte request adds no pressure, matching the positive-only check in Free.
            if (bytes > 0)
            {
                GCUtil.AddMemoryPressure((long)bytes);
            }

            return (nint)pBlock;
        }

        internal unsafe static nint AllocateLarge(ulong bytes, bool zeroFill)
        {
            try
            {
                // The checked conversion raises OverflowException when bytes exceeds the pointer
                // width, for example above 4 GiB in a 32-bit process; the catch below turns it
                // into OutOfMemoryException.
                nuint nuBytes = checked((nuint)bytes);

                // MEM_COMMIT reserves and commits the range in one step, and the pages are
                // readable and writable.
                void* pMemory = VirtualAlloc(null, nuBytes, MEM_COMMIT, PAGE_READWRITE);

                if (pMemory == null)
                {
                    throw new OutOfMemoryException($"VirtualAlloc returned a null pointer, bytes = {bytes:N0}");
                }

                if (bytes > 0)
                {
                    GCUtil.AddMemoryPressure((long)bytes);
                }

                return (nint)pMemory;
            }
            catch (OverflowException ex)
            {
                throw new OutOfMemoryException($"Caught an overflow exception, bytes={bytes:N}, zeroFill={zeroFill}", ex);
            }
        }

        internal unsafe static void Free(IntPtr block)
        {
            // The size must be read before HeapFree, because the block is gone afterward; it is
            // used to remove exactly the pressure that was added.
            long thisBlockBytes = unchecked((long)HeapSize(hHeap, 0, (void*)block));

            void* pBlock = (void*)block;

            if (!TerraFX.Interop.Windows.Windows.HeapFree(hHeap, dwFlags: 0, pBlock))
            {
                int lastError = Marshal.GetLastSystemError();
                throw new InvalidOperationException($"HeapFree returned an error: {lastError}");
            }

            if (thisBlockBytes > 0) // don't set the GC pressure to a negative value. if we can't get the heap size, thisBlockBytes will be < 0.
            {
                GCUtil.RemoveMemoryPressure(thisBlockBytes);
            }
        }

        internal unsafe static void FreeLarge(nint block, ulong bytes)
        {
                void* pMemory = (void*)block;
                // MEM_RELEASE requires a size of 0 and the base address returned by VirtualAlloc,
                // and it frees the whole region at once.
                bool freeResult = VirtualFree(pMemory, 0, MEM_RELEASE) != FALSE;

                if (!freeResult)
                {
                    int lastError = Marshal.GetLastSystemError();
                    throw new InvalidOperationException($"VirtualFree returned an error: {lastError}");
                }

                // The pressure removed here comes from the caller's count, not from the OS.
                if (bytes > 0)
                {
                    GCUtil.RemoveMemoryPressure((long)bytes);
                }
        }

    }
}
