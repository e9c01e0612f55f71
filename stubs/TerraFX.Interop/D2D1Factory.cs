// Stand-in for the TerraFX.Interop.DirectX package, written by hand: d2d1.h's factory entry point
// (D2D1CreateFactory) with its factory-type, debug-level and options types, which gen/gen.py does
// not emit. On Linux d2d1.dll does not exist, so the call fails when it is made.
#pragma warning disable CS1591

using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public enum D2D1_FACTORY_TYPE
{
    D2D1_FACTORY_TYPE_SINGLE_THREADED = 0,
    D2D1_FACTORY_TYPE_MULTI_THREADED = 1
}

public enum D2D1_DEBUG_LEVEL
{
    D2D1_DEBUG_LEVEL_NONE = 0,
    D2D1_DEBUG_LEVEL_ERROR = 1,
    D2D1_DEBUG_LEVEL_WARNING = 2,
    D2D1_DEBUG_LEVEL_INFORMATION = 3
}

public partial struct D2D1_FACTORY_OPTIONS
{
    public D2D1_DEBUG_LEVEL debugLevel;
}

public static unsafe partial class DirectX
{
    [DllImport("d2d1", ExactSpelling = true)]
    public static extern HRESULT D2D1CreateFactory(D2D1_FACTORY_TYPE factoryType, Guid* riid, D2D1_FACTORY_OPTIONS* pFactoryOptions, void** ppIFactory);
}
