/*
 * Describes a codec that can be installed from the store. It holds its file extensions, whether
 * the OS supports it, and whether it can be installed from a given URL. Whether the decoder and
 * the encoder are present is found by caller-supplied probe functions. Each probe runs lazily, at
 * most once, and only after IsSupported has been checked.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Windows;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PaintDotNet.Imaging
{
    internal sealed class MicrosoftStoreCodecInfo
    {
        private readonly Lazy<bool> isDecoderAvailableLazy;
        private readonly Lazy<bool> isEncoderAvailableLazy;

        public bool IsSupported { get; }
        public IReadOnlyList<string> LoadExtensions { get; }
        public IReadOnlyList<string> SaveExtensions { get; }
        /// <summary>
        /// The &amp;&amp; short-circuits, so on an unsupported OS the probe never runs and the Lazy
        /// is never forced.
        /// </summary>
        public bool IsDecoderAvailable => this.IsSupported && this.isDecoderAvailableLazy.Value;
        public bool IsEncoderAvailable => this.IsSupported && this.isEncoderAvailableLazy.Value;

        public bool CanBeInstalled { get; }
        public string InstallUrl { get; }

        internal MicrosoftStoreCodecInfo(bool isSupported, IEnumerable<string> loadExtensions, IEnumerable<string> saveExtensions, Func<bool> isDecoderAvailableFn, Func<bool> isEncoderAvailableFn, bool canBeInstalled, string installUrl)
        {
            Validate.Begin()
                .IsNotNull(loadExtensions, nameof(loadExtensions))
                .IsNotNull(saveExtensions, nameof(saveExtensions))
                .IsNotNull(isDecoderAvailableFn, nameof(isDecoderAvailableFn))
                .IsNotNull(isEncoderAvailableFn, nameof(isEncoderAvailableFn))
                .IsNotNullOrWhiteSpace(installUrl, nameof(installUrl))
                .Check();

            this.IsSupported = isSupported;
            // ToArray takes a snapshot, so later changes to the caller's sequences do not show up
            // here.
            this.LoadExtensions = loadExtensions.ToArray();
            this.SaveExtensions = saveExtensions.ToArray();
            // ExecutionAndPublication lets only one thread run the probe. The result, or a thrown
            // exception, is cached for every later read.
            this.isDecoderAvailableLazy = new(isDecoderAvailableFn, LazyThreadSafetyMode.ExecutionAndPublication);
            this.isEncoderAvailableLazy = new(isEncoderAvailableFn, LazyThreadSafetyMode.ExecutionAndPublication);
            this.CanBeInstalled = canBeInstalled;
            this.InstallUrl = installUrl;
        }
    }
}
