/*
 * Wraps an IDevelopRaw, which also serves as an IBitmapSource, so each accessor and method first
 * runs the proxy's disposal check and then forwards to InnerRef. Settings such as contrast,
 * exposure, gamma, white point and tone curve pass straight through in both directions. Objects
 * the wrapped instance returns, such as the parameter set, metadata, thumbnail and color contexts,
 * come back as given and are not wrapped here. The bitmap members at the end include an explicit
 * IBitmapSource.CopyPixels that routes into the public CopyPixels, so both entry points share one
 * check.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;
using PaintDotNet.Reflection;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed unsafe class IDevelopRawProxy
        : ObjectRefProxy<IDevelopRaw>
        , IDevelopRaw
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDevelopRawProxy(IDevelopRaw objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object at construction; every later member instead checks the
            // proxy through its own VerifyNotDisposed.
            objectRef.VerifyNotDisposed();
        }

        public double Contrast
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // As in every accessor here, the check runs before InnerRef is read.
                VerifyNotDisposed();
                return InnerRef.Contrast;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The value goes through unchanged; the proxy applies no range check or clamping,
                // so any limits on contrast are left to the wrapped object.
                InnerRef.Contrast = value;
            }
        }

        public double ExposureCompensation
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ExposureCompensation;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Exposure compensation is forwarded as given, with no unit conversion or range
                // check here.
                InnerRef.ExposureCompensation = value;
            }
        }

        public double Gamma
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Gamma;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Gamma is not validated here either; zero or negative values reach the wrapped
                // object unchanged.
                InnerRef.Gamma = value;
            }
        }

        public KelvinRangeInfo KelvinRangeInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // There is no setter, so the range can only be read through the proxy; the proxy
                // does not check WhitePointKelvin against it.
                return InnerRef.KelvinRangeInfo;
            }
        }

        public NamedWhitePoint NamedWhitePoint
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.NamedWhitePoint;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The named white point, the Kelvin value and the RGB white point are three
                // separate setters forwarded independently; the proxy does nothing to keep them
                // consistent with each other.
                InnerRef.NamedWhitePoint = value;
            }
        }

        public double NoiseReduction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.NoiseReduction;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Forwarded as given, without a range check.
                InnerRef.NoiseReduction = value;
            }
        }

        public RawCapabilitiesInfo RawCapabilitiesInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Read-only; the proxy does not consult these capabilities before forwarding any
                // setter, so unsupported settings still reach the wrapped object.
                return InnerRef.RawCapabilitiesInfo;
            }
        }

        public RawRenderMode RenderMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RenderMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The render mode is passed through as given.
                InnerRef.RenderMode = value;
            }
        }

        public double Rotation
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Rotation;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Rotation is a double forwarded unchanged; the proxy neither rounds it to right
                // angles nor normalises it into a range.
                InnerRef.Rotation = value;
            }
        }

        public double Saturation
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Saturation;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Forwarded unchanged, like the other numeric settings.
                InnerRef.Saturation = value;
            }
        }

        public double Sharpness
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Sharpness;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Forwarded unchanged, with no clamping in the proxy.
                InnerRef.Sharpness = value;
            }
        }

        public double Tint
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Tint;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Tint reaches the wrapped object exactly as given.
                InnerRef.Tint = value;
            }
        }

        public IReadOnlyList<RawToneCurvePoint> ToneCurve
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The list is returned as the wrapped object gives it; the proxy makes no copy.
                return InnerRef.ToneCurve;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The caller's list reference is handed over as is; the proxy neither copies it
                // nor checks the order or count of points, so any copying or validation is left to
                // the wrapped object.
                InnerRef.ToneCurve = value;
            }
        }

        public int WhitePointKelvin
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.WhitePointKelvin;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // An int Kelvin value, forwarded without checking it against KelvinRangeInfo.
                InnerRef.WhitePointKelvin = value;
            }
        }

        public WhitePointRgb WhitePointRgb
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.WhitePointRgb;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The RGB white point is forwarded as given.
                InnerRef.WhitePointRgb = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPropertyBag2 GetCurrentParameterSet()
        {
            VerifyNotDisposed();
            // The returned property bag comes straight from the wrapped object and is not wrapped
            // in a proxy here.
            return InnerRef.GetCurrentParameterSet();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void LoadParameterSet(RawParameterSet parameterSet)
        {
            VerifyNotDisposed();
            // The RawParameterSet value is passed through unchanged.
            InnerRef.LoadParameterSet(parameterSet);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetDestinationColorContext(IColorContext? colorContext)
        {
            VerifyNotDisposed();
            // The signature allows null, and null is forwarded as null; what a null destination
            // means is up to the wrapped object.
            InnerRef.SetDestinationColorContext(colorContext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetNotificationCallback(IDevelopRawNotificationCallback? callback)
        {
            VerifyNotDisposed();
            // The callback is forwarded as given, null included; this method does not wrap it in
            // an IDevelopRawNotificationCallbackProxy.
            InnerRef.SetNotificationCallback(callback);
        }

        public IReadOnlyList<IColorContext> ColorContexts
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The list and the color contexts in it are returned as the wrapped object
                // supplies them, not as IColorContextProxy instances.
                return InnerRef.ColorContexts;
            }
        }

        public IMetadataQueryReader Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The metadata reader is returned without proxy wrapping.
                return InnerRef.Metadata;
            }
        }

        public IBitmapSource Thumbnail
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The thumbnail bitmap source is likewise returned directly from the wrapped
                // object.
                return InnerRef.Thumbnail;
            }
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Size is read from the wrapped object on each access; nothing is cached in the
                // proxy.
                return InnerRef.Size;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // This explicit IBitmapSource implementation only calls the public CopyPixels, so
            // calls through the interface and through the proxy type reach the same disposal check
            // and forward.
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            VerifyNotDisposed();
            // The raw buffer pointer, stride, size and optional source rectangle are passed on
            // unchanged, with srcRect passed by readonly reference. The proxy does not check that
            // bufferSize is large enough for bufferStride and the requested rows, so the caller
            // must size the buffer for the wrapped object.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            // The palette object is returned straight from the wrapped object.
            return InnerRef.GetPalette();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Reached through a cast because the member is an explicit interface implementation.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
