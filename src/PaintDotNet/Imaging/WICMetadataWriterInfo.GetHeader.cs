using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal partial class WICMetadataWriterInfo
{
    /// <summary>
    /// The header that a writer of this format puts in front of its data in the given container
    /// (IWICMetadataWriterInfo::GetHeader): its bytes, where it goes and where the data starts.
    /// The first call asks for the size, which covers the WICMetadataHeader and the bytes it
    /// points to; the second fills a buffer of that size.
    /// </summary>
    public unsafe MetadataHeader GetHeader(in ContainerFormat containerFormat)
    {
        using SelfHandle h = AcquireSelfHandle();

        fixed (ContainerFormat* pContainerFormat = &containerFormat)
        {
            uint cbActual = 0;
            h.pWICMetadataWriterInfo->GetHeader((Guid*)pContainerFormat, 0, null, &cbActual).ThrowOnError();

            // ulong elements keep the buffer aligned for the struct at its start.
            var buffer = new ulong[(cbActual + sizeof(ulong) - 1) / sizeof(ulong)];
            fixed (ulong* pBuffer = buffer)
            {
                var pHeader = (WICMetadataHeader*)pBuffer;
                h.pWICMetadataWriterInfo->GetHeader((Guid*)pContainerFormat, cbActual, pHeader, &cbActual).ThrowOnError();

                return new MetadataHeader(
                    checked((long)pHeader->Position.QuadPart),
                    pHeader->Header,
                    checked((int)pHeader->Length),
                    checked((long)pHeader->DataOffset.QuadPart));
            }
        }
    }
}
