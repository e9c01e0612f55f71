using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

#nullable enable

namespace PaintDotNet.Imaging
{
    [ComCallableWrapperImpl<IWICPalette, IPalette>]
    internal unsafe partial struct CWICPaletteCcw
        : IWICPalette.Interface, IComCallableWrapper<IPalette>
    {
        public HRESULT InitializePredefined(WICBitmapPaletteType ePaletteType, BOOL fAddTransparentColor)
        {
            try
            {
                GetObject().InitializePredefined((BitmapPaletteType)ePaletteType, fAddTransparentColor);
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT InitializeCustom(uint* pColors, uint cCount)
        {
            try
            {
                if (cCount > 0)
                {
                    // only ignore pColors if cCount == 0
                    Validate.IsNotNull(pColors);
                }

                ColorBgra32* pColorsBgra = (ColorBgra32*)pColors;
                ReadOnlySpan<ColorBgra32> cBgra = new ReadOnlySpan<ColorBgra32>(pColorsBgra, checked((int)cCount));
                GetObject().InitializeCustom(cBgra);
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT InitializeFromBitmap(IWICBitmapSource* pISurface, uint cCount, BOOL fAddTransparentColor)
        {
            try
            {
                Validate.IsNotNull(pISurface);
                using var comRef = ComObjectRef.CreateRef<IBitmapSource>(pISurface).NotNull();
                GetObject().InitializeFromBitmap(comRef, checked((int)cCount), fAddTransparentColor);
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT InitializeFromPalette(IWICPalette* pIPalette)
        {
            try
            {
                Validate.IsNotNull(pIPalette);
                using var comRef = ComObjectRef.CreateRef<IPalette>(pIPalette).NotNull();
                GetObject().InitializeFromPalette(comRef);
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT GetType(WICBitmapPaletteType* pePaletteType)
        {
            try
            {
                Validate.IsNotNull(pePaletteType);
                *pePaletteType = (WICBitmapPaletteType)GetObject().PaletteType;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT GetColorCount(uint* pcCount)
        {
            try
            {
                Validate.IsNotNull(pcCount);
                *pcCount = (uint)GetObject().Colors.Count;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT GetColors(uint cCount, uint* pColors, uint* pcActualColors)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(pColors)
                    .IsNotNull(pcActualColors)
                    .Check();

                var colors = GetObject().Colors;
                int actualColorCount = (int)Math.Min(cCount, (uint)colors.Count);

                for (int i = 0; i < actualColorCount; ++i)
                {
                    pColors[i] = colors[i].Bgra;
                }

                *pcActualColors = (uint)actualColorCount;

                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT IsBlackWhite(BOOL* pfIsBlackWhite)
        {
            try
            {
                Validate.IsNotNull(pfIsBlackWhite);
                *pfIsBlackWhite = GetObject().IsBlackWhite;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT IsGrayscale(BOOL* pfIsGrayscale)
        {
            try
            {
                Validate.IsNotNull(pfIsGrayscale);
                *pfIsGrayscale = GetObject().IsGrayscale;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT HasAlpha(BOOL* pfHasAlpha)
        {
            try
            {
                Validate.IsNotNull(pfHasAlpha);
                *pfHasAlpha = GetObject().HasAlpha;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        [ModuleInitializer]
        internal static void Register()
        {
            ComObject.RegisterCcwFactory<CWICPaletteCcw, IPalette>(__uuidof<IWICPalette>());
        }
    }
}
