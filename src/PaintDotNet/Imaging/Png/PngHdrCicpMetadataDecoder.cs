/*
 * Reads HDR color metadata from the first frame of a PNG decoder. Each metadata reader of that
 * frame is serialized back into PNG chunk bytes, the chunk type is matched, and cICP, cLLI and
 * mDCV payloads are parsed into their value types and combined into one HdrCicpMetadata. Chunks
 * that are too short, or that carry a length past the serialized data, are skipped instead of
 * failing the call. The decoder keeps its own reference to the source decoder until it is
 * disposed.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Buffers.Binary;
using System.IO;

namespace PaintDotNet.Imaging.Png;

internal sealed class PngHdrCicpMetadataDecoder
    : Disposable,
      IHdrCicpMetadataDecoder
{
    private IBitmapDecoder source;

    public PngHdrCicpMetadataDecoder(IBitmapDecoder source)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        this.source.DisposeAndSetToNull();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Only frame 0 is examined; the first valid cICP, cLLI and mDCV found each win and later
    /// duplicates are ignored.
    /// </summary>
    public bool TryGetHdrCicpMetadata(out HdrCicpMetadata metadata)
    {
        metadata = default;

        if (source.Frames.Count < 1)
        {
            return false;
        }

        // The using disposes the block reader; a first frame that offers none yields false.
        using (IMetadataBlockReader? blockReader = source.Frames[0].TryCreateRef<IMetadataBlockReader>())
        {
            if (blockReader is null)
            {
                return false;
            }

            CicpColorSpace? cicp = null;
            ContentLightLevel? clli = null;
            MasteringDisplayColorVolume? mdcv = null;

            foreach (IMetadataReader reader in blockReader.EnumerateReaders())
            {
                if (TryGetChunkData(reader, out var buffer, out var length))
                {
                    ReadOnlySpan<byte> span = buffer.AsSpan(0, length);
                    // Serialized layout: a 4-byte big-endian length, a 4-byte type, then the
                    // payload; TryGetChunkData has already ensured those 8 bytes exist.
                    uint chunkLength = BinaryPrimitives.ReadUInt32BigEndian(span);

                    // bail if the data is invalid
                    if (chunkLength > length - 8)
                    {
                        continue;
                    }

                    ReadOnlySpan<byte> chunkTypeBytes = span.Slice(4, 4);
                    // The check above holds chunkLength within int range and within the buffer,
                    // e.g. 16 serialized bytes allow a payload of at most 8, so neither the cast
                    // nor Slice overflows or runs past length.
                    ReadOnlySpan<byte> payload = span.Slice(8, (int)chunkLength);

                    if (chunkTypeBytes.SequenceEqual("cICP"u8))
                    {
                        cicp ??= TryParseCicp(payload);
                    }
                    else if (chunkTypeBytes.SequenceEqual("cLLI"u8))
                    {
                        clli ??= TryParseClli(payload);
                    }
                    else if (chunkTypeBytes.SequenceEqual("mDCV"u8))
                    {
                        mdcv ??= TryParseMdcv(payload);
                    }
                }
            }

            // The first argument is left null; metadata is assigned even when every part is
            // missing, and the return value then reports it as empty.
            metadata = new HdrCicpMetadata(null, cicp, clli, mdcv);
            return !metadata.IsEmpty;
        }
    }

    private static CicpColorSpace? TryParseCicp(ReadOnlySpan<byte> payload)
    {
        // Only a minimum length is enforced: extra payload bytes are ignored, here and in the
        // 8-byte cLLI and 24-byte mDCV checks.
        if (payload.Length < 4)
        {
            return null;
        }

        CicpColorSpace cicp = new(payload);
        // Values not allowed for PNG are dropped rather than reported.
        return cicp.IsValidForPng ? cicp : null;
    }

    private static ContentLightLevel? TryParseClli(ReadOnlySpan<byte> payload)
    {
        if (payload.Length < 8)
        {
            return null;
        }

        uint maxContentLightLevel = BinaryPrimitives.ReadUInt32BigEndian(payload);
        uint maxFrameAverageLightLevel = BinaryPrimitives.ReadUInt32BigEndian(payload.Slice(4));

        // cLLI stores units of 0.0001 cd/m², so 10000000 gives 1000; zero means unknown and
        // becomes null.
        return new ContentLightLevel(
            maxContentLightLevel != 0 ? maxContentLightLevel / 10000f : null,
            maxFrameAverageLightLevel != 0 ? maxFrameAverageLightLevel / 10000f : null);
    }

    private static MasteringDisplayColorVolume? TryParseMdcv(ReadOnlySpan<byte> payload)
    {
        if (payload.Length < 24)
        {
            return null;
        }

        // Four x,y pairs of 4 bytes each at offsets 0, 4, 8 and 12, passed in stored order; the
        // two luminances follow at 16 and 20.
        RgbPrimariesXY primaries = new(
            ReadChromaticity(payload.Slice(0)),
            ReadChromaticity(payload.Slice(4)),
            ReadChromaticity(payload.Slice(8)),
            ReadChromaticity(payload.Slice(12)));
        // Luminance uses the same 0.0001 unit, e.g. 50 gives a minimum of 0.005.
        float maxLuminance = BinaryPrimitives.ReadUInt32BigEndian(payload.Slice(16)) / 10000f;
        // Unlike cLLI, a zero here stays 0 and does not become null.
        float minLuminance = BinaryPrimitives.ReadUInt32BigEndian(payload.Slice(20)) / 10000f;

        return new MasteringDisplayColorVolume(primaries, maxLuminance, minLuminance);
    }

    /// <summary>
    /// Chromaticities are stored in units of 0.00002, e.g. 15635 gives x = 0.3127.
    /// </summary>
    private static Rendering.Point2Double ReadChromaticity(ReadOnlySpan<byte> bytes)
    {
        double x = BinaryPrimitives.ReadUInt16BigEndian(bytes) / 50_000.0;
        // y uses the same scale, e.g. 16450 gives 0.329.
        double y = BinaryPrimitives.ReadUInt16BigEndian(bytes.Slice(2)) / 50_000.0;

        return new(x, y);
    }

    private static bool TryGetChunkData(IMetadataReader writer, out byte[] data, out int length)
    {
        using (MemoryStream ms = new())
        {
            writer.SerializeMetadataContent(ms, ContainerFormats.Png);
            // GetBuffer returns the stream's whole internal array, which can be longer than the
            // data, so the real length is passed back separately and the caller slices to it.
            data = ms.GetBuffer();
            length = checked((int)ms.Length);
        }

        // Fewer than 8 bytes cannot hold a chunk length and type.
        return length >= 8;
    }
}
