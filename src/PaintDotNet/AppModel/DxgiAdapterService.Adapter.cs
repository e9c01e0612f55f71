using PaintDotNet.Dxgi;
using PaintDotNet.Gpu;
using PaintDotNet.Interop;
using PaintDotNet.Settings.App;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.AppModel
{
    internal sealed partial class DxgiAdapterService
    {
        /// <summary>
        /// Asks DXGI for the adapter of the current rendering GPU choice each time, so a changed
        /// setting is seen at once. The returned wrapper holds its own reference to the adapter.
        /// </summary>
        public unsafe SafeDxgiAdapter GetRenderingAdapter()
        {
            GpuChoice gpuChoice = AppSettings.Instance.Graphics.RenderingGpuChoice.Value;

            using IDxgiFactory7 dxgiFactory = DxgiFactory7.CreateRef();
            using IDxgiAdapter dxgiAdapter = gpuChoice.GetDxgiAdapter(dxgiFactory);

            IDXGIAdapter* pDxgiAdapter = null;
            ((HRESULT)((IComObject)dxgiAdapter).QueryInterface(&pDxgiAdapter)).ThrowOnError();
            return new SafeDxgiAdapter(pDxgiAdapter, ownsHandle: true);
        }
    }
}
