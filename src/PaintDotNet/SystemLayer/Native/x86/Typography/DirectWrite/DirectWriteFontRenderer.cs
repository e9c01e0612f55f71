/*
 * Draws text with DirectWrite into bitmap render targets and exposes the chosen font's cached
 * metrics. Drawing and render-target queries go first to a fallback renderer when one is set. Only
 * when there is none does this object check its arguments and access and then use its own native
 * state. Native DirectWrite and Direct2D pointers are held in fields and are released on both
 * disposal paths, while the fallback renderer is disposed only on the explicit Dispose path.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.Threading;
using PaintDotNet.Typography;
using TerraFX.Interop.DirectX;


namespace PaintDotNet.SystemLayer.Native.x86.Typography.DirectWrite
{
    public partial class DirectWriteFontRenderer
        : ThreadAffinitizedObjectBase,
          IFontRenderer
    {
        #region Private Resources

        private DirectWriteTypographyDriver m_driver;
        private Font m_font;
        private DirectWriteFontRendererSettings m_settings;
        private CultureInfo m_cultureInfo;

        unsafe private IDWriteFactory* m_pDWriteFactory;
        unsafe private ID2D1Factory* m_pD2D1Factory;

        unsafe private IDWriteFont* m_pFont;
        unsafe private IDWriteFontFace* m_pFontFace;
        private DWRITE_FONT_WEIGHT m_fontWeight;
        private DWRITE_FONT_STYLE m_fontStyle;
        private DWRITE_FONT_STRETCH m_fontStretch;
        unsafe private DWRITE_FONT_METRICS* m_pFontMetrics;
        unsafe private IDWriteTextFormat* m_pTextFormat;
        private float m_fFontSize;
        private float m_fPixelsPerDip;

        private bool m_bIsValid;
        private double m_dHeight;
        private double m_dAscent;
        private double m_dDescent;
        private double m_dInternalLeading;
        private double m_dExternalLeading;
        private bool m_bIsSymbolFont;
        private bool m_bIsTrueTypeFont;

        /// <summary>
        /// When non-null, DrawTextBase and IsNativeRenderTargetType forward to this renderer
        /// instead of using the native fields; ReleaseAllResources disposes it and clears the
        /// field.
        /// </summary>
        private IFontRenderer m_fallbackRenderer;

        #endregion

        private void ReleaseAllResources(
            )
        {
            ReleaseFontResources();

            // The field is read into a local and cleared after disposal, so a second call finds
            // null and does not dispose the fallback twice.
            var fallback = m_fallbackRenderer;
            if (fallback != null)
            {
                fallback.Dispose();
                m_fallbackRenderer = null;
            }
        }

        #region TextRenderTarget

        public virtual void DrawTextBase(
            ITextRenderTarget target,
            string text,
            Point offset,
            Int32Rect clipRect
            )
        {
            // The fallback is consulted before any argument or access check, so with a fallback
            // set even null arguments are left to the fallback's own handling.
            var fallback = m_fallbackRenderer;
            if (fallback != null)
            {
                fallback.DrawTextBase(target, text, offset, clipRect);
                return;
            }


            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // The base class's access check runs only after both arguments are known to be
            // non-null, and before any native resource is touched.
            this.VerifyAccess();


            // Only targets whose runtime type implements IBitmapTextRenderTarget are drawn; any
            // other target ends in ArgumentException, which matches what IsNativeRenderTargetType
            // reports.
            Type targetType = target.GetType();

            if (typeof(IBitmapTextRenderTarget).IsAssignableFrom(targetType))
            {
                IBitmapTextRenderTarget bitmapTarget = (IBitmapTextRenderTarget)target;

                DrawTextToBitmap(
                    bitmapTarget,
                    text,
                    offset,
                    clipRect
                    );
            }
            else
            {
                throw new ArgumentException("target is not a supported render target type");
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsNativeRenderTargetType(
            Type renderTargetInterfaceType)
        {
            var fallback = m_fallbackRenderer;
            if (fallback != null)
            {
                return fallback.IsNativeRenderTargetType(
                    renderTargetInterfaceType);
            }

            if (renderTargetInterfaceType == null)
            {
                throw new ArgumentNullException("renderTargetInterfaceType");
            }

            bool returnValue = false;

            // True for IBitmapTextRenderTarget itself and for any interface or class assignable to
            // it, the same test DrawTextBase applies to the target's runtime type; for example
            // typeof(IBitmapTextRenderTarget) gives true and typeof(object) gives false.
            if (typeof(IBitmapTextRenderTarget).IsAssignableFrom(renderTargetInterfaceType))
            {
                returnValue = true;
            }

            return returnValue;
        }


        #endregion

        #region Interface Implementations (IFontRenderer)

        public virtual object Clone()
        {
            // The clone is built from the same driver, font, settings and culture references; this
            // instance's native pointers and fallback renderer are not handed over.
            IFontRenderer renderer = new DirectWriteFontRenderer(
                m_driver,
                m_font,
                m_settings,
                m_cultureInfo
                );

            return renderer;
        }

        public virtual ITypographyDriver Driver
        {
            get
            {
                return m_driver;
            }
        }

        public virtual IFontRendererSettings RenderSettings
        {
            get
            {
                return m_settings;
            }
        } // RenderSettings

        public virtual Font Font
        {
            get
            {
                return m_font;
            }
        }

        public virtual bool IsValid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsValid;
            }
        }

        /// <summary>
        /// Height and the other metric properties return cached fields and are never forwarded to
        /// the fallback renderer, unlike the drawing members above.
        /// </summary>
        public virtual double Height
        {
            get
            {
                return m_dHeight;
            }
        }

        public virtual double Ascent
        {
            get
            {
                return m_dAscent;
            }
        } // Ascent

        public virtual double Descent
        {
            get
            {
                return m_dDescent;
            }
        } // Descent

        public virtual double InternalLeading
        {
            get
            {
                return m_dInternalLeading;
            }
        } // InternalLeading

        public virtual double ExternalLeading
        {
            get
            {
                return m_dExternalLeading;
            }
        } // ExternalLeading

        public virtual bool IsSymbolFont
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsSymbolFont;
            }
        }

        public virtual bool IsTrueType
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsTrueTypeFont;
            }
        } // IsTrueType

        #endregion

        #region Interface Implementations (IDisposable)

        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing
            )
        {
            // From the finalizer only the font's native resources are released; the fallback
            // renderer is a managed object that may already have been finalized, so it is disposed
            // only when disposing is true.
            if (disposing)
            {
                // Free managed resources
                ReleaseAllResources();
            }
            else
            {
                // Free unmanaged resources
                ReleaseFontResources();
            }
        }

        ~DirectWriteFontRenderer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Sealed so subclasses customise cleanup through Dispose(bool); finalization is suppressed
        /// after the release so the finalizer does not release the same resources a second time.
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
