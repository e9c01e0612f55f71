/*
 * Acts as the factory for DirectWrite text objects: it creates renderer settings, font renderers
 * bound to itself and its culture, and bitmap text render targets. Construction checks both
 * arguments and then refuses to build a driver when IsComponentAvailable is false. Static fields
 * hold state shared by every instance: a lock object, a nullable availability flag that starts
 * null, and two module handles that start null.
 */
using System;
using System.Globalization;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PaintDotNet.Typography;
using PaintDotNet.Typography.Drivers;
using TerraFX.Interop.DirectX;


namespace PaintDotNet.SystemLayer.Native.x86.Typography.DirectWrite
{
    public partial class DirectWriteTypographyDriver 
        : IDirectWriteTypographyDriver,
          IDisposable
    {
        private static object s_sync;
        private static bool? s_bIsComponentAvailable;
        unsafe private static HINSTANCE__* s_hD2D1DLL;
        unsafe private static HINSTANCE__* s_hDWriteDLL;

        unsafe static DirectWriteTypographyDriver()
        {
            s_bIsComponentAvailable = null;

            s_sync = new object();
            s_bIsComponentAvailable = null;
            s_hDWriteDLL = null;
            s_hD2D1DLL = null;
        }

        #region Private Resources

        private object m_sync;
        private ITypographyService m_typographyService;
        private System.Globalization.CultureInfo m_cultureInfo;


        /// <summary>
        /// Starts null; the constructor creates no factory.
        /// </summary>
        unsafe private IDWriteFactory* m_pDWriteFactory;
        unsafe private IDWriteGdiInterop* m_pDWriteGdiInterop;

        #endregion

        #region Interface Implementations (IDirectWriteTypographyDriver)

        public virtual ITypographyService TypographyService
        {
            get
            {
                return m_typographyService;
            }
        }

        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return m_cultureInfo;
            }
        }

        public virtual IBitmapTextRenderTarget CreateBitmapRenderTarget(
            IBitmap target
            )
        {
            IBitmapTextRenderTarget renderTarget;

            // Each call wraps the bitmap in a new BitmapTextRenderTarget, which as an
            // IBitmapTextRenderTarget is the one target kind DirectWriteFontRenderer draws to.
            renderTarget = new BitmapTextRenderTarget(target);

            return renderTarget;
        }

        public virtual IFontRenderer CreateFontRenderer(
            Font font,
            IFontRendererSettings settings
            )
        {
            IFontRenderer renderer;

            // The explicit cast throws InvalidCastException when settings come from a different
            // IFontRendererSettings implementation, while null settings pass through as null; the
            // renderer always receives this driver's culture rather than one of its own.
            renderer = new DirectWriteFontRenderer(
                this,
                font,
                (DirectWriteFontRendererSettings)settings,
                m_cultureInfo
                );


            return renderer;
        }

        public virtual IFontRendererSettings CreateFontRendererSettings(
            TextDisplayIntent intent,
            TextRenderMode renderMode
            )
        {
            IFontRendererSettings settings;

            settings = new DirectWriteFontRendererSettings(this, intent, renderMode);

            return settings;
        }

        #endregion

        #region Constructor

        unsafe public DirectWriteTypographyDriver(
            ITypographyService typographyService,
            System.Globalization.CultureInfo cultureInfo
            )
        {
            // The lock object and fields are set before validation; if any check below throws, the
            // caller never receives the instance.
            m_sync = new object();
            m_typographyService = typographyService;
            m_cultureInfo = cultureInfo;

            m_pDWriteFactory = null;

            if (typographyService == null) throw new ArgumentNullException("typographyService");
            if (cultureInfo == null) throw new ArgumentNullException("cultureInfo");


            // Checked last, after both arguments pass, so an unavailable component is reported
            // only for otherwise valid calls.
            if (!this.IsComponentAvailable)
            {
                throw new InvalidOperationException("IsComponentAvailable is false");
            } // if
        }
        #endregion

        #region IDisposable

        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing
            )
        {
            // Only the explicit Dispose path releases anything; when the finalizer calls this with
            // disposing false, the method does nothing.
            if (disposing)
            {
                // Free managed resources

                ReleaseAllResources();
            }
        }

        ~DirectWriteTypographyDriver()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
} // namespace
