/*
 * Creates a DirectWrite factory from the system dwrite.dll and hands it back as a managed
 * IDirectWriteFactory reference.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;

namespace PaintDotNet.DirectWrite;
internal static unsafe class DWrite
{
    /// <summary>
    /// The static initializer loads dwrite.dll from System32 only, the first time this class is
    /// initialized. NativeLibrary.Load throws if the library cannot be found there.
    /// </summary>
    private static readonly nint hDWriteDLL = NativeLibrary.Load("dwrite.dll", typeof(DWrite).Assembly, DllImportSearchPath.System32);

    public static IDirectWriteFactory CreateFactory7(DirectWriteFactoryType factoryType)
    {
        using var spFactory = DisposableUtil.New<ComPtr<IDWriteFactory7>>();
        // A failing HRESULT throws here, so the wrapping step that follows only ever sees a
        // pointer from a successful call.
        DWriteCreateFactory((DWRITE_FACTORY_TYPE)factoryType, IID.Get<IDWriteFactory7>(), spFactory.AsPointerRef())
            .ThrowOnError();

        return ComObjectRef
            .CreateRef<IDirectWriteFactory>(spFactory.Get())
            .NotNull();
    }
}
