/*
 * Wraps an IColorProfile so that each profile query, color-context call, equality test and
 * resource-provider call goes through a proxy. CreateProxy casts the IObjectRef to IColorProfile
 * and builds the proxy around it. The proxy holds the object as InnerRef, and every member calls
 * VerifyNotDisposed before delegating. Results come straight from the wrapped object and are not
 * wrapped themselves, including returned color contexts, profiles and resources, so the proxy adds
 * no state of its own beyond its base class.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IColorProfileProxyFactory :
        ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when objectRef is not an IColorProfile.
            return new IColorProfileProxy(
                (IColorProfile)objectRef,
                proxyOptions);
        }
    }

    internal sealed class IColorProfileProxy :
        ObjectRefProxy<IColorProfile>,
        IColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorProfileProxy(
            IColorProfile objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the object being wrapped after the base constructor has taken it, so a
            // profile that fails the check cannot be wrapped.
            objectRef.VerifyNotDisposed();
        }
        #region Interface Implementation - IColorProfile

        #region Property Gets

        public CicpColorSpace? CicpColorSpace
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // This is nullable, and a null from the wrapped profile is passed through
                // unchanged.
                return this.InnerRef.CicpColorSpace;
            }
        }

        public ColorProfileColorModel ColorModel
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.ColorModel;
            }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.Description;
            }
        }

        public ColorProfileFlags Flags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.Flags;
            }
        }

        public bool HasRgbTrc
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.HasRgbTrc;
            }
        }

        public bool HasRgbXyz
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.HasRgbXyz;
            }
        }

        public bool HasTable
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.HasTable;
            }
        }

        public bool HasUnclampedTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.HasUnclampedTransform;
            }
        }

        /// <summary>
        /// Exposes the wrapped profile's handle as is. Any later use of that handle does not go
        /// through this proxy or its check.
        /// </summary>
        public PhotoSauce.MagicScaler.Experimental.IColorProfileHandle MagicProfileHandle
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.MagicProfileHandle;
            }
        }

        public Rendering.Matrix4x4Double? Matrix
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.Matrix;
            }
        }

        /// <summary>
        /// The proxy makes no copy of its own, so the memory returned is whatever the wrapped
        /// profile supplies.
        /// </summary>
        public ReadOnlyMemory<byte> ProfileBytes
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.ProfileBytes;
            }
        }

        /// <summary>
        /// Both hashes are read from the wrapped profile, so the proxy and its inner object report
        /// the same hash values.
        /// </summary>
        public ColorProfileBigHash ProfileBytesBigHash
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.ProfileBytesBigHash;
            }
        }

        public int ProfileBytesHash
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.ProfileBytesHash;
            }
        }

        #endregion

        #region Methods
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Direct2D1.IDeviceColorContext CreateDeviceColorContext(Direct2D1.IDeviceColorContextFactory factory)
        {
            VerifyNotDisposed();
            // The factory is passed through, and the created device color context is returned
            // unwrapped.
            return this.InnerRef.CreateDeviceColorContext(factory);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContext GetColorContext()
        {
            VerifyNotDisposed();
            // GetColorContext and GetColorContextNoAddRef each forward to their own counterpart,
            // so the proxy adds no reference handling on either path.
            return this.InnerRef.GetColorContext();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContext GetColorContextNoAddRef()
        {
            VerifyNotDisposed();
            return this.InnerRef.GetColorContextNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorProfile TryLinearize()
        {
            VerifyNotDisposed();
            // The same pairing applies here: each variant forwards to its counterpart, and
            // whatever profile comes back is not wrapped in a proxy.
            return this.InnerRef.TryLinearize();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorProfile TryLinearizeNoAddRef()
        {
            VerifyNotDisposed();
            return this.InnerRef.TryLinearizeNoAddRef();
        }

        #endregion

        #endregion

        #region Interface Implementation - IEquatable<IColorProfile>

        #region Methods
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(IColorProfile? other)
        {
            VerifyNotDisposed();
            // other is passed as is, so the wrapped profile's Equals decides whether a proxy
            // equals its inner profile or another proxy. This class declares no Object.Equals or
            // GetHashCode override.
            return InnerRef.Equals(other);
        }

        #endregion

        #endregion

        #region Interface Implementation - IResourceProvider<IDeviceColorContext>

        #region Property Gets

        public PaintDotNet.ObjectModel.ResourceID ResourceID
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Reports the wrapped profile's ID here and its version below, so code keyed on
                // these values cannot tell the proxy from its inner object.
                return InnerRef.ResourceID;
            }
        }

        public long ResourceVersion
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ResourceVersion;
            }
        }

        #endregion

        #region Methods
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CanUpdateResource(ComponentModel.IObjectRef resource, long oldVersion)
        {
            // The resource-provider calls forward the services, resource and old version
            // unchanged. Creating and updating the resource is left to the wrapped profile, not
            // the proxy.
            VerifyNotDisposed();
            return InnerRef.CanUpdateResource(resource, oldVersion);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ComponentModel.IObjectRef CreateResource(IServiceProvider services)
        {
            VerifyNotDisposed();
            return InnerRef.CreateResource(services);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void UpdateResource(IServiceProvider services, ComponentModel.IObjectRef resource, long oldVersion)
        {
            VerifyNotDisposed();
            InnerRef.UpdateResource(services, resource, oldVersion);
        }

        #endregion

        #endregion

    }
}
