/*
 * Exposes the interop library's DXGI debug producer GUIDs as named properties, for passing as the
 * apiid argument of ReportLiveObjects.
 */
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Dxgi
{
    /// <summary>
    /// Producer identifiers accepted by ReportLiveObjects; All covers every producer.
    /// </summary>
    internal static class DxgiDebugID
    {
        /// <summary>
        /// Each property is expression-bodied, so nothing is cached here and every read returns the
        /// library's Guid, a struct handed over by value.
        /// </summary>
        public static Guid All => TerraFX.Interop.DirectX.DXGI.DXGI_DEBUG_ALL;
        public static Guid App => TerraFX.Interop.DirectX.DXGI.DXGI_DEBUG_APP;
        public static Guid Direct3D10 => TerraFX.Interop.DirectX.DXGI.DXGI_DEBUG_D3D10;
        public static Guid Direct3D11 => TerraFX.Interop.DirectX.DXGI.DXGI_DEBUG_D3D11;
        public static Guid Direct3D12 => TerraFX.Interop.DirectX.DXGI.DXGI_DEBUG_D3D12;
        public static Guid DirectX => TerraFX.Interop.DirectX.DXGI.DXGI_DEBUG_DX;
        public static Guid Dxgi => TerraFX.Interop.DirectX.DXGI.DXGI_DEBUG_DXGI;
    }
}
