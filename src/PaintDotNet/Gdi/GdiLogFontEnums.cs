namespace PaintDotNet.Gdi;

// The typed views of GdiLogFont's fields. Their values are those that LOGFONTW's fields hold; no
// caller names one, so only the types are declared.

public enum GdiFontWeight
{
}

public enum GdiCharSet : byte
{
}

public enum GdiOutputPrecision : byte
{
}

public enum GdiFontQuality : byte
{
}

public enum GdiPitch : byte
{
}

public enum GdiFontFamily : byte
{
}
