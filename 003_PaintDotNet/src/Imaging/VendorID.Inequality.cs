using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// The inequality operator that must accompany VendorID's == (which compares the GUIDs alone).
/// </summary>
public readonly partial struct VendorID
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(in VendorID a, in VendorID b) => !a.Equals(in b);
}
