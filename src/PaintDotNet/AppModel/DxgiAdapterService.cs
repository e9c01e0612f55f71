/*
 * Provides a single shared DxgiAdapterService through Instance, with a private constructor so no
 * other instance can be made; the interface's GetRenderingAdapter forwards to the class's own
 * method.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.AppModel
{
    internal sealed partial class DxgiAdapterService
        : IDxgiAdapterService2,
          IInternalImpl
    {
        private static readonly DxgiAdapterService instance = new DxgiAdapterService();
        public static IDxgiAdapterService Instance => instance;

        private DxgiAdapterService()
        {
        }

        SafeComObject IDxgiAdapterService.GetRenderingAdapter() => GetRenderingAdapter();

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
