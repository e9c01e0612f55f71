/*
 * Wraps an IColorContext so that every member first runs the proxy's own VerifyNotDisposed check
 * and then forwards to InnerRef, the object supplied at construction. The proxy keeps no state of
 * its own beyond what ObjectRefProxy holds. Reads, the three Initialize methods and Equals pass
 * arguments and results straight through, so behaviour on bad input is whatever the wrapped object
 * does.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;
using PaintDotNet.Reflection;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed unsafe class IColorContextProxy
        : ObjectRefProxy<IColorContext>
        , IColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContextProxy(IColorContext objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs the wrapped object's own disposal check at construction, separately from the
            // proxy-level check that each member makes later.
            objectRef.VerifyNotDisposed();
        }

        public ExifColorSpace ExifColorSpace
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The check comes before InnerRef is read, the same order every member below
                // keeps.
                VerifyNotDisposed();
                return InnerRef.ExifColorSpace;
            }
        }

        public ColorProfileBigHash? ProfileBytesBigHash
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ProfileBytesBigHash;
            }
        }

        public ColorContextType Type
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Type;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ReadOnlyMemory<byte> GetProfileBytes()
        {
            VerifyNotDisposed();
            return InnerRef.GetProfileBytes();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InitializeFromExifColorSpace(ExifColorSpace exifColorSpace)
        {
            VerifyNotDisposed();
            InnerRef.InitializeFromExifColorSpace(exifColorSpace);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InitializeFromFilename(string filename)
        {
            VerifyNotDisposed();
            InnerRef.InitializeFromFilename(filename);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InitializeFromMemory(ReadOnlySpan<byte> profileBytes)
        {
            VerifyNotDisposed();
            // The span is handed on as is; the proxy neither copies it nor keeps it.
            InnerRef.InitializeFromMemory(profileBytes);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(IColorContext other)
        {
            VerifyNotDisposed();
            // other is passed on unchanged; this method does not unwrap it if it is itself a
            // proxy.
            return InnerRef.Equals(other);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The member is implemented explicitly, so reaching the wrapped object's version needs
            // the cast to IInternalImpl.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
