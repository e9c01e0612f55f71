/*
 * Creates a DirectWrite factory through DWriteCore.dll, which is bound with a LibraryImport
 * P/Invoke. It follows the same create-then-wrap steps as the System32 path in DWrite.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

internal static unsafe partial class DWriteCore
{
    /// <summary>
    /// Evaluates to "DWriteCore.dll".
    /// </summary>
    private const string dllName = nameof(DWriteCore) + ".dll";

    /// <summary>
    /// The library is searched for only in the assembly's own directory and is called with stdcall.
    /// Without these attributes the default search path and calling convention would apply.
    /// </summary>
    [LibraryImport(dllName)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
    [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
    // According to https://docs.microsoft.com/en-us/windows/win32/api/dwrite_3/nf-dwrite_3-dwritecorecreatefactory:
    //   HRESULT DWRITE_API DWriteCoreCreateFactory(
    //       [in]            DWRITE_FACTORY_TYPE   factoryType,
    //       [in]            REFIID                iid,
    //       [out, iid_is(iid)] IUnknown           **factory
    //   );
    private static unsafe partial int DWriteCoreCreateFactory(
        DWRITE_FACTORY_TYPE factoryType,
        Guid* iid,
        IUnknown** factory);

    public static unsafe IDirectWriteFactory CreateFactory7(DirectWriteFactoryType factoryType)
    {
        using var spFactory = DisposableUtil.New<ComPtr<IDWriteFactory7>>();
        ((HRESULT)DWriteCoreCreateFactory((DWRITE_FACTORY_TYPE)factoryType, IID.Get<IDWriteFactory7>(), spFactory.AsPointerRef()))
            .ThrowOnError();

        return ComObjectRef
            .CreateRef<IDirectWriteFactory>(spFactory.Get())
            .NotNull();
    }
}
