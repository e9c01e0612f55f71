/*
 * Converts single channel values between the 8-bit, 16-bit, Half and float scales. It also packs,
 * unpacks, swaps and replaces channels inside a uint (four byte lanes) or a ulong (four ushort
 * lanes). Every method is one inlined expression whose result depends only on its arguments. The
 * integer scales meet at 257: widening multiplies by it, so 0x12 becomes 0x1212. Narrowing adds
 * 128 before dividing by it, so 300 gives 428 / 257 = 1, the nearest whole step. The getters and
 * setters use the same lane layout as the packers, so GetComponent2 of XyzwToUInt32(b, g, r, a) is
 * r.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Packing, unpacking and conversion of color channel values. Component 0 is the lowest byte (or
/// ushort) of the packed value, so a BGRA color packs as B | G &lt;&lt; 8 | R &lt;&lt; 16 | A &lt;&lt; 24.
/// </summary>
public static class ColorComponentUtil
{
    /// <summary>8-bit to float: 255 becomes 1.0.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Convert8UTo32F(byte value) => value * (1.0f / 255.0f);

    /// <summary>8-bit to 16-bit: multiplying by 257 maps 0..255 exactly onto 0..65535.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort Convert8UTo16U(byte value) => (ushort)(value * 257);

    /// <summary>
    /// Goes through Convert8UTo32F and then rounds that float to the nearest Half value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Half Convert8UTo16F(byte value) => (Half)Convert8UTo32F(value);

    /// <summary>16-bit to float: 65535 becomes 1.0.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Convert16UTo32F(ushort value) => value * (1.0f / 65535.0f);

    /// <summary>
    /// Takes the same route through float as Convert8UTo16F. Near 1.0 Half values are about 1/2048
    /// apart, much wider than the 1/65535 input step, so neighbouring 16-bit inputs there give the
    /// same Half.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Half Convert16UTo16F(ushort value) => (Half)Convert16UTo32F(value);

    /// <summary>16-bit to 8-bit, rounded to nearest: value / 257, the inverse of <see cref="Convert8UTo16U"/>.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte Convert16UTo8U(ushort value) => (byte)((value + 128u) / 257u);

    /// <summary>
    /// Each byte is widened to uint before shifting, and the lanes never overlap, so OR-ing them
    /// places x in bits 0–7 and w in bits 24–31; for example (0x11, 0x22, 0x33, 0x44) packs to
    /// 0x44332211.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint XyzwToUInt32(byte x, byte y, byte z, byte w) =>
        x | ((uint)y << 8) | ((uint)z << 16) | ((uint)w << 24);

    /// <summary>
    /// The same layout in 16-bit lanes. y, z and w are widened to ulong first, because an int
    /// shifted by 32 or 48 would have its shift count masked and never reach the upper lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong XyzwToUInt64(ushort x, ushort y, ushort z, ushort w) =>
        x | ((ulong)y << 16) | ((ulong)z << 32) | ((ulong)w << 48);

    /// <summary>Swaps components 0 and 2 (BGRA and RGBA), leaving 1 and 3 in place.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint XyzwToZyxw(uint xyzw) =>
        (xyzw & 0xff00ff00u) | ((xyzw >> 16) & 0xffu) | ((xyzw & 0xffu) << 16);

    /// <summary>Swaps 16-bit components 0 and 2, leaving 1 and 3 in place.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong XyzwToZyxw(ulong xyzw) =>
        (xyzw & 0xffff0000ffff0000UL) | ((xyzw >> 32) & 0xffffUL) | ((xyzw & 0xffffUL) << 32);

    /// <summary>
    /// Component 0 is the low lane, so the byte cast alone isolates it; the zero shift keeps the
    /// same form as the other getters.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte GetComponent0(this uint value) => (byte)(value >> 0);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort GetComponent0(this ulong value) => (ushort)(value >> 0);

    /// <summary>
    /// Clears the lane with the inverted mask, then ORs in the new byte, leaving the other lanes
    /// untouched; setting component 0 of 0x44332211 to 0xAA gives 0x443322AA.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint SetComponent0(this uint value, byte component) =>
        (value & ~(0xffu << 0)) | ((uint)component << 0);

    /// <summary>
    /// Same as the uint form, with a 16-bit mask on the lowest ushort lane.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong SetComponent0(this ulong value, ushort component) =>
        (value & ~(0xffffUL << 0)) | ((ulong)component << 0);

    /// <summary>
    /// Shifts lane 1 down to the bottom; the byte cast drops the lanes above it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte GetComponent1(this uint value) => (byte)(value >> 8);

    /// <summary>
    /// The 16-bit lanes are 16 bits apart, so lane 1 starts at bit 16 and the ushort cast drops
    /// lanes 2 and 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort GetComponent1(this ulong value) => (ushort)(value >> 16);

    /// <summary>
    /// For example, 0x44332211 with component 1 set to 0xAA becomes 0x4433AA11.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint SetComponent1(this uint value, byte component) =>
        (value & ~(0xffu << 8)) | ((uint)component << 8);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong SetComponent1(this ulong value, ushort component) =>
        (value & ~(0xffffUL << 16)) | ((ulong)component << 16);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte GetComponent2(this uint value) => (byte)(value >> 16);

    /// <summary>
    /// Lane 2 of the ulong starts at bit 32, the midpoint of the value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort GetComponent2(this ulong value) => (ushort)(value >> 32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint SetComponent2(this uint value, byte component) =>
        (value & ~(0xffu << 16)) | ((uint)component << 16);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong SetComponent2(this ulong value, ushort component) =>
        (value & ~(0xffffUL << 32)) | ((ulong)component << 32);

    /// <summary>
    /// Lane 3 is the top byte, so after the shift nothing above it remains to drop.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte GetComponent3(this uint value) => (byte)(value >> 24);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort GetComponent3(this ulong value) => (ushort)(value >> 48);

    /// <summary>
    /// The shifted mask is 0xff000000, so only the top byte is cleared before the new value is ORed
    /// in.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint SetComponent3(this uint value, byte component) =>
        (value & ~(0xffu << 24)) | ((uint)component << 24);

    /// <summary>
    /// The mask shifted by 48 covers the top ushort, so only lane 3 is replaced.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong SetComponent3(this ulong value, ushort component) =>
        (value & ~(0xffffUL << 48)) | ((ulong)component << 48);
}
