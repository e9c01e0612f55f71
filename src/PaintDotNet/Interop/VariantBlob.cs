/*
 * Holds a read-only byte payload. The public constructors copy their input into a new array, so
 * later changes to the caller's data don't show through. The private ref constructors take the
 * caller's buffer as-is and clear the caller's reference, handing ownership to the blob.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Unicode;

namespace PaintDotNet.Interop;
internal sealed class VariantBlob
{
    internal static VariantBlob CreateWithoutCopy(ref byte[] data) => new(ref data);

    public ReadOnlyMemory<byte> Data { get; }

    public VariantBlob(IEnumerable<byte> data)
    {
        Data = data.ToArray();
    }

    public VariantBlob(ReadOnlySpan<byte> data)
    {
        Data = data.ToArray();
    }

    public VariantBlob(byte[] data)
    {
        Data = data.ToArray();
    }

    private VariantBlob(ref byte[] data)
    {
        Data = data;
        data = null!;
    }

    private VariantBlob(ref ReadOnlyMemory<byte> data)
    {
        Data = data;
        data = default;
    }
}
