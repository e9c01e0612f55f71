// Stand-in for PhotoSauce.MagicScaler (not served here): the pixel formats the program hands to
// the library, by GUID (the imaging codec's GUIDs for the 8-bit and float formats, the library's
// own GUIDs for its companded/linear float formats), and their unpacking to and packing from
// straight-alpha B, G, R, A floats.
namespace PhotoSauce.MagicScaler;

internal enum AlphaKind { None, Straight, Premultiplied }

internal sealed class PixelFormatInfo
{
    private static readonly Dictionary<Guid, PixelFormatInfo> formats = new();

    public Guid Guid { get; }
    public int Channels { get; }
    public bool IsFloat { get; }
    public bool Rgb { get; }          // memory order R, G, B (else B, G, R)
    public AlphaKind Alpha { get; }
    public bool HasPaddingChannel { get; }
    public bool IsLinear { get; }     // linear light, else companded by the profile's curve

    public int BytesPerPixel => this.Channels * (this.IsFloat ? 4 : 1);

    private PixelFormatInfo(Guid guid, int channels, bool isFloat, bool rgb, AlphaKind alpha, bool padding, bool linear)
    {
        this.Guid = guid;
        this.Channels = channels;
        this.IsFloat = isFloat;
        this.Rgb = rgb;
        this.Alpha = alpha;
        this.HasPaddingChannel = padding;
        this.IsLinear = linear;
    }

    private static Guid Wic(byte last) => new Guid(0x6fddc324, 0x4e03, 0x4bfe, 0xb1, 0x85, 0x3d, 0x77, 0x76, 0x8d, 0xc9, last);
    private static Guid Magic(byte last) => new Guid(0xc175220d, 0x375b, 0x48c9, 0x8d, 0xd9, 0x1d, 0x28, 0x24, 0xfe, 0x88, last);

    static PixelFormatInfo()
    {
        Add(new(Wic(0x08), 1, false, false, AlphaKind.None, false, false));          // 8bppGray
        Add(new(Wic(0x0c), 3, false, false, AlphaKind.None, false, false));          // 24bppBGR
        Add(new(Wic(0x0e), 4, false, false, AlphaKind.None, true, false));           // 32bppBGR
        Add(new(Wic(0x0f), 4, false, false, AlphaKind.Straight, false, false));      // 32bppBGRA
        Add(new(Wic(0x10), 4, false, false, AlphaKind.Premultiplied, false, false)); // 32bppPBGRA
        Add(new(Wic(0x19), 4, true, true, AlphaKind.Straight, false, true));         // 128bppRGBAFloat
        Add(new(Wic(0x1a), 4, true, true, AlphaKind.Premultiplied, false, true));    // 128bppPRGBAFloat
        Add(new(Magic(0xa7), 4, true, false, AlphaKind.Premultiplied, false, false)); // Pbgra128Float companded
        Add(new(Magic(0xa8), 4, true, false, AlphaKind.Premultiplied, false, true));  // Pbgra128Float linear
        Add(new(Magic(0xad), 4, true, false, AlphaKind.None, true, false));           // Bgrx128Float companded
        Add(new(Magic(0xae), 4, true, false, AlphaKind.None, true, true));            // Bgrx128Float linear
        Add(new(Magic(0xa5), 4, true, false, AlphaKind.Straight, false, false));      // Bgra128Float companded
        Add(new(Magic(0xa6), 4, true, false, AlphaKind.Straight, false, true));       // Bgra128Float linear
    }

    private static void Add(PixelFormatInfo info) => formats.Add(info.Guid, info);

    public static PixelFormatInfo Get(Guid guid) =>
        formats.TryGetValue(guid, out var info) ? info : throw new NotSupportedException($"pixel format {guid} is not supported");

    /// <summary>Reads <paramref name="count"/> pixels into straight-alpha B, G, R, A floats (4 per pixel).</summary>
    public void Unpack(ReadOnlySpan<byte> src, Span<float> dst, int count)
    {
        ReadOnlySpan<float> f = this.IsFloat ? System.Runtime.InteropServices.MemoryMarshal.Cast<byte, float>(src) : default;
        for (int i = 0; i < count; i++)
        {
            float b, g, r, a = 1f;
            int o = i * this.Channels;
            if (this.Channels == 1)
            {
                b = g = r = this.IsFloat ? f[o] : src[o] / 255f;
            }
            else
            {
                float c0 = this.IsFloat ? f[o] : src[o] / 255f;
                float c1 = this.IsFloat ? f[o + 1] : src[o + 1] / 255f;
                float c2 = this.IsFloat ? f[o + 2] : src[o + 2] / 255f;
                if (this.Rgb) { r = c0; g = c1; b = c2; } else { b = c0; g = c1; r = c2; }
                if (this.Channels == 4 && this.Alpha != AlphaKind.None)
                {
                    a = this.IsFloat ? f[o + 3] : src[o + 3] / 255f;
                    if (this.Alpha == AlphaKind.Premultiplied)
                    {
                        float inv = a > 0f ? 1f / a : 0f;
                        b *= inv; g *= inv; r *= inv;
                    }
                }
            }
            int d = i * 4;
            dst[d] = b; dst[d + 1] = g; dst[d + 2] = r; dst[d + 3] = a;
        }
    }

    /// <summary>Writes <paramref name="count"/> straight-alpha B, G, R, A float pixels in this format.</summary>
    public void Pack(ReadOnlySpan<float> src, Span<byte> dst, int count)
    {
        Span<float> f = this.IsFloat ? System.Runtime.InteropServices.MemoryMarshal.Cast<byte, float>(dst) : default;
        for (int i = 0; i < count; i++)
        {
            int s = i * 4;
            float b = src[s], g = src[s + 1], r = src[s + 2], a = src[s + 3];
            int o = i * this.Channels;
            if (this.Channels == 1)
            {
                // luma of the (companded or linear) values, Rec. 709 weights
                float y = 0.2126f * r + 0.7152f * g + 0.0722f * b;
                if (this.IsFloat) { f[o] = y; } else { dst[o] = ToByte(y); }
                continue;
            }
            if (this.Alpha == AlphaKind.Premultiplied)
            {
                b *= a; g *= a; r *= a;
            }
            float c0 = this.Rgb ? r : b, c2 = this.Rgb ? b : r;
            float c3 = this.Alpha == AlphaKind.None ? 1f : a;
            if (this.IsFloat)
            {
                f[o] = c0; f[o + 1] = g; f[o + 2] = c2;
                if (this.Channels == 4) { f[o + 3] = c3; }
            }
            else
            {
                dst[o] = ToByte(c0); dst[o + 1] = ToByte(g); dst[o + 2] = ToByte(c2);
                if (this.Channels == 4) { dst[o + 3] = this.HasPaddingChannel ? (byte)255 : ToByte(c3); }
            }
        }
    }

    public static byte ToByte(float v) => v <= 0f ? (byte)0 : v >= 1f ? (byte)255 : (byte)(v * 255f + 0.5f);
}
