/*
 * Holds what an effect run sees of the app: the user's primary and secondary colors, brush size,
 * document info, source layer index and selection. It takes its own reference on the document info
 * and the selection info and releases both in Dispose. Colors and brush size are immutable values
 * set once in the constructor.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Effects
{
    internal sealed class EffectEnvironment
        : RefTrackedObject,
        IEffectEnvironment2
    {
        private IEffectDocumentInfo documentInfo;
        /// <summary>
        /// Index into Document.Layers of the layer the effect reads; it is not range-checked here.
        /// </summary>
        private readonly int sourceLayerIndex;
        private IEffectSelectionInfo selectionInfo;

        public EffectEnvironment(
            ManagedColor primaryColor,
            ManagedColor secondaryColor,
            float brushSize,
            IEffectDocumentInfo documentInfo,
            int sourceLayerIndex,
            IEffectSelectionInfo selectionInfo)
        {
            PrimaryColor = primaryColor;
            SecondaryColor = secondaryColor;
            BrushSize = brushSize;

            this.documentInfo = documentInfo.CreateRef();
            this.sourceLayerIndex = sourceLayerIndex;
            this.selectionInfo = selectionInfo.CreateRef();

            // The finalizer is suppressed from construction on, so the two held references are
            // released only through an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref documentInfo, disposing);
            DisposableUtil.Free(ref selectionInfo, disposing);

            base.Dispose(disposing);
        }

        public ManagedColor PrimaryColor { get; }

        ColorBgra32 IEffectEnvironment.PrimaryColor
        {
            get
            {
                // Converted on every read by rounding the native color to 8 bits per channel, with
                // halfway values rounded away from zero rather than to even.
                return ColorBgra32.Round(PrimaryColor.GetNativeValue(), MidpointRounding.AwayFromZero);
            }
        }

        public ManagedColor SecondaryColor { get; }

        ColorBgra32 IEffectEnvironment.SecondaryColor
        {
            get
            {
                return ColorBgra32.Round(SecondaryColor.GetNativeValue(), MidpointRounding.AwayFromZero);
            }
        }

        public float BrushSize { get; }

        /// <inheritdoc cref="IEffectEnvironment.Document"/>
        public IEffectDocumentInfo Document
        {
            get
            {
                // Returns the held reference without adding one, so the caller must not dispose
                // it.
                return this.documentInfo;
            }
        }

        /// <inheritdoc/>
        public int SourceLayerIndex
        {
            get
            {
                return this.sourceLayerIndex;
            }
        }

        public IEffectSelectionInfo Selection
        {
            get
            {
                // Same as Document: no new reference is added, so the caller does not own the
                // returned object.
                return this.selectionInfo;
            }
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
