using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal partial class WICMetadataReaderInfo
{
    /// <summary>
    /// The patterns that mark this reader's metadata in the given container
    /// (IWICMetadataReaderInfo::GetPatterns). The first call asks for the count and the size, which
    /// covers the WICMetadataPattern structs and the pattern and mask bytes they point to; the
    /// second fills a buffer of that size, whose bytes MetadataPattern copies.
    /// </summary>
    public unsafe IReadOnlyList<MetadataPattern> GetPatterns(in ContainerFormat containerFormat)
    {
        using SelfHandle h = AcquireSelfHandle();

        fixed (ContainerFormat* pContainerFormat = &containerFormat)
        {
            uint count = 0;
            uint cbActual = 0;
            h.pWICMetadataReaderInfo->GetPatterns((Guid*)pContainerFormat, 0, null, &count, &cbActual).ThrowOnError();
            if (count == 0)
            {
                return Array.Empty<MetadataPattern>();
            }

            // ulong elements keep the buffer aligned for the structs at its start.
            var buffer = new ulong[(cbActual + sizeof(ulong) - 1) / sizeof(ulong)];
            fixed (ulong* pBuffer = buffer)
            {
                var pPatterns = (WICMetadataPattern*)pBuffer;
                h.pWICMetadataReaderInfo->GetPatterns((Guid*)pContainerFormat, cbActual, pPatterns, &count, &cbActual).ThrowOnError();

                var patterns = new MetadataPattern[count];
                for (int i = 0; i < patterns.Length; ++i)
                {
                    WICMetadataPattern* p = pPatterns + i;
                    patterns[i] = new MetadataPattern(
                        checked((long)p->Position.QuadPart),
                        p->Length,
                        p->Pattern,
                        p->Mask,
                        checked((long)p->DataOffset.QuadPart));
                }

                return patterns;
            }
        }
    }
}
