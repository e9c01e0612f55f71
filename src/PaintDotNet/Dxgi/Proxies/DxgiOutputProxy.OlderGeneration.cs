/*
 * Wraps an IDxgiOutput in a proxy that implements IDxgiOutput, forwarding every property and
 * method to InnerRef from the ObjectRefProxy base. Reads such as Description, FrameStatistics and
 * the mode queries go to the inner reference on every call, so nothing is cached between calls.
 * The ownership, display surface, gamma and vertical-blank calls are passed straight through as
 * well. The proxy itself enforces no order between calls such as TakeOwnership and
 * ReleaseOwnership.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    public class DxgiOutputProxy
        : ObjectRefProxy<IDxgiOutput>,
          IDxgiOutput
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiOutputProxy(IDxgiOutput objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public DxgiOutputDescription Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Description;
            }
        }

        public DxgiFrameStatistics FrameStatistics
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // Warning CS0618 is switched off around these accessors because the inner members they
            // forward to are marked obsolete; the proxy still exposes them unchanged.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.FrameStatistics;
            }
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public DxgiGammaControl GammaControl
        {
#pragma warning disable CS0618 // Type or member is obsolete
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.GammaControl;
            }

            // The setter hands the value to the inner reference without validating it.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                InnerRef.GammaControl = value;
            }
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public DxgiGammaControlCapabilities GammaControlCapabilities
        {
#pragma warning disable CS0618 // Type or member is obsolete
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.GammaControlCapabilities;
            }
#pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// concernedDevice defaults to null and is always forwarded explicitly, so omitting it
        /// passes null to the inner method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiModeDescription FindClosestMatchingMode(
            DxgiModeDescription modeToMatch,
            object? concernedDevice = null)
        {
            return InnerRef.FindClosestMatchingMode(
                modeToMatch,
                concernedDevice);
        }

        /// <summary>
        /// Format and flags are forwarded unchanged, and the list the inner reference returns is
        /// passed back as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<DxgiModeDescription> GetDisplayModeList(
            DxgiFormat format,
            DxgiEnumModesOptions flags)
        {
            return InnerRef.GetDisplayModeList(
                format,
                flags);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetDisplaySurfaceData(
            IDxgiSurface destination)
        {
            InnerRef.GetDisplaySurfaceData(
                destination);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReleaseOwnership()
        {
            InnerRef.ReleaseOwnership();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetDisplaySurface(
            IDxgiSurface scanoutSurface)
        {
            InnerRef.SetDisplaySurface(
                scanoutSurface);
        }

        /// <summary>
        /// The device, typed only as object, and the exclusive flag both go to the inner reference
        /// unchanged; no type check on the device happens here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TakeOwnership(
            object device,
            bool exclusive)
        {
            InnerRef.TakeOwnership(
                device,
                exclusive);
        }

        /// <summary>
        /// Blocks only as long as the inner call does; the proxy adds no wait or timeout of its
        /// own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WaitForVBlank()
        {
            InnerRef.WaitForVBlank();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent(Type interfaceType)
        {
            return this.InnerRef.GetParent(
                interfaceType);
        }
    }
}
