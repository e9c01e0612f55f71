/*
 * Records the display intent and render mode a caller asked for and holds the DirectWrite and
 * Direct2D settings that Initialize sets up from them, including a native rendering-params
 * pointer. The internal fields let other classes in the assembly read those settings directly,
 * while the public interface exposes only the intent and the render mode.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Typography;
using TerraFX.Interop.DirectX;


namespace PaintDotNet.SystemLayer.Native.x86.Typography.DirectWrite
{
    public partial class DirectWriteFontRendererSettings
        : IFontRendererSettings,
          IDisposable
    {
        #region Constructors (IFontRendererSettings)

        /// <summary>
        /// Construction hands all setup to Initialize, passing the driver along with the requested
        /// intent and mode.
        /// </summary>
        public DirectWriteFontRendererSettings(
            DirectWriteTypographyDriver driver,
            TextDisplayIntent textDisplayIntent,
            TextRenderMode textRenderMode
            )
        {
            Initialize(driver, textDisplayIntent, textRenderMode);
        }

        #endregion

        #region Private Resources

        private DirectWriteTypographyDriver m_driver;

        private TextDisplayIntent m_textDisplayIntent;
        private TextRenderMode m_textRenderMode;

        private DWRITE_RENDERING_MODE m_renderingMode;
        private DWRITE_PIXEL_GEOMETRY m_pixelGeometry;
        private float m_gamma;
        private float m_enhancedContrast;
        private float m_clearTypeLevel;


        internal bool m_bUseGdiLayout;
        unsafe internal IDWriteRenderingParams* m_pRenderingParams;

        internal DWRITE_MEASURING_MODE m_measuringMode;
        internal D2D1_TEXT_ANTIALIAS_MODE m_textAntialiasMode;
        internal D2D1_DRAW_TEXT_OPTIONS m_drawTextOptions;

        #endregion

        #region Interface Implementations (IFontRendererSettings)

        public virtual TextDisplayIntent DisplayIntent
        {
            get
            {
                return m_textDisplayIntent;
            }
        } // DisplayIntent

        public virtual TextRenderMode RenderMode
        {
            get
            {
                return m_textRenderMode;
            }
        } // RenderMode

        #endregion

        #region Interface Implementations (IDisposable)

        public void Dispose()
        {
            // Dispose(true) runs before finalization is suppressed, so if the release throws, the
            // finalizer stays registered.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
