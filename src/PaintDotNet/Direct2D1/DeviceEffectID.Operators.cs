using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1;

partial struct DeviceEffectID
{
    /// <summary>
    /// The counterpart that C# requires beside operator ==: unequal exactly when the GUIDs differ.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(in DeviceEffectID a, in DeviceEffectID b) => !a.Equals(in b);
}
