/*
 * Exposes a Direct2D GDI metafile as IGdiMetafile: the bounds and DPI properties each make one
 * native query under a self handle and convert the result to managed types, while Stream plays the
 * metafile's records into a managed IGdiMetafileSink by handing the native side a COM interface
 * for that sink.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static PaintDotNet.Interop.HRESULTExtensions;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1GdiMetafile1>]
    internal partial class D2D1GdiMetafile1
        : D2D1Resource,
          IGdiMetafile,
          IInternalImpl
    {
        public unsafe D2D1GdiMetafile1(ID2D1GdiMetafile1* pObject)
            : base((ID2D1Resource*)(PID2D1GdiMetafile1)pObject)
        {
        }

        public unsafe RectFloat Bounds
        {
            get
            {
                using var self = AcquireSelfHandle();

                // Filled by GetBounds; a failing HRESULT throws before the uninitialized rectangle
                // is cast.
                D2D_RECT_F r;
                self.pD2D1GdiMetafile1->GetBounds(&r).ThrowOnError();
                return (RectFloat)CastOperators.__cast(in r);
            }
        }

        public unsafe RectFloat SourceBounds
        {
            get
            {
                using var self = AcquireSelfHandle();

                D2D_RECT_F r;
                self.pD2D1GdiMetafile1->GetSourceBounds(&r).ThrowOnError();
                return (RectFloat)CastOperators.__cast(in r);
            }
        }

        public unsafe Vector2Float Dpi
        {
            get
            {
                using var self = AcquireSelfHandle();

                float dpiX, dpiY;
                self.pD2D1GdiMetafile1->GetDpi(&dpiX, &dpiY).ThrowOnError();
                return new(dpiX, dpiY);
            }
        }

        public unsafe void Stream(IGdiMetafileSink sink)
        {
            using var self = AcquireSelfHandle();

            // Starts empty so the finally block can dispose it even when GetIUnknown fails before
            // assigning it.
            ComPtr<ID2D1GdiMetafileSink> sink2 = default;
            try
            {
                HRESULT hr = ComObject.GetIUnknown<ID2D1GdiMetafileSink>(sink, &sink2);
                hr.ThrowOnError();

                // Native Stream calls back into the managed sink, so the call and its HRESULT
                // check happen inside the tunnel scope and are checked through the tunnel rather
                // than plain ThrowOnError.
                using (ExceptionTunnel tunnel = new ExceptionTunnel())
                {
                    hr = self.pD2D1GdiMetafile1->Stream(
                        sink2.Get());

                    tunnel.ThrowOnError(hr);
                }
            }
            finally
            {
                // Releases the sink's COM reference on both the success and the exception paths.
                sink2.Dispose();
            }
        }
    }
}
