/*
 * Checks CWICSharedBitmap, a WIC bitmap over memory the caller owns. Writes through a lock must
 * land at the right offsets in that memory, and locks must follow the one-writer-or-many-readers
 * rule. Bad rectangles and short buffers must be refused.
 */
using PaintDotNet.RenderingInterop.Direct2DInterop;
using PointerToolkit;
using TerraFX.Interop.Windows;
using Xunit;
using static TerraFX.Interop.Windows.Windows;

namespace Editor.Tests;

public class SharedBitmapTests
{
    // WIC's 32bpp premultiplied BGRA format.
    private static unsafe IWICBitmap* Create(byte* pScan0, uint width, uint height, uint stride)
    {
        // Create returns the bitmap with one reference, and the caller releases it.
        IWICBitmap* pBitmap = null;
        HRESULT hr = CWICSharedBitmap.CreateInstance(
            null, width, height, 96.0, 96.0, new Guid("6fddc324-4e03-4bfe-b185-3d77768dc910"),
            PtrOperators.__ptr(pScan0), stride, 4, __uuidof<IWICBitmap>(), (void**)&pBitmap);
        Assert.Equal(S.S_OK, hr.Value);
        return pBitmap;
    }

    [Fact]
    public unsafe void PixelsWrittenThroughALockLandInTheCallersMemoryAndCopyBack()
    {
        // 3x2 pixels of 4 bytes over rows of 16 bytes: the last 4 bytes of each row are padding.
        byte[] memory = new byte[32];
        // The array stays pinned until the bitmap is released, because the bitmap points into it.
        fixed (byte* pScan0 = memory)
        {
            IWICBitmap* pBitmap = Create(pScan0, 3, 2, 16);

            WICRect rc = new WICRect { X = 1, Y = 1, Width = 2, Height = 1 };
            IWICBitmapLock* pLock = null;
            Assert.Equal(S.S_OK, pBitmap->Lock(&rc, (uint)WICBitmapLockFlags.WICBitmapLockWrite, &pLock).Value);
            uint size;
            byte* pData;
            Assert.Equal(S.S_OK, pLock->GetDataPointer(&size, &pData).Value);
            // Two pixels of 4 bytes give 8 bytes.
            Assert.Equal(8u, size);
            // The lock points into the caller's own memory: row 1 at 16 bytes per row plus pixel 1
            // at 4 bytes gives offset 20.
            Assert.True(pData == pScan0 + 20);
            for (int i = 0; i < 8; ++i)
            {
                pData[i] = (byte)(i + 1);
            }

            pLock->Release();

            byte[] copy = new byte[12];
            fixed (byte* pCopy = copy)
            {
                Assert.Equal(S.S_OK, pBitmap->CopyPixels(null, 12, 24, pCopy).Value);
                WICRect row = new WICRect { X = 0, Y = 1, Width = 3, Height = 1 };
                // Reads row 1 alone. Its pixel 0 was never written, so the copy starts with four
                // zeros and then holds bytes 1 to 8.
                Assert.Equal(S.S_OK, pBitmap->CopyPixels(&row, 12, 12, pCopy).Value);
            }

            Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7, 8 }, copy);
            pBitmap->Release();
        }
    }

    [Fact]
    public unsafe void AWriteLockExcludesEveryOtherLockUntilItIsReleased()
    {
        // 2 rows with a stride of 8 bytes fill 16 bytes exactly.
        byte[] memory = new byte[16];
        fixed (byte* pScan0 = memory)
        {
            IWICBitmap* pBitmap = Create(pScan0, 2, 2, 8);
            IWICBitmapLock* pRead = null;
            IWICBitmapLock* pRead2 = null;
            IWICBitmapLock* pWrite = null;

            Assert.Equal(S.S_OK, pBitmap->Lock(null, (uint)WICBitmapLockFlags.WICBitmapLockRead, &pRead).Value);
            Assert.Equal(S.S_OK, pBitmap->Lock(null, (uint)WICBitmapLockFlags.WICBitmapLockRead, &pRead2).Value);
            // Two read locks can be held together, but a write lock is refused while either is
            // held.
            Assert.Equal(WINCODEC_ERR_ALREADYLOCKED, pBitmap->Lock(null, (uint)WICBitmapLockFlags.WICBitmapLockWrite, &pWrite).Value);
            pRead->Release();
            pRead2->Release();

            Assert.Equal(S.S_OK, pBitmap->Lock(null, (uint)WICBitmapLockFlags.WICBitmapLockWrite, &pWrite).Value);
            // While the write lock is held, even a read lock is refused.
            Assert.Equal(WINCODEC_ERR_ALREADYLOCKED, pBitmap->Lock(null, (uint)WICBitmapLockFlags.WICBitmapLockRead, &pRead).Value);
            pWrite->Release();

            // A rectangle past the bitmap and a buffer short of the last row are refused.
            WICRect outside = new WICRect { X = 1, Y = 0, Width = 2, Height = 1 };
            // X 1 plus width 2 reaches column 3, past the bitmap's 2 columns.
            Assert.Equal(E.E_INVALIDARG, pBitmap->Lock(&outside, (uint)WICBitmapLockFlags.WICBitmapLockRead, &pRead).Value);
            byte* buffer = stackalloc byte[15];
            // Two rows at stride 8 need 16 bytes, and only 15 are offered.
            Assert.Equal(HRESULT.WINCODEC_ERR_INSUFFICIENTBUFFER, pBitmap->CopyPixels(null, 8, 15, buffer).Value);
            pBitmap->Release();
        }
    }
}
