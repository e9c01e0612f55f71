/*
 * Wraps a native ID2D1Mesh as an IMesh, with the pointer stored in the resource base.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DMesh
        : D2DResource
        , IMesh
    {
        internal unsafe D2DMesh(ID2D1Mesh* pMesh)
            : base((ID2D1Resource*)pMesh)
        {
        }

        /// <summary>
        /// Re-reads the stored resource pointer as the mesh interface.
        /// </summary>
        private unsafe ID2D1Mesh* m_pMesh
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Mesh*)GetNativeObjectNoAddRef();
        }
    }
}
