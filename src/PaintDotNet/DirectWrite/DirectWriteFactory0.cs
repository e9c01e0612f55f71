/*
 * Holds one process-wide DirectWrite factory and the default culture used for text work. The
 * shared instance is created once, when the type initializes, and is wrapped in a proxy set to
 * dispose the underlying factory. The default culture falls back to the current culture until a
 * settings controller assigns one. Only one controller can exist at a time, because creating one
 * sets a lock flag that only its disposal or finalization clears.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.SystemLayer;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PaintDotNet.DirectWrite
{
    internal abstract class DirectWriteFactory0
    {
        private protected DirectWriteFactory0()
        {
        }

        private static readonly IDirectWriteFactory instance = new DirectWriteFactoryProxy(Create(DirectWriteFactoryType.Default), ObjectRefProxyOptions.AutoDispose | ObjectRefProxyOptions.AlwaysCompatibleWith);
        public static IDirectWriteFactory Instance => instance;

        public static IDirectWriteFactory Create(DirectWriteFactoryType factoryType = DirectWriteFactoryType.Default) => SystemLayer.DirectWrite.CreateFactory(factoryType);

        /// <summary>
        /// Font names compare without regard to case under invariant-culture rules, so "Arial" and
        /// "ARIAL" are equal.
        /// </summary>
        internal static IEqualityComparer<string> FontNameComparer => StringComparer.InvariantCultureIgnoreCase;

        private static bool isDefaultSettingsLocked = false;
        private static CultureInfo? defaultCulture;

        /// <summary>
        /// While no override is set, this reads the current culture on every call, so it follows
        /// later changes to that culture.
        /// </summary>
        internal static CultureInfo DefaultCulture => defaultCulture ?? CultureInfo.CurrentCulture;

        internal sealed class DefaultDirectWriteSettingsController
            : IDisposable
        {
            public CultureInfo DefaultCulture
            {
                set => DirectWriteFactory0.defaultCulture = value;
            }

            internal DefaultDirectWriteSettingsController()
            {
                // A second controller created while one is still alive throws here, before the
                // lock flag is touched.
                if (DirectWriteFactory0.isDefaultSettingsLocked)
                {
                    ExceptionUtil.ThrowInvalidOperationException("Default DirectWrite settings are already locked");
                }

                DirectWriteFactory0.isDefaultSettingsLocked = true;
            }

            ~DefaultDirectWriteSettingsController()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                DirectWriteFactory0.isDefaultSettingsLocked = false;
            }
        }

        internal static DefaultDirectWriteSettingsController GetDefaultSettingsController()
        {
            return new();
        }
    }
}
