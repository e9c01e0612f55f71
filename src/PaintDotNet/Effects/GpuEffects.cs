/*
 * Declares the public contract for GPU effects: option flags and alpha-mode enums, plus interfaces
 * for effects, options, environments, selections, layers and render info, with no behavior of
 * their own. Each "2" or more specific interface re-declares inherited members with `new` to
 * return a narrower type, such as IGpuEffectInputImage in place of IDeviceImage. Render info comes
 * in pairs: a read-only view, and a mutable form that adds setters and turns back into the view
 * through ToReadOnly. Options carry an internal version number and an internal Clone that returns
 * a concrete options class.
 */
using System;
using System.Collections.Immutable;
using System.Drawing;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;

namespace PaintDotNet.Effects
{
    namespace Gpu
    {
        /// <summary>
        /// The values are single bits combined with bitwise OR, so both options can be set at once,
        /// e.g. DisableSelectionClipping | ForceAliasedSelectionQuality = 2 | 4 = 6, and None (0)
        /// means no option is set.
        /// </summary>
        [Flags]
        public enum GpuEffectRenderingFlags
            : ulong
        {
            None = 0,

            // These flags deal with clipping by selection.
            DisableSelectionClipping = 2,

            ForceAliasedSelectionQuality = 4,
        }

        public interface IGpuEffect
            : IEffect
        {
            IGpuEffectOptions Options { get; }

            IGpuEffectEnvironment Environment { get; }
        }

        /// <summary>
        /// Re-declaring Environment with `new` leaves two interface members, so an implementing
        /// class must supply both the base-typed and the narrower IGpuEffectEnvironment2 property.
        /// </summary>
        public interface IGpuEffect2
            : IGpuEffect
        {
            new IGpuEffectEnvironment2 Environment { get; }
        }

        public interface IGpuImageEffect
            : IGpuEffect2
        {
            new IGpuImageEffectOptions Options { get; }
        }

        /// <summary>
        /// Its internal members can only be named, and so implemented, inside the declaring
        /// assembly, while code outside sees only the public properties.
        /// </summary>
        public interface IReadOnlyGpuEffectRenderInfo
            : IInternalImpl
        {
            GpuEffectRenderingFlags Flags { get; }
            GpuEffectColorContext ColorContext { get; }

            internal bool EnableInputImageCaching { get; }
            GpuEffectAlphaMode InputAlphaMode { get; }
            GpuEffectAlphaMode OutputAlphaMode { get; }

            internal BufferPrecision InputBufferPrecision { get; }
            /// <summary>
            /// Nullable, unlike InputBufferPrecision, so this precision can be left unset.
            /// </summary>
            internal BufferPrecision? EffectBufferPrecision { get; }
            internal IDeviceContextParameters DeviceContextParameters { get; }
        }

        /// <summary>
        /// Each property is re-declared with a setter, and ToReadOnly returns the read-only form of
        /// the settings.
        /// </summary>
        public interface IGpuEffectRenderInfo
            : IReadOnlyGpuEffectRenderInfo
        {
            internal IReadOnlyGpuEffectRenderInfo ToReadOnly();

            new GpuEffectRenderingFlags Flags { get; set; }

            new GpuEffectColorContext ColorContext { get; set; }

            internal new bool EnableInputImageCaching { get; set; }
            new GpuEffectAlphaMode InputAlphaMode { get; set; }
            new GpuEffectAlphaMode OutputAlphaMode { get; set; }

            internal new BufferPrecision InputBufferPrecision { get; set; }
            internal new BufferPrecision? EffectBufferPrecision { get; set; }
            /// <summary>
            /// The settable type is IDeviceContextParametersInit, while the read-only view exposes
            /// IDeviceContextParameters.
            /// </summary>
            internal new IDeviceContextParametersInit DeviceContextParameters { get; set; }
        }

        /// <summary>
        /// ToReadOnly is re-declared at each level so the image form returns an image view and the
        /// drawing form below returns a drawing view.
        /// </summary>
        public interface IGpuImageEffectRenderInfo
            : IReadOnlyGpuImageEffectRenderInfo,
              IGpuEffectRenderInfo
        {
            internal new IReadOnlyGpuImageEffectRenderInfo ToReadOnly();
        }

        public interface IGpuDrawingEffectRenderInfo
            : IReadOnlyGpuDrawingEffectRenderInfo,
              IGpuImageEffectRenderInfo
        {
            internal new IReadOnlyGpuDrawingEffectRenderInfo ToReadOnly();
        }

        internal enum GpuEffectOptionsVersion
        {
            Version1 = 1,
            Version2 = 2,

            /// <summary>
            /// An alias, so CurrentVersion has the value 2 and compares equal to Version2; moving
            /// to a new version means repointing it.
            /// </summary>
            CurrentVersion = Version2,
        }

        public interface IGpuEffectOptions
            : IEffectOptions
        {
            internal GpuEffectOptionsVersion Version { get; }

            /// <summary>
            /// This is the color context that effects are rendered into
            /// </summary>
            internal GpuEffectColorContext DefaultColorContext { get; }

            /// <summary>
            /// Clone returns the concrete options class, and the image and drawing options
            /// interfaces narrow it to their own classes.
            /// </summary>
            internal GpuEffectOptions Clone();
        }

        public interface IGpuImageEffectOptions
            : IGpuEffectOptions
        {
            internal new GpuImageEffectOptions Clone();
        }

        public interface IGpuDrawingEffectOptions
            : IGpuImageEffectOptions
        {
            internal new GpuDrawingEffectOptions Clone();
        }

        /// <summary>
        /// The four alias names all hold the value 2, the same as UpdateOutput, so at run time they
        /// cannot be told apart from each other or from UpdateOutput; a switch may have only one
        /// case for 2.
        /// </summary>
        public enum InspectTokenAction
        {
            None = 0,
            RecreateOutput = 1,
            UpdateOutput = 2,

            // Names the effects use for a change that OnUpdateOutput applies to the existing output.
            Invalidate = UpdateOutput,
            PostUpdateOutput = UpdateOutput,
            RasterizeTemporaryAndUpdateOutput = UpdateOutput,
            RenderOnlyIfPreview = UpdateOutput,
        }

        /// <summary>
        /// Gives an effect the imaging, Direct2D and DirectWrite factories together with selection,
        /// document and source image data.
        /// </summary>
        public interface IGpuEffectEnvironment
            : IEffectEnvironment2
        {
            IImagingFactory ImagingFactory { get; }
            IDirect2DFactory Direct2DFactory { get; }
            IDirectWriteFactory DirectWriteFactory { get; }

            new IGpuEffectSelectionInfo Selection { get; }
            new IGpuEffectDocumentInfo Document { get; }

            IDeviceImage SourceImage { get; }
        }

        /// <summary>
        /// Narrows Selection, Document and SourceImage to their version 2 types, so SourceImage
        /// becomes an IGpuEffectInputImage.
        /// </summary>
        public interface IGpuEffectEnvironment2
            : IGpuEffectEnvironment
        {
            new IGpuEffectSelectionInfo2 Selection { get; }
            new IGpuEffectDocumentInfo2 Document { get; }

            new IGpuEffectInputImage SourceImage { get; }
        }

        public interface IGpuEffectSelectionInfo
            : IEffectSelectionInfo
        {
            /// <summary>
            /// Gets the effective selection as a geometry.
            /// </summary>
            IGeometry Geometry { get; }

            /// <summary>
            /// Gets the effective selection as a mask image.
            /// </summary>
            IDeviceImage MaskImage { get; }
        }

        /// <summary>
        /// MaskImage is narrowed from IDeviceImage to IGpuEffectInputImage, matching SourceImage in
        /// IGpuEffectEnvironment2.
        /// </summary>
        public interface IGpuEffectSelectionInfo2
            : IGpuEffectSelectionInfo
        {
            new IGpuEffectInputImage MaskImage { get; }
        }

        public interface IGpuEffectLayerInfo
            : IEffectLayerInfo
        {
            IDeviceImage Image { get; }
        }

        /// <summary>
        /// Image is narrowed the same way, from IDeviceImage to IGpuEffectInputImage.
        /// </summary>
        public interface IGpuEffectLayerInfo2
            : IGpuEffectLayerInfo
        {
            new IGpuEffectInputImage Image { get; }
        }

        /// <summary>
        /// There is no zero member, so a default-initialized value matches none of the modes.
        /// </summary>
        public enum GpuEffectAlphaMode
        {
            Premultiplied = 1,
            Straight = 2,
            Opaque = 3,
        }
    }
}
