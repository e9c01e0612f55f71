/*
 * Manages a device context described by a set of creation parameters and a target size. It holds
 * its own reference to a Direct2D factory for its whole lifetime. The constructors validate and
 * store the parameters, and EnsureCreated builds the context through CreateOrRecreate when none
 * exists. Changing any creation parameter tears down an existing context, and the context is then
 * left uncreated. Changing the size while a context exists rebuilds it at once. Destroy releases
 * the target bitmaps and the context, and Dispose also drops the factory reference.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class WarpDeviceContextHandler
        : RefTrackedObject,
        IDeviceContextHandler
    {
        /// <summary>
        /// This reference is owned by the handler: it is taken with CreateRef in the constructor
        /// and freed in Dispose.
        /// </summary>
        private IDirect2DFactory direct2DFactory;

        private Rendering.SizeInt32 targetSize;

        private bool allowHardwareDevice;
        private Direct3D11.D3D11CreateDeviceFlag createDeviceFlag;
        private Direct3D.D3DFeatureLevel minFeatureLevel;
        private DeviceFeatureMask requiredDeviceFeatures;
        private DeviceContextOptions deviceContextOptions;
        private BufferPrecisionMask requiredBufferPrecisions;
        private DxgiFormatMask requiredDxgiFormats;
        private DevicePixelFormat targetPixelFormat;

        /// <summary>
        /// A non-null deviceContext is exactly what IsCreated reports. The three fields below are
        /// released together by Destroy.
        /// </summary>
        private IDeviceContext deviceContext;
        private IBitmap targetBitmap;
        private IDeviceBitmap targetDeviceBitmap;

        /// <summary>
        /// Copies each value from the parameters object. PreferredHardwareAdapter is not copied,
        /// because this class always reports null for it.
        /// </summary>
        public WarpDeviceContextHandler(
            IDirect2DFactory direct2DFactory,
            Rendering.SizeInt32 targetSize,
            IDeviceContextParameters parameters)
            : this(
                  direct2DFactory,
                  targetSize,
                  parameters.TargetPixelFormat,
                  parameters.AllowHardwareDevice,
                  parameters.CreateDeviceFlag,
                  parameters.MinFeatureLevel,
                  parameters.RequiredDeviceFeatures,
                  parameters.DeviceContextOptions,
                  parameters.RequiredBufferPrecisions,
                  parameters.RequiredDxgiFormats)
        {
        }

        public WarpDeviceContextHandler(
            IDirect2DFactory direct2DFactory,
            Rendering.SizeInt32 targetSize,
            DevicePixelFormat targetPixelFormat,
            bool allowHardwareDevice,
            Direct3D11.D3D11CreateDeviceFlag createDeviceFlag,
            Direct3D.D3DFeatureLevel minFeatureLevel,
            DeviceFeatureMask requiredDeviceFeatures,
            DeviceContextOptions deviceContextOptions,
            BufferPrecisionMask requiredBufferPrecisions,
            DxgiFormatMask requiredDxgiFormats)
        {
            // A null factory, or a width or height that is zero or negative (for example 0 by
            // 600), fails here before any field is set.
            Validate.Begin()
                .IsNotNull(direct2DFactory, nameof(direct2DFactory))
                .IsPositive(targetSize.Width, "targetSize.Width")
                .IsPositive(targetSize.Height, "targetSize.Height")
                .Check();

            // A separate reference is taken so that the caller stays free to dispose its own.
            this.direct2DFactory = direct2DFactory.CreateRef();
            this.targetSize = targetSize;
            this.targetPixelFormat = targetPixelFormat;
            this.allowHardwareDevice = allowHardwareDevice;
            this.createDeviceFlag = createDeviceFlag;
            this.minFeatureLevel = minFeatureLevel;
            this.requiredDeviceFeatures = requiredDeviceFeatures;
            this.deviceContextOptions = deviceContextOptions;
            this.requiredBufferPrecisions = requiredBufferPrecisions;
            this.requiredDxgiFormats = requiredDxgiFormats;
        }

        protected override void Dispose(bool disposing)
        {
            // The device resources are torn down only on the disposing path. The factory is freed
            // on both paths, with the flag passed along.
            if (disposing)
            {
                EnsureDestroyed();
            }

            DisposableUtil.Free(ref this.direct2DFactory, disposing);

            base.Dispose(disposing);
        }

        public IDirect2DFactory Factory => this.direct2DFactory;

        /// <summary>
        /// Tries to view the factory ref as a COM object ref and asks it through QueryInterface for
        /// ID2D1Factory7, returning that HRESULT. The temporary ref is disposed by the using
        /// declaration. A factory that is not COM-backed is treated as an internal error.
        /// </summary>
        unsafe HRESULT IFactoryProperty.GetFactory(ID2D1Factory7** ppFactory)
        {
            using var factoryComObjectRef = this.direct2DFactory.TryCastOrCreateRefUnsafe<IComObjectRef>();

            if (factoryComObjectRef.HasRef)
            {
                return factoryComObjectRef.Ref.QueryInterface(ppFactory);
            }
            else
            {
                throw new InternalErrorException();
            }
        }

        public Rendering.SizeInt32 TargetSize
        {
            get => this.targetSize;

            set
            {
                // Setting an equal size does nothing. A different size while a context exists
                // calls CreateOrRecreate right away. Otherwise the size is only stored.
                if (value != this.targetSize)
                {
                    this.targetSize = value;

                    if (IsCreated)
                    {
                        CreateOrRecreate();
                    }
                }
            }
        }

        public bool AllowHardwareDevice
        {
            get => this.allowHardwareDevice;

            set
            {
                // Every creation-parameter setter follows this pattern: the existing context is
                // destroyed before the new value is stored, and nothing is recreated. For example,
                // flipping AllowHardwareDevice while created leaves IsCreated false and
                // DeviceContext null until EnsureCreated is called.
                if (value != this.allowHardwareDevice)
                {
                    EnsureDestroyed();
                    this.allowHardwareDevice = value;
                }
            }
        }

        /// <summary>
        /// No adapter is ever preferred by this handler.
        /// </summary>
        Dxgi.IDxgiAdapter IDeviceContextParameters.PreferredHardwareAdapter => null;

        public bool IsUsingHardwareDevice
        {
            get
            {
                // Asking before creation is an error. Once created, this handler always answers
                // false.
                if (!IsCreated)
                {
                    throw new InvalidOperationException();
                }

                return false;
            }
        }

        public Direct3D11.D3D11CreateDeviceFlag CreateDeviceFlag
        {
            get => this.createDeviceFlag;

            set
            {
                if (value != this.createDeviceFlag)
                {
                    EnsureDestroyed();
                    this.createDeviceFlag = value;
                }
            }
        }

        public Direct3D.D3DFeatureLevel MinFeatureLevel
        {
            get => this.minFeatureLevel;

            set
            {
                if (value != this.minFeatureLevel)
                {
                    EnsureDestroyed();
                    this.minFeatureLevel = value;
                }
            }
        }

        public DeviceFeatureMask RequiredDeviceFeatures
        {
            get => this.requiredDeviceFeatures;

            set
            {
                if (value != this.requiredDeviceFeatures)
                {
                    EnsureDestroyed();
                    this.requiredDeviceFeatures = value;
                }
            }
        }

        public DeviceContextOptions DeviceContextOptions
        {
            get => this.deviceContextOptions;

            set
            {
                if (value != this.deviceContextOptions)
                {
                    EnsureDestroyed();
                    this.deviceContextOptions = value;
                }
            }
        }

        public BufferPrecisionMask RequiredBufferPrecisions
        {
            get => this.requiredBufferPrecisions;

            set
            {
                if (value != this.requiredBufferPrecisions)
                {
                    EnsureDestroyed();
                    this.requiredBufferPrecisions = value;
                }
            }
        }

        public DxgiFormatMask RequiredDxgiFormats
        {
            get => this.requiredDxgiFormats;

            set
            {
                if (value != this.requiredDxgiFormats)
                {
                    EnsureDestroyed();
                    this.requiredDxgiFormats = value;
                }
            }
        }

        public DevicePixelFormat TargetPixelFormat
        {
            get => this.targetPixelFormat;

            set
            {
                if (value != this.targetPixelFormat)
                {
                    EnsureDestroyed();
                    this.targetPixelFormat = value;
                }
            }
        }

        /// <summary>
        /// Every member that checks for an existing device context uses this test.
        /// </summary>
        public bool IsCreated => this.deviceContext is not null;

        public IDeviceContext DeviceContext => this.deviceContext;

        /// <summary>
        /// Returns the device-bitmap form of the target, not the targetBitmap field. It is null
        /// when no context exists.
        /// </summary>
        public IDeviceBitmap TargetBitmap => this.targetDeviceBitmap;

        /// <summary>
        /// Each call hands out a new reference, unlike Factory, which returns the handler's own.
        /// </summary>
        public IDirect2DFactory GetDirect2DFactory() => this.direct2DFactory.CreateRef();

        /// <summary>
        /// Repeated calls do nothing once a context exists.
        /// </summary>
        public void EnsureCreated()
        {
            if (!IsCreated)
            {
                CreateOrRecreate();
            }
        }

        /// <summary>
        /// Safe to call repeatedly. A second call finds IsCreated false and returns.
        /// </summary>
        public void EnsureDestroyed()
        {
            if (IsCreated)
            {
                Destroy();
            }
        }

        private void Destroy()
        {
            // The trace event spans the whole teardown and ends when the using scope closes.
            using var trace = Systrace.BeginEvent($"{nameof(WarpDeviceContextHandler)}::{nameof(Destroy)}");

            // Frees the target device bitmap first, then the context, then the target bitmap.
            DisposableUtil.Free(ref this.targetDeviceBitmap);
            DisposableUtil.Free(ref this.deviceContext);
            DisposableUtil.Free(ref this.targetBitmap);
        }

        /// <summary>
        /// Empty body: the class only needs to implement the member, and there is nothing to do
        /// here.
        /// </summary>
        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
