/*
 * Declares the renderer's public properties: edge mode, sampling mode, the main input, and a
 * list-like view of the sample map inputs. Both value properties skip automatic output
 * invalidation. Their change callbacks instead forward to Impl, which updates the cached effects
 * and decides itself whether the output must be rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

public sealed partial class SampleMapRenderer
    : DynamicEffect
{
    public sealed class Props
        : DynamicEffect.Props
    {
        internal static readonly DynamicImageValueProperty<SampleMapEdgeMode> EdgeModeProperty;        
        internal static readonly DynamicImageValueProperty<SampleMapSamplingMode> SamplingModeProperty;
        
        /// <summary>
        /// Defaults are Transparent edges and Linear sampling, and the inherited precision default
        /// is overridden to Float32 for this effect type.
        /// </summary>
        static Props()
        {
            EdgeModeProperty = RegisterValueProperty<SampleMapEdgeMode>(
                typeof(SampleMapRenderer),
                nameof(EdgeMode),
                DynamicImagePropertyOptions.DoNotInvalidateOutput,
                SampleMapEdgeMode.Transparent,
                onChanged: static (impl, oldValue, newValue) => ((Impl)impl).OnEdgeModeChanged(oldValue, newValue));

            SamplingModeProperty = RegisterValueProperty<SampleMapSamplingMode>(
                typeof(SampleMapRenderer),
                nameof(SamplingMode),
                DynamicImagePropertyOptions.DoNotInvalidateOutput,
                SampleMapSamplingMode.Linear,
                onChanged: static (impl, oldValue, newValue) => ((Impl)impl).OnSamplingModeChanged(oldValue, newValue));

            OverrideValuePropertyDefault(Props.PrecisionProperty, typeof(SampleMapRenderer), BufferPrecision.Float32);
        }

        internal Props(Impl impl)
            : base(impl)
        {
        }

        private Impl Implementation => Unsafe.As<Impl>(base.Implementation);

        public override string DisplayName => "Sample Map Renderer";

        public override string Category => EffectCategories.Transform;

        public override string Author => "Paint.NET";

        public override string Description => "Transforms an image using a sample map, which is a special type of image containing (X,Y) values instead of (R,G,B,A) colors.";

        public InputAccessor Input => CreateInputAccessor(inputIndex: 0);

        /// <summary>
        /// A new accessor on each read. It holds only the Impl, so its count and items track the
        /// current input count.
        /// </summary>
        public SampleMapAccessor SampleMaps => new SampleMapAccessor(Implementation);

        public ValuePropertyAccessor<SampleMapEdgeMode> EdgeMode => CreatePropertyAccessor(EdgeModeProperty);

        public ValuePropertyAccessor<SampleMapSamplingMode> SamplingMode => CreatePropertyAccessor(SamplingModeProperty);

        /// <summary>
        /// Forwards to Impl, which does the validation and locking.
        /// </summary>
        internal Vector2Int32 MaxSampleOffset
        {
            get => Implementation.MaxSampleOffset;
            set => Implementation.MaxSampleOffset = value;
        }
    }

    /// <summary>
    /// Treats inputs from index 1 onward as sample maps: sample map i is input i + 1.
    /// </summary>
    public readonly struct SampleMapAccessor
        : IReadOnlyList<InputAccessor>
    {
        private readonly Impl impl;

        internal SampleMapAccessor(Impl impl)
        {
            this.impl = impl;
        }

        public int Count => impl.InputCount - 1;

        public InputAccessor this[int index]
        {
            get
            {
                // Only negative indices are rejected here.
                if (index < 0)
                {
                    ExceptionUtil.ThrowArgumentOutOfRangeException();
                }

                return new InputAccessor(impl, 1 + index);
            }
        }

        /// <summary>
        /// SetCount(3) sets InputCount to 4: the main input plus three sample maps.
        /// </summary>
        public void SetCount(int count)
        {
            impl.InputCount = count + 1;
        }

        public IEnumerator<InputAccessor> GetEnumerator()
        {
            // Count is read once, so enumeration covers the sample maps present when it began.
            int count = Count;

            for (int i = 0; i < count; ++i)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
