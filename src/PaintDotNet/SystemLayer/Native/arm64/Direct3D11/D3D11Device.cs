/*
 * Wraps a native ID3D11Device as an IDevice3D and passes the pointer to the shared Direct3D base
 * as IUnknown.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct3D11;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using D3D11 = PaintDotNet.Direct3D11;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct3D11
{
    internal class D3D11Device
        : D3D11Object
        , IDevice3D
    {
        internal unsafe D3D11Device(ID3D11Device* pD3D11Device)
            : base((IUnknown*)pD3D11Device)
        {
        }

        /// <summary>
        /// Casts the base's IUnknown pointer back to the device interface.
        /// </summary>
        private unsafe ID3D11Device* m_pD3D11Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID3D11Device*)GetNativeObjectNoAddRef();
        }
    }
}
