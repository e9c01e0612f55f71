/*
 * Exposes a multisample map renderer as a dynamic image: it wraps a single-sample map renderer and
 * feeds it one sample map per sample, each built by an `IMultisampleMapProvider` from a
 * scene-position effect shifted by a per-sample sub-pixel offset. Property changes on `Props` are
 * forwarded through `Impl` to the inner renderer. `UpdateOutput` rebuilds the pipeline under the
 * lock and caches the position effects and sample maps per slot for reuse. Until `UpdateOutput`
 * first runs, the output is an empty effect.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

internal sealed class MultisampleMapRenderer
    : DynamicImage
{
    public MultisampleMapRenderer(IDeviceContext deviceContext)
        : base(deviceContext)
    {
    }

    /// <summary>
    /// Rebuilds the output from the provider; call it again whenever the provider's sample maps
    /// need refreshing.
    /// </summary>
    public void UpdateOutput(IMultisampleMapProvider provider)
    {
        Implementation.UpdateOutput(provider);
    }

    /// <summary>
    /// `Unsafe.As` does no type check; this is valid because `Impl.CreateProperties` always returns
    /// a `Props`.
    /// </summary>
    public new Props Properties => Unsafe.As<Props>(base.Properties);
    private protected override DynamicImage.Impl CreateImpl(Type ownerType, IDeviceContext deviceContext)
    {
        return new Impl(ownerType, deviceContext);
    }

    /// <summary>
    /// Valid because `CreateImpl` always constructs this class's `Impl`.
    /// </summary>
    private new Impl Implementation => Unsafe.As<Impl>(base.Implementation);

    public sealed class Props
        : DynamicImage.Props
    {
        /// <summary>
        /// Defaults to `Transparent`; a change is pushed straight into the inner renderer's edge
        /// mode.
        /// </summary>
        internal static readonly DynamicImageValueProperty<SampleMapEdgeMode> EdgeModeProperty =
            RegisterValueProperty<SampleMapEdgeMode>(
                typeof(MultisampleMapRenderer),
                nameof(EdgeMode),
                DynamicImagePropertyOptions.ImplRelevant,
                SampleMapEdgeMode.Transparent,
                null,
                null,
                (impl, oldValue, newValue) => Unsafe.As<Impl>(impl).OnEdgeModeChanged(oldValue, newValue));

        /// <summary>
        /// Defaults to `Linear`; a change is forwarded to the inner renderer like `EdgeMode`.
        /// </summary>
        internal static readonly DynamicImageValueProperty<SampleMapSamplingMode> SamplingModeProperty =
            RegisterValueProperty<SampleMapSamplingMode>(
                typeof(MultisampleMapRenderer),
                nameof(SamplingMode),
                DynamicImagePropertyOptions.ImplRelevant,
                SampleMapSamplingMode.Linear,
                null,
                null,
                (impl, oldValue, newValue) => Unsafe.As<Impl>(impl).OnSamplingModeChanged(oldValue, newValue));

        /// <summary>
        /// Defaults to 1 and is held to the range 1 to `int.MaxValue`, so there is always at least
        /// one sample. A change resizes the inner renderer's sample map slots at once. The output's
        /// own staging lists only follow on the next `UpdateOutput`.
        /// </summary>
        internal static readonly DynamicImageValueProperty<int> SampleCountProperty =
            RegisterValueProperty<int>(
                typeof(MultisampleMapRenderer),
                nameof(SampleCount),
                DynamicImagePropertyOptions.None,
                1,
                1, // min
                int.MaxValue, // max
                (impl, oldValue, newValue) => Unsafe.As<Impl>(impl).OnSampleCountChanged(oldValue, newValue));

        internal Props(Impl impl)
            : base(impl)
        {
        }

        private new Impl Implementation => Unsafe.As<Impl>(base.Implementation);
        public InputAccessor Input => CreateInputAccessor(0);
        public ValuePropertyAccessor<SampleMapEdgeMode> EdgeMode => CreatePropertyAccessor(EdgeModeProperty);
        public ValuePropertyAccessor<SampleMapSamplingMode> SamplingMode => CreatePropertyAccessor(SamplingModeProperty);
        public ValuePropertyAccessor<int> SampleCount => CreatePropertyAccessor(SampleCountProperty);

        /// <summary>
        /// This is not a registered property, so it raises no change callback; it reads and writes
        /// the inner renderer's value directly.
        /// </summary>
        internal Vector2Int32 MaxSampleOffset
        {
            get => Implementation.MaxSampleOffset;
            set => Implementation.MaxSampleOffset = value;
        }
    }

    internal sealed class Impl
        : Impl<Props>
    {
        /// <summary>
        /// Inner renderer that does the actual sampling. Its input 0 mirrors this image's input,
        /// and its sample map slots hold `sampleMaps`.
        /// </summary>
        private SampleMapRenderer sampleMapRenderer;
        /// <summary>
        /// The three lists below are indexed by sample slot and always resized together, so they
        /// share one `Count`.
        /// </summary>
        private PooledArrayList<ScenePositionEffect> scenePositionEffects;
        private PooledArrayList<HlslBinaryOperatorEffect> subPxScenePositionEffects;
        private PooledArrayList<IDeviceImage> sampleMaps;

        private IDeviceImage? output;

        /// <summary>
        /// ID of the provider that built the cached `sampleMaps`. Null until the first update.
        /// </summary>
        private Guid? providerID;

        private bool updateCalled;

        public Impl(Type ownerType, IDeviceContext deviceContext)
            : base(ownerType, deviceContext, inputCount: 1, minInputCount: 1, maxInputCount: 1)
        {
            sampleMapRenderer = new SampleMapRenderer(deviceContext);
            scenePositionEffects = PooledArrayList<ScenePositionEffect>.Get();
            subPxScenePositionEffects = PooledArrayList<HlslBinaryOperatorEffect>.Get();
            sampleMaps = PooledArrayList<IDeviceImage>.Get();
        }

        protected override void DisposeImpl(bool disposing)
        {
            if (disposing)
            {
                // The contents are disposed only on managed disposal; the lists and the output are
                // then released.
                DisposableUtil.FreeContents(subPxScenePositionEffects);
                DisposableUtil.FreeContents(scenePositionEffects);
                DisposableUtil.FreeContents(sampleMaps);
            }

            DisposableUtil.Free(ref output, disposing);
            DisposableUtil.Free(ref sampleMaps, disposing);
            DisposableUtil.Free(ref subPxScenePositionEffects, disposing);
            DisposableUtil.Free(ref scenePositionEffects, disposing);
            DisposableUtil.Free(ref sampleMapRenderer, disposing);
            base.DisposeImpl(disposing);
        }

        protected override DynamicImage.Props CreateProperties()
        {
            return new Props(this);
        }

        internal void OnEdgeModeChanged(SampleMapEdgeMode oldValue, SampleMapEdgeMode newValue)
        {
            sampleMapRenderer.Properties.EdgeMode.SetValue(newValue);
        }

        internal void OnSamplingModeChanged(SampleMapSamplingMode oldValue, SampleMapSamplingMode newValue)
        {
            sampleMapRenderer.Properties.SamplingMode.SetValue(newValue);
        }

        internal Vector2Int32 MaxSampleOffset
        {
            get
            {
                using var _ = EnterLock();
                return sampleMapRenderer.Properties.MaxSampleOffset;
            }

            set
            {
                using var _ = EnterLock();
                sampleMapRenderer.Properties.MaxSampleOffset = value;
            }
        }

        internal void OnSampleCountChanged(int oldValue, int newValue)
        {
            using var _ = EnterLock();
            sampleMapRenderer.Properties.SampleMaps.SetCount(newValue);
        }

        /// <summary>
        /// Returns a fresh reference that the caller owns, so the cached `output` stays alive. It
        /// falls back to an empty effect before `UpdateOutput` has been called.
        /// </summary>
        protected override IDeviceImage OnCreateOutput()
        {
            using var _ = EnterLock();
            return output?.CreateRef()
                ?? new EmptyEffect(DeviceContext);
        }

        public void UpdateOutput(IMultisampleMapProvider provider)
        {
            using var _ = EnterLock();
            updateCalled = true;
            // The previous output reference is freed before it is replaced, so at most one
            // reference to the inner renderer is held here.
            DisposableUtil.Free(ref output);
            output = OnCreateOutputImpl(provider);
            // Tells the base class the output has changed.
            InvalidateOutput();
        }

        private IDeviceImage OnCreateOutputImpl(IMultisampleMapProvider multisampleMapProvider)
        {
            Guid providerID = multisampleMapProvider.UniqueID;
            // Sample maps are only valid for the provider that created them. When the ID differs,
            // or nothing has been cached yet, every cached map is disposed so it is recreated
            // below. The position effects do not depend on the provider and are kept.
            if (!(this.providerID.HasValue && this.providerID.Value == providerID))
            {
                for (int i = 0; i < sampleMaps.Count; ++i)
                {
                    sampleMaps[i]?.Dispose();
                    sampleMaps[i] = null!;
                }
            }

            this.providerID = providerID;

            sampleMapRenderer.SetInput(0, GetInputNoAddRef(0));

            sampleMapRenderer.Properties.EdgeMode.SetValue(Properties.EdgeMode.GetValue());
            sampleMapRenderer.Properties.SamplingMode.SetValue(Properties.SamplingMode.GetValue());

            var sampleMapRendererSampleMaps = sampleMapRenderer.Properties.SampleMaps;
            sampleMapRendererSampleMaps.SetCount(Properties.SampleCount.GetValue());
            // The count is re-read from the inner renderer after setting it, so `sampleCount` is
            // the value it actually holds.
            sampleMapRendererSampleMaps = sampleMapRenderer.Properties.SampleMaps;
            int sampleCount = sampleMapRendererSampleMaps.Count;

            // Clean up output/staging objects no longer needed
            for (int i = sampleCount; i < scenePositionEffects.Count; ++i)
            {
                scenePositionEffects[i]?.Dispose();
                scenePositionEffects[i] = null!;

                subPxScenePositionEffects[i]?.Dispose();
                subPxScenePositionEffects[i] = null!;

                sampleMaps[i]?.Dispose();
                sampleMaps[i] = null!;
            }

            // Now update the staging objects
            sampleMapRendererSampleMaps = sampleMapRenderer.Properties.SampleMaps;
            sampleMapRendererSampleMaps.SetCount(sampleCount);

            // Resize the staging object lists to the new sample count
            // This will incur some allocations
            scenePositionEffects.Count = sampleCount;
            subPxScenePositionEffects.Count = sampleCount;
            sampleMaps.Count = sampleCount;

            // Assign new sample maps
            for (int i = 0; i < sampleCount; ++i)
            {
                // Potentially re-use the cached scene position effect
                if (scenePositionEffects[i] is null)
                {
                    // One scene-position image per sample, created once per slot and reused on
                    // later updates.
                    scenePositionEffects[i] = new ScenePositionEffect(DeviceContext, ScenePositionFormat.Normalized);
                }

                // Potentially re-use the cached sub-px effect
                if (subPxScenePositionEffects[i] is null)
                {
                    // Computes scene position plus a constant: `Input1` is the position image and
                    // `Value2` is the sub-pixel offset set each update.
                    subPxScenePositionEffects[i] = new HlslBinaryOperatorEffect(DeviceContext);
                    subPxScenePositionEffects[i].Properties.Parameter1.SetValue(HlslEffectParameter.Input);
                    subPxScenePositionEffects[i].Properties.Input1.Set(scenePositionEffects[i], true);
                    subPxScenePositionEffects[i].Properties.Operator.SetValue(HlslBinaryOperator.Add);
                    subPxScenePositionEffects[i].Properties.Parameter2.SetValue(HlslEffectParameter.Value);
                }

                // Potentially re-use the cached sample map
                if (sampleMaps[i] is null)
                {
                    // The provider builds slot `i` from the offset position image. Only a newly
                    // created map is assigned into the inner renderer's slot, because a reused map
                    // is already assigned there.
                    sampleMaps[i] = multisampleMapProvider.CreateSampleMap(DeviceContext, i, sampleCount, subPxScenePositionEffects[i]);
                    sampleMapRendererSampleMaps = sampleMapRenderer.Properties.SampleMaps;
                    sampleMapRendererSampleMaps[i].Set(sampleMaps[i]);
                }

                // The offset is refreshed on every update even for cached slots. Z and W are zero,
                // so only the X and Y channels of the position are shifted.
                Vector2Float subPixelOffset = multisampleMapProvider.GetSampleMapSubPixelOffset(i, sampleCount);
                subPxScenePositionEffects[i].Properties.Value2.SetValue(new Vector4Float(subPixelOffset, 0, 0));

                // Runs for every slot on every update, so the provider can refresh maps it did not
                // just create.
                multisampleMapProvider.UpdateSampleMap(DeviceContext, sampleMaps[i], i, sampleCount);
            }

            // Returns a new reference to the inner renderer as the output. `UpdateOutput` stores
            // it in `output` and frees it on the next update or on dispose.
            return ((IDynamicEffect)sampleMapRenderer!).CreateRef();
        }
    }
}
