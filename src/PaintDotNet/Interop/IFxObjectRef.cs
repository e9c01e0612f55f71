/*
 * Declares the native interface identified by the Guid attribute; NativeGuid supplies a pointer to
 * that IID for interface lookups.
 */
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

[Guid("8A5E0B48-E799-45d2-B714-3A48F48C2615")]
internal unsafe partial struct IFxObjectRef
    : IUnknown.Interface,
      INativeGuid
{
    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<IFxObjectRef>();
}
