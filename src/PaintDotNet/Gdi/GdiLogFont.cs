/*
 * Lays out font fields to match Win32 LOGFONTW so the whole struct can be reinterpreted as
 * LOGFONTW or as System.Drawing's LOGFONT. The type initializer checks those sizes once, and the
 * two implicit operators rely on that by bit-casting the struct. Properties turn the raw fields
 * into typed enums and bools, with pitch and family sharing one byte split into nibbles. The face
 * name sits in a fixed 32-slot UTF-16 buffer that SetFaceName fills and the GetFaceName overloads
 * read back.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

public unsafe struct GdiLogFont
{
    public const int MaxFaceNameLength = Windows.LF_FACESIZE - 1; // 31
    public const int MaxFaceNameWithNullLength = Windows.LF_FACESIZE; // 32

    private int lfHeight;
    private int lfWidth;
    private int lfEscapement;
    private int lfOrientation;
    private int lfWeight;
    private byte lfItalic;
    private byte lfUnderline;
    private byte lfStrikeOut;
    private byte lfCharSet;
    private byte lfOutPrecision;
    private byte lfClipPrecision;
    private byte lfQuality;
    private byte lfPitchAndFamily;
    private fixed ushort lfFaceName[MaxFaceNameWithNullLength];

    /// <summary>
    /// Runs before the type is first used, so a layout mismatch shows up here instead of inside a
    /// bit-cast, which needs equal sizes.
    /// </summary>
    static unsafe GdiLogFont()
    {
        // The face-name spans reinterpret ushort storage as char, which maps one-for-one only when
        // both are two bytes.
        Validate.IsTrue(sizeof(ushort) == sizeof(char));
        Validate.IsTrue(sizeof(GdiLogFont) == sizeof(LOGFONTW), "sizeof(GdiLogFont) == sizeof(TerraFX.Interop.Windows.LOGFONTW)");
        Validate.IsTrue(sizeof(GdiLogFont) == sizeof(System.Drawing.Interop.LOGFONT), "sizeof(GdiLogFont) == sizeof(System.Drawing.Interop.LOGFONT)");
    }

    /// <summary>
    /// Copies every byte as-is into the System.Drawing layout; correctness rests on the size checks
    /// in the type initializer.
    /// </summary>
    public static implicit operator System.Drawing.Interop.LOGFONT(in GdiLogFont gdiLogFont)
    {
        return Unsafe.BitCast<GdiLogFont, System.Drawing.Interop.LOGFONT>(gdiLogFont);
    }

    public static implicit operator GdiLogFont(in System.Drawing.Interop.LOGFONT logFont)
    {
        return Unsafe.BitCast<System.Drawing.Interop.LOGFONT, GdiLogFont>(logFont);
    }

    public int Height
    {
        readonly get => this.lfHeight;
        set => this.lfHeight = value;
    }

    public int Width
    {
        readonly get => this.lfWidth;
        set => this.lfWidth = value;
    }

    public int Escapement
    {
        readonly get => this.lfEscapement;
        set => this.lfEscapement = value;
    }

    public GdiFontWeight Weight
    {
        readonly get => (GdiFontWeight)this.lfWeight;
        set => this.lfWeight = (int)value;
    }

    public bool Italic
    {
        // Any nonzero byte reads as true; the setter stores the BOOL value narrowed to a byte.
        readonly get => (BOOL)this.lfItalic;
        set => this.lfItalic = (byte)(BOOL)value;
    }

    public bool Underline
    {
        readonly get => (BOOL)this.lfUnderline;
        set => this.lfUnderline = (byte)(BOOL)value;
    }

    public bool StrikeOut
    {
        readonly get => (BOOL)this.lfStrikeOut;
        set => this.lfStrikeOut = (byte)(BOOL)value;
    }

    public GdiCharSet CharacterSet
    {
        readonly get => (GdiCharSet)this.lfCharSet;
        set => this.lfCharSet = (byte)value;
    }

    public GdiOutputPrecision OutputPrecision
    {
        readonly get => (GdiOutputPrecision)this.lfOutPrecision;
        set => this.lfOutPrecision = (byte)value;
    }

    public GdiFontQuality Quality
    {
        readonly get => (GdiFontQuality)this.lfQuality;
        set => this.lfQuality = (byte)value;
    }

    public GdiPitch Pitch
    {
        // The low four bits hold the pitch; a stored byte of 0x32 reads as pitch 0x02.
        readonly get => (GdiPitch)(this.lfPitchAndFamily & 0x0F);
        // Keeps the family nibble and replaces only the low nibble: with 0x32 stored, setting
        // pitch 0x01 gives 0x31, and any high bits of value are dropped.
        set => this.lfPitchAndFamily = (byte)((this.lfPitchAndFamily & 0xF0) | ((byte)value & 0x0F));
    }

    public GdiFontFamily Family
    {
        // Family comes back still in the high nibble, so 0x32 reads as 0x30, not 0x03.
        readonly get => (GdiFontFamily)(this.lfPitchAndFamily & 0xF0);
        // Keeps the pitch nibble; bits of value below 0x10 are discarded, so family values must
        // already be in high-nibble form.
        set => this.lfPitchAndFamily = (byte)((this.lfPitchAndFamily & 0x0F) | ((byte)value & 0xF0));
    }

    public readonly string GetFaceName()
    {
        // Thirty-two slots pass the overload's length check, and the returned slice is copied into
        // a new string before the stack buffer goes away.
        Span<char> buffer = stackalloc char[MaxFaceNameWithNullLength];
        return new string(GetFaceName(buffer));
    }

    public readonly Span<char> GetFaceName(Span<char> buffer)
    {
        if (buffer.Length < MaxFaceNameLength)
        {
            throw new InsufficientBufferException($"{nameof(buffer)}.{nameof(buffer.Length)} must be at least {MaxFaceNameLength}");
        }

        // Clearing leaves every slot past the returned slice zero.
        buffer.Clear();

        var faceNameAsSpan = GetFaceNameWithNullSpan();
        // GetStringLength decides how many leading chars form the name; only that slice is copied,
        // and the result is a view into the caller's buffer.
        var faceNameLength = faceNameAsSpan.GetStringLength();

        faceNameAsSpan[..faceNameLength].CopyTo(buffer);

        return buffer[..faceNameLength];
    }

    public readonly ReadOnlySpan<char> GetFaceNameSpan()
    {
        // Spans the first 31 slots regardless of content, so trailing zero chars are included;
        // GetFaceName gives the trimmed name.
        return ReadOnlySpan.Create<ushort>(ref Unsafe.AsRef(in this.lfFaceName[0]), MaxFaceNameLength).Cast<ushort, char>();
    }

    public readonly ReadOnlySpan<char> GetFaceNameWithNullSpan()
    {
        // Spans all 32 slots, including the last one, which SetFaceName leaves zero.
        return ReadOnlySpan.Create<ushort>(ref Unsafe.AsRef(in this.lfFaceName[0]), MaxFaceNameWithNullLength).Cast<ushort, char>();
    }

    public void SetFaceName(string faceName, bool throwIfTooLong = false)
    {
        this.SetFaceName(faceName.AsSpan(), throwIfTooLong);
    }

    public void SetFaceName(ReadOnlySpan<char> faceName, bool throwIfTooLong = false)
    {
        // Overlong names throw only when the caller asks; otherwise they are truncated below.
        if (faceName.Length > MaxFaceNameLength && throwIfTooLong)
        {
            throw new ArgumentException($"{nameof(faceName)}.{nameof(faceName.Length)} must be less than or equal to {MaxFaceNameLength}");
        }

        fixed (ushort* pFaceName = this.lfFaceName)
        {
            var destinationSpan = Span.Create<ushort>(pFaceName, MaxFaceNameWithNullLength);
            // Clearing all 32 slots first removes leftover characters from a longer earlier name.
            destinationSpan.Clear();
    
            var faceNameToCopy = faceName.Cast<char, ushort>();
            // Caps the copy at 31 chars so the final slot stays zero; a 40-char name with
            // throwIfTooLong false keeps its first 31 chars.
            var numCharsToCopy = Math.Min(faceName.Length, MaxFaceNameLength);
        
            faceNameToCopy[..numCharsToCopy].CopyTo(destinationSpan[..MaxFaceNameLength]);
        }
    }
}
