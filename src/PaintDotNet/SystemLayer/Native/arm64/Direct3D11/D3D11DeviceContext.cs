/*
 * Wraps a native ID3D11DeviceContext as an IDevice3DContext. It passes the pointer to the
 * device-child wrapper, whose disposal also frees any stored device reference.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct3D11;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using D3D11 = PaintDotNet.Direct3D11;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct3D11
{
    internal class D3D11DeviceContext
        : D3D11DeviceChild
        , IDevice3DContext
    {
        internal unsafe D3D11DeviceContext(ID3D11DeviceContext* pD3D11DeviceContext)
            : base((ID3D11DeviceChild*)pD3D11DeviceContext)
        {
        }

        /// <summary>
        /// Reads the child pointer back as the device context interface.
        /// </summary>
        private unsafe ID3D11DeviceContext* m_pD3D11DeviceContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID3D11DeviceContext*)GetNativeObjectNoAddRef();
        }
    }
}
