/*
 * Declares the contract between the host and effect plugins. It has enums for rendering flags,
 * schedules, categories and option versions. It has interfaces for effects, their options,
 * environment, document, layer and selection data, renderers, configuration forms and effect
 * discovery. Bitmap-specific interfaces derive from the general ones and redeclare members with
 * new to return narrower types, so an implementer must supply both the base member and the
 * narrowed one. Internal interface members can only be implemented by code in this assembly.
 * Members marked Obsolete with error set to true are a compile error wherever they are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using PaintDotNet.PropertySystem;
using PaintDotNet.Imaging;
using PaintDotNet.Direct2D1;
using PaintDotNet.IndirectUI;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// All three names have the value 1, since CurrentVersion aliases Version1, so no comparison or
    /// switch can tell them apart.
    /// </summary>
    internal enum BitmapEffectOptionsVersion
        : int
    {
        T33PreviewV1 = 1,
        Version1 = 1,
        CurrentVersion = Version1
    }

    /// <summary>
    /// Each distinct bit is a separate option in a 64-bit mask. The last four names are aliases,
    /// not new bits: IsSequential is bit 0, RendererHasSideEffects is bit 3, and both
    /// IsClipMaskAware and ManuallyApplyMask are bit 1. Setting an alias therefore sets the
    /// original name too. For example, IsSequential | IsClipMaskAware equals SingleThreaded |
    /// DisableSelectionClipping, which is 3.
    /// </summary>
    [Flags]
    public enum BitmapEffectRenderingFlags
        : ulong
    {
        None = 0,
        SingleThreaded = 1UL << 0,
        DisableSelectionClipping = 1UL << 1,
        ForceAliasedSelectionQuality = 1UL << 2,
        FirstTileIsRenderedWithBarrier = 1UL << 3,
        UninitializedOutputBuffer = 1UL << 4,
        InvokeOnSetRenderInfo = 1UL << 5,
        IsSequential = SingleThreaded,
        RendererHasSideEffects = FirstTileIsRenderedWithBarrier,
        IsClipMaskAware = DisableSelectionClipping,
        ManuallyApplyMask = DisableSelectionClipping
    }

    /// <summary>
    /// This is not marked Flags, so its values are alternatives rather than combinable bits, and
    /// default(BitmapEffectRenderingSchedule) is None.
    /// </summary>
    public enum BitmapEffectRenderingSchedule
        : long
    {
        None = 0,
        HorizontalStrips = 1,
        SquareTiles = 2
    }

    public enum EffectCategory
        : int
    {
        Effect = 0,
        Adjustment = 1,
        DoNotDisplay = 2
    }

    /// <summary>
    /// Configurable uses bit 0, while the rendering options sit at bits 60, 61 and 63. Bit 63 is
    /// the top bit, which needs the ulong base type, so SingleThreaded alone is 0x8000000000000000.
    /// </summary>
    [Flags]
    public enum EffectFlags
        : ulong
    {
        None = 0,
        Configurable = 1UL << 0,
        FirstTileIsNotRenderedWithBarrier = 1UL << 60,
        ForceAliasedSelectionQuality = 1UL << 61,
        SingleThreaded = 1UL << 63
    }

    /// <summary>
    /// Values start at 1, so default(EffectGeneration), which is 0, matches neither Classic nor
    /// Modern.
    /// </summary>
    internal enum EffectGeneration
        : int
    {
        Classic = 1,
        Modern = 2
    }

    /// <summary>
    /// Every Auto name shares a value with an earlier member. Auto is 0, the same as
    /// SmallHorizontalStrips and default(EffectRenderingSchedule). The size-named aliases match
    /// pixels per tile: AutoGpu256K is Tiles512x512 because 512 × 512 = 262,144, and AutoGpu16M is
    /// Tiles4096x4096 because 4096 × 4096 = 16,777,216.
    /// </summary>
    public enum EffectRenderingSchedule
        : long
    {
        DefaultTilesForCpuRendering = -2,
        DefaultTilesForGpuRendering = -1,
        SmallHorizontalStrips = 0,
        None = 5,
        Tiles128x128 = 4103,
        Tiles256x256 = 4104,
        Tiles512x512 = 4105,
        Tiles1024x1024 = 4106,
        Tiles2048x2048 = 4107,
        Tiles4096x4096 = 4108,
        Auto = SmallHorizontalStrips,
        AutoTile = DefaultTilesForCpuRendering,
        AutoGpu = DefaultTilesForGpuRendering,
        AutoGpuTile128 = Tiles128x128,
        AutoGpuTile256 = Tiles256x256,
        AutoGpu256K = Tiles512x512,
        AutoGpu1M = Tiles1024x1024,
        AutoGpu4M = Tiles2048x2048,
        AutoGpu16M = Tiles4096x4096
    }

    /// <summary>
    /// Options and Environment are hidden with new to return the bitmap-specific types. The IEffect
    /// members still exist, so an implementer supplies both, for example with explicit interface
    /// implementations for the base ones.
    /// </summary>
    public interface IBitmapEffect
        : IEffect
    {
        public new IBitmapEffectOptions Options { get; }
        public new IBitmapEffectEnvironment Environment { get; }
    }

    public interface IBitmapEffectDocumentInfo
        : IEffectDocumentInfo,
          IInternalImpl
    {
        public IReadOnlyList<IBitmapEffectLayerInfo> Layers { get; }
    }

    public interface IBitmapEffectEnvironment
        : IEffectEnvironment2,
          IInternalImpl
    {
        public IImagingFactory ImagingFactory { get; }
        public new IBitmapEffectDocumentInfo Document { get; }
        public new IBitmapEffectSelectionInfo Selection { get; }
    }

    /// <summary>
    /// Clone returns the concrete BitmapEffectOptions rather than an interface. Being internal,
    /// both Clone and Version are callable and implementable only inside this assembly.
    /// </summary>
    public interface IBitmapEffectOptions
        : IEffectOptions,
          IInternalImpl
    {
        internal BitmapEffectOptions Clone();

        internal BitmapEffectOptionsVersion Version { get; }
    }

    public interface IBitmapEffectOutput
        : IInternalImpl
    {
        public RectInt32 Bounds { get; }

        public PixelFormat PixelFormat { get; }

        public IBitmapLock Lock(in PixelFormat pixelFormat);
    }
    
    /// <summary>
    /// Render receives its target as a raw pointer with stride, size and pixel format, plus the
    /// rectangle to render. Because the pointer is unmanaged, the buffer must stay valid and fixed
    /// in memory for the whole call.
    /// </summary>
    public interface IBitmapEffectRenderer
        : IEffectRenderer,
          IInternalImpl
    {
        public void Initialize(BitmapEffectInitializeInfo initializeInfo);

        public void SetToken(EffectConfigToken newToken);

        public IReadOnlyBitmapEffectRenderInfo RenderInfo { get; }

        public IColorContext GetRenderColorContext(in PixelFormat renderPixelFormat);

        public unsafe void Render(
            void* pBuffer,
            int bufferStride,
            nint bufferSize,
            in PixelFormat bufferPixelFormat,
            RectInt32 renderRect);
    }

    public interface IBitmapEffectSelectionInfo
        : IEffectSelectionInfo,
          IInternalImpl
    {
        IGeometry Geometry { get; }
    }

    /// <summary>
    /// Token with TokenChanged lets callers read and replace the form's configuration. Opacity,
    /// Shown, Hide and BeginInvoke are internal, so only this assembly can implement them.
    /// </summary>
    public interface IEffectConfigForm
        : IDisposable,
          IIsDisposed
    {
        EffectConfigToken Token { get; set; }

        public event EventHandler TokenChanged;

        internal double Opacity { get; }

        internal event EventHandler Shown;

        IEffect GetEffect();

        void SetEffect(IEffect effect);

        DialogResult ShowDialog(IWin32Window owner);

        void Close();

        internal void Hide();

        internal void BeginInvoke(Action action);
    }

    /// <summary>
    /// Token is hidden with a TToken-typed version, and the base EffectConfigToken Token still
    /// needs its own implementation.
    /// </summary>
    public interface IEffectConfigForm<TEffect, TToken>
        : IEffectConfigForm
        where TEffect : class, IEffect
        where TToken : EffectConfigToken
    {
        public new TToken Token { get; set; }
    }

    public interface IEffectDocumentMetadata
        : IObjectRef,
          IInternalImpl
    {
        public IReadOnlyList<ExifPropertyItem> ExifPropertyItems { get; }

        public IReadOnlyList<IptcPropertyItem> IptcPropertyItems { get; }

        public XmpPacket XmpPacket { get; }
    }

    /// <summary>
    /// PrimaryColor and SecondaryColor are obsolete as errors, so any use fails to compile. Their
    /// messages point to the ManagedColor versions on IEffectEnvironment2.
    /// </summary>
    public interface IEffectEnvironment
        : IObjectRef,
          IInternalImpl
    {
        public IEffectDocumentInfo Document { get; }
        public int SourceLayerIndex { get; }
        public IEffectSelectionInfo Selection { get; }

        [Obsolete($"Use {nameof(IEffectEnvironment2)}.{nameof(IEffectEnvironment2.PrimaryColor)} instead. Use Environment.CreateRef<{nameof(IEffectEnvironment2)}>() to get access to the updated property. You will need a 'using' for PaintDotNet.ComponentModel to get access to the CreateRef<T>() extension method.", true)]
        public ColorBgra32 PrimaryColor { get; }

        [Obsolete($"Use {nameof(IEffectEnvironment2)}.{nameof(IEffectEnvironment2.SecondaryColor)} instead. Use Environment.CreateRef<{nameof(IEffectEnvironment2)}>() to get access to the updated property. You will need a 'using' for PaintDotNet.ComponentModel to get access to the CreateRef<T>() extension method.", true)]
        public ColorBgra32 SecondaryColor { get; }

        public float BrushSize { get; }
    }

    public interface IEffectEnvironment2
        : IEffectEnvironment,
          IInternalImpl
    {
        public ManagedColor PrimaryColor { get; }
        public ManagedColor SecondaryColor { get; }
    }

    /// <summary>
    /// Every member is obsolete as an error, so the interface can be named but no member used;
    /// IEffectInfo2 carries the replacements.
    /// </summary>
    public interface IEffectInfo
        : IEquatable<IEffectInfo>,
          IInternalImpl
    {
        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public Type Type { get; }

        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        string AssemblyLocation { get; }

        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public EffectCategory Category { get; }
        
        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public string SubMenuName { get; }
        
        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public Image Image { get;}

        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public string Name { get;}
        
        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public EffectOptions Options { get; }
        
        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public IPluginSupportInfo SupportInfo { get; }
        
        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        bool IsBuiltIn { get; }

        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public Effect CreateInstance();
    }

    /// <summary>
    /// CreateInstance takes the service provider and environment and returns IEffect, while the
    /// internal CreateInstanceLegacy returns an Effect with no arguments. The submenu property is
    /// spelled SubmenuName here, unlike SubMenuName on IEffectInfo.
    /// </summary>
    public interface IEffectInfo2
        : IPluginInfo,
          IEquatable<IEffectInfo2>,
          IInternalImpl
    {
        internal Type Type { get; }

        public string AssemblyLocation { get; }

        public EffectCategory Category { get; }

        public string Name { get; }

        public string SubmenuName { get; }

        public IEffectOptions Options { get; }

        public IPluginSupportInfo SupportInfo { get; }

        internal EffectGeneration Generation { get; }

        public bool IsBuiltIn { get; }

        public IBitmapSource GetImage();
        public IEffect CreateInstance(IServiceProvider services, IEffectEnvironment environment);

        internal Image GetImageAsImageNoCopy();

        internal Effect CreateInstanceLegacy();
    }

    public interface IEffectInputBitmap
        : IBitmapSource,
          IInternalImpl
    {
        public IColorContext ColorContext { get; }
        public IBitmapLock Lock(RectInt32 rect);
    }
    
    /// <summary>
    /// The new Lock returns a pixel-typed IBitmapLock&lt;TPixel&gt; for the same rectangle
    /// argument, hiding the untyped Lock.
    /// </summary>
    public interface IEffectInputBitmap<TPixel>
        : IEffectInputBitmap,
          IBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public new IBitmapLock<TPixel> Lock(RectInt32 rect);
    }

    public interface IEffectLayerInfo
        : IObjectRef,
          IInternalImpl
    {
        string Name { get; }
        bool Visible { get; }
        float Opacity { get; }
        LayerBlendMode BlendMode { get; }
        IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat);

        internal IColorProfile ColorProfile { get; }
        internal IColorProfile ColorProfileLinear { get; }
        internal IBitmapSource GetBitmapInternalNoAddRef();
    }

    public interface IEffectOptions
        : IPluginOptions ,
          IInternalImpl
    {
        bool IsConfigurable { get; }
    }

    /// <summary>
    /// Cancellation is visible three ways: IsCancelRequested, CancellationToken and
    /// CancelRendering. The internal GetRenderingSchedule maps the render scans to a pooled list of
    /// pooled rectangle lists.
    /// </summary>
    public interface IEffectRenderer
        : IObjectRef,
          IInternalImpl
    {
        IEffect Effect { get; }

        public bool IsCancelRequested { get; }

        CancellationToken CancellationToken { get; }

        internal PooledArrayList<PooledNativeList<RectInt32>> GetRenderingSchedule(IReadOnlyList<RectInt32> renderScans);

        public void CancelRendering();
    }

    /// <summary>
    /// The mask comes in default, aliased and HQAA forms, each as an input bitmap and as a lazily
    /// produced Result. Render scans also have aliased and HQAA lazy forms. Both antialiasing
    /// initializers take a flag choosing HQAA, and the Try form reports success as a bool.
    /// </summary>
    public interface IEffectSelectionInfo
        : IObjectRef,
          IInternalImpl
    {
        public RectInt32 RenderBounds { get; }
        public IReadOnlyList<RectInt32> RenderScans { get; }
        internal Result<IReadOnlyList<RectInt32>> RenderScansAliasedLazy { get; }
        internal Result<IReadOnlyList<RectInt32>> RenderScansHQAALazy { get; }

        public IEffectInputBitmap<ColorAlpha8> MaskBitmap { get; }
          internal IEffectInputBitmap<ColorAlpha8> MaskBitmapAliased { get; }
          internal IEffectInputBitmap<ColorAlpha8> MaskBitmapHQAA { get; }
          internal Result<IBitmapSource<ColorAlpha8>> MaskBitmapLazyInternal { get; }          
          internal Result<IBitmapSource<ColorAlpha8>> MaskBitmapAliasedLazyInternal { get; }
          internal Result<IBitmapSource<ColorAlpha8>> MaskBitmapHQAALazyInternal { get; }

        internal GeometryList GeometryList { get; }
        internal Result<GeometryList> GeometryListLazy { get; }

        internal void InitializeAntialiasing(bool useHQAA);

        internal bool TryInitializeAntialiasing(bool useHQAA);
    }

    public interface IEffectsService
        : IInternalImpl
    {
        [Obsolete($"This interface is obsolete. Use the {nameof(IEffectsService2)} and the {nameof(IEffectInfo2)} interfaces instead.", true)]
        public IReadOnlyList<IEffectInfo> EffectInfos { get; }
    }

    public interface IEffectsService2
        : IInternalImpl
    {
        public IReadOnlyList<IEffectInfo2> EffectInfos { get; }
    }

    /// <summary>
    /// SetRenderInfo takes the token and destination RenderArgs, and Render then receives a span,
    /// so several rectangles are handled per call.
    /// </summary>
    internal interface IClassicEffectRenderer
        : IEffectRenderer,
          IInternalImpl
    {
        IReadOnlyBitmapEffectRenderInfo RenderInfo { get; }
        
        void SetRenderInfo(EffectConfigToken newToken, RenderArgs dstArgs);
        void Render(ReadOnlySpan<RectInt32> renderRects);
    }

    /// <summary>
    /// Create and CreateWindowProperties are static abstract, so generic code constrained to this
    /// interface can call TDerived.Create without an instance.
    /// </summary>
    internal interface IPropertyBasedEffectConfigForm<TDerived>
        : IEffectConfigForm
        where TDerived : PdnBaseForm, IEffectConfigForm
    {
        static abstract TDerived Create(
            PropertyCollection propertyCollection,
            ControlInfo configUI,
            PropertyCollection windowProperties);

        static abstract PropertyCollection CreateWindowProperties();
    }

    internal interface IPropertyBasedEffectHost
    {
        string Name { get; }
        Image Image { get; }
        PropertyCollection CreatePropertyCollection();
        PropertyCollection OnCreatePropertyCollection();
        ControlInfo CreateConfigUI(PropertyCollection props);
        ControlInfo OnCreateConfigUI(PropertyCollection props);
        void OnCustomizeConfigUIWindowProperties(PropertyCollection props);
    }

    public interface IReadOnlyBitmapEffectRenderInfo
        : IInternalImpl
    {
        BitmapEffectRenderingFlags Flags { get; }

        BitmapEffectRenderingSchedule Schedule { get; }
        PixelFormat OutputPixelFormat { get; }
    }

    /// <summary>
    /// All three properties are redeclared with new to add setters; the internal ToReadOnly returns
    /// the read-only view.
    /// </summary>
    public interface IBitmapEffectRenderInfo
        : IReadOnlyBitmapEffectRenderInfo,
          IInternalImpl
    {
        internal IReadOnlyBitmapEffectRenderInfo ToReadOnly();

        new BitmapEffectRenderingFlags Flags { get; set; }

        new BitmapEffectRenderingSchedule Schedule { get; set; }

        new PixelFormat OutputPixelFormat { get; set;}
    }
}
