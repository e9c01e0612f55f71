/*
 * Wraps a native ID2D1PathGeometry as an IPathGeometry. The geometry base holds the pointer as an
 * ID2D1Geometry.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using HRESULT = System.Int32;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DPathGeometry
        : D2DGeometry
        , IPathGeometry
    {
        internal unsafe D2DPathGeometry(ID2D1PathGeometry* pPathGeometry)
            : base((ID2D1Geometry*)pPathGeometry)
        {
        }

        /// <summary>
        /// The cast relies on the constructor having received a path geometry pointer.
        /// </summary>
        private unsafe ID2D1PathGeometry* m_pPathGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1PathGeometry*)GetNativeObjectNoAddRef();
        }
    }
}
