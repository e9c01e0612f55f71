using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Stand-in: the entry point that creates the Direct2D factory (ID2D1Factory7). The native
/// factory's wrapper (D2D1Factory7) is not in the build yet, so no factory can be created here;
/// the call throws <see cref="NotImplementedException"/>, the exception that the colour-profile
/// code (D2D1ColorProfileBytes) catches to fall back to its built-in sRGB, scRGB and Adobe RGB
/// profiles. On Linux there is no Direct2D at all.
/// </summary>
internal static class D2D1
{
    public static IDirect2DFactory CreateFactory7(FactoryType factoryType, FactoryOptions factoryOptions)
    {
        throw new NotImplementedException($"The Direct2D factory ({factoryType}, {factoryOptions.DebugLevel}) is not in this build (stand-in)");
    }
}
