using PaintDotNet.ComponentModel;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Process-wide configuration for DirectWrite factories. The three settings below must be
    /// assigned before the first read of Instance, because that read freezes them.
    /// </summary>
    public static partial class DirectWriteFactory
    {
        private static bool useDWriteCore = false;
        private static bool instanceCreated = false;
        private static string? dwriteCoreFallbackFontFileName = null;
        private static string? dwriteCoreFallbackFontFamilyName = null;

        /// <summary>
        /// When true, new DirectWrite factory instances created via <see cref="Create(DirectWriteFactoryType)"/>
        /// will be DWriteCore factories instead of DirectWrite.
        /// </summary>
        /// <remarks>
        /// This setting cannot be changed after <see cref="Instance"/> has been called, otherwise an
        /// <see cref="InvalidOperationException"/> will be thrown.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <see cref="Instance"/> has already been called.
        /// </exception>
        internal static bool UseDWriteCore
        {
            get => useDWriteCore;

            set
            {
                // Setting instanceCreated happens when InstanceHolder initializes, so any change
                // after that point is rejected rather than silently ignored by the already-built
                // global factory.
                if (instanceCreated)
                {
                    throw new InvalidOperationException("The DirectWrite factory instance has already been created");
                }

                useDWriteCore = value;
            }
        }

        /// <summary>
        /// The path for an optional fallback font file for DWriteCore.
        /// </summary>
        /// <remarks>
        /// The fallback is a font file that will be inserted as a last-ditch fallback to be
        /// used by all text formats created by DWriteCore factory instances. DWriteCore does
        /// not use the GDI font fallback chains that DirectWrite does. So if text is rendered
        /// that has characters which did not exist in any of the fonts on the system, you'll
        /// just get missing glyphs (empty boxes) for those characters. This adds a font file
        /// to the fallback chain for all text formats created by DWriteCore factory instances.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <see cref="Instance"/> has already been called.
        /// </exception>
        internal static string? DWriteCoreFallbackFontFileName
        {
            get => dwriteCoreFallbackFontFileName;

            set
            {
                if (instanceCreated)
                {
                    throw new InvalidOperationException("The DirectWrite factory instance has already been created");
                }

                dwriteCoreFallbackFontFileName = value;
            }
        }

        /// <summary>
        /// The name of the font family to use as the last-ditch fallback font.
        /// </summary>
        /// <remarks>
        /// See <see cref="DWriteCoreFallbackFontFileName"/> for further explanation.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <see cref="Instance"/> has already been called.
        /// </exception>
        internal static string? DWriteCoreFallbackFontFamilyName
        {
            get => dwriteCoreFallbackFontFamilyName;

            set
            {
                if (instanceCreated)
                {
                    throw new InvalidOperationException("The DirectWrite factory instance has already been created");
                }

                dwriteCoreFallbackFontFamilyName = value;
            }
        }

        /// <summary>
        /// Provides the per-process global instance of an <see cref="IDirectWriteFactory"/>
        /// that can be used.
        /// </summary>
        /// <remarks>
        /// To get a non-global instance, use the <see cref="Create"/> method. However, it
        /// is recommended that you use a global instance.
        /// </remarks>
        internal static IDirectWriteFactory Instance => InstanceHolder.Instance;

        /// <summary>
        /// Creates a new <see cref="IDirectWriteFactory"/> instance.
        /// </summary>
        /// <param name="factoryType">The type of factory to create.</param>
        /// <returns>A new <see cref="IDirectWriteFactory"/> instance.</returns>
        /// <remarks>
        /// It is recommended that you use <see cref="Instance"/> instead of calling this.
        /// </remarks>
        internal static IDirectWriteFactory Create(DirectWriteFactoryType factoryType = DirectWriteFactoryType.Shared)
        {
            // UseDWriteCore and the fallback settings are read on every call, so factories made
            // with Create after Instance still see the same values, since the setters refuse
            // changes once Instance exists.
            if (useDWriteCore)
            {
                // The wrapper is built from innerFactory inside the using block, so it must hold
                // its own reference; this local one is released when the block ends.
                using (var innerFactory = DWriteCore.CreateFactory7(factoryType))
                {
                    // A relative file name is resolved against the application directory rather
                    // than the current directory; for example "Fonts\x.ttf" becomes BaseDirectory
                    // plus "Fonts\x.ttf". A null name stays null and disables the fallback.
                    string? dwriteCoreFallbackFontFilePath =
                        dwriteCoreFallbackFontFileName is null
                            ? null
                            : Path.GetFullPath(dwriteCoreFallbackFontFileName, AppContext.BaseDirectory);

                    return new DWriteCoreFactoryWrapper(innerFactory, dwriteCoreFallbackFontFilePath, dwriteCoreFallbackFontFamilyName);
                }
            }
            else
            {
                return PaintDotNet.DirectWrite.DWrite.CreateFactory7(factoryType);
            }
        }

        /// <summary>
        /// Font names compare using the current culture and ignore case, so "arial" and "Arial" are
        /// treated as the same font.
        /// </summary>
        internal static IEqualityComparer<string?> FontNameComparer => StringComparer.CurrentCultureIgnoreCase;

        /// <summary>
        /// The nested class defers creation until Instance is first read, and the runtime's type
        /// initializer guarantees CreateInstance runs at most once, even across threads.
        /// </summary>
        private static class InstanceHolder
        {
            private static IDirectWriteFactory CreateInstance()
            {
                // This flag is set before Create runs, so the setters start rejecting changes even
                // while construction is still in progress.
                instanceCreated = true;

                var factory = Create();
                // Callers receive a proxy rather than the raw factory.
                var result = factory.CreateProxy();
                return result;
            }

            public static readonly IDirectWriteFactory Instance = CreateInstance();
        }
    }
}
