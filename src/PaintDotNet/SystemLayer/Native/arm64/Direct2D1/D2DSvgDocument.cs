/*
 * Wraps a native ID2D1SvgDocument as an ISvgDocument, with the pointer held by the resource base.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DSvgDocument
        : D2DResource
        , ISvgDocument
    {
        /// <summary>
        /// The parameter shares the property's name, so inside the constructor that name refers to
        /// the parameter.
        /// </summary>
        internal unsafe D2DSvgDocument(ID2D1SvgDocument* m_pSvgDocument)
            : base((ID2D1Resource*)m_pSvgDocument)
        {
        }

        private unsafe ID2D1SvgDocument* m_pSvgDocument
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1SvgDocument*)GetNativeObjectNoAddRef();
        }
    }
}
