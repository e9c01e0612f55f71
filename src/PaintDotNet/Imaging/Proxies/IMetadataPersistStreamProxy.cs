/*
 * Guards a metadata object that can be saved to and loaded from streams. The factory casts the
 * reference to IMetadataPersistStream and wraps it. Loads, saves, the dirty flag, the size bound
 * and the class ID all pass through VerifyNotDisposed before reaching the inner object. The proxy
 * holds no dirty state of its own, so IsDirty reflects only what the inner object reports.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IMetadataPersistStreamProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IMetadataPersistStreamProxy((IMetadataPersistStream)objectRef, proxyOptions);
        }
    }

    internal sealed class IMetadataPersistStreamProxy
        : ObjectRefProxy<IMetadataPersistStream>
        , IMetadataPersistStream
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataPersistStreamProxy(IMetadataPersistStream objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// preferredVendor arrives as a read-only reference through in and is passed on the same
        /// way, so the nullable value is not copied at this hop. The stream is handed over exactly
        /// as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void LoadEx(Stream stream, in VendorID? preferredVendor, MetadataPersistOptions persistOptions)
        {
            VerifyNotDisposed();
            InnerRef.LoadEx(stream, in preferredVendor, persistOptions);
        }

        /// <summary>
        /// clearDirty is passed through unchanged; any change to IsDirty after a save comes from
        /// the inner object, not from this proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveEx(Stream stream, MetadataPersistOptions persistOptions, bool clearDirty)
        {
            VerifyNotDisposed();
            InnerRef.SaveEx(stream, persistOptions, clearDirty);
        }

        public bool IsDirty
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsDirty;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetSizeMax()
        {
            VerifyNotDisposed();
            return InnerRef.GetSizeMax();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Load(Stream stream)
        {
            VerifyNotDisposed();
            InnerRef.Load(stream);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Save(Stream stream, bool clearDirty)
        {
            VerifyNotDisposed();
            InnerRef.Save(stream, clearDirty);
        }

        public Guid ClassID
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ClassID;
            }
        }

        /// <summary>
        /// The explicit interface member routes to the public LoadEx. Calls made through
        /// IMetadataPersistStream and calls made on the proxy type therefore go through the same
        /// disposal check.
        /// </summary>
        void IMetadataPersistStream.LoadEx(Stream stream, in VendorID? preferredVendor, MetadataPersistOptions persistOptions)
        {
            LoadEx(stream, in preferredVendor, persistOptions);
        }
    }
}
