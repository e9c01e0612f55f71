/*
 * Gives typed access to the ConvolveMatrix effect's eleven properties. Each getter calls
 * CreatePropertyAccessor again with the property's index and a marshaler that matches its interop
 * type. SetKernelMatrixAndSize is a helper that writes the kernel and both of its dimensions from
 * a jagged list in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class ConvolveMatrixProperties
        : Direct2DEffectProperties
    {
        /// <summary>
        /// Each value is the index passed to CreatePropertyAccessor for the property of the same
        /// name, so the numbering must stay in step with the effect's property order.
        /// </summary>
        private enum PropertyIndex
        {
            KernelUnitLength = 0,
            ScaleMode = 1,
            KernelSizeX = 2,
            KernelSizeY = 3,
            KernelMatrix = 4,
            Divisor = 5,
            Bias = 6,
            KernelOffset = 7,
            PreserveAlpha = 8,
            BorderMode = 9,
            ClampOutput = 10
        }

        internal override EffectID EffectID => EffectIDs.ConvolveMatrix;

        public EffectPropertyAccessor<Vector2Float> KernelUnitLength
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.KernelUnitLength,
                    Vector2FloatPropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<ConvolveMatrixScaleMode> ScaleMode
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.ScaleMode,
                    EnumPropertyMarshaler<ConvolveMatrixScaleMode>.Instance);
            }
        }

        /// <summary>
        /// Both kernel dimensions are handled as int in .NET but tagged as UInt32 for the effect,
        /// through Int32AsUInt32PropertyMarshaler.
        /// </summary>
        public EffectPropertyAccessor<int> KernelSizeX
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.KernelSizeX,
                    Int32AsUInt32PropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<int> KernelSizeY
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.KernelSizeY,
                    Int32AsUInt32PropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<IReadOnlyList<float>> KernelMatrix
        {
            get
            {
                // Kernel matrix is stored in a 1-dimensional array, in left-to-right and then
                // top-to-bottom order.
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.KernelMatrix,
                    ReadOnlyListAsBlobPropertyMarshaler<float>.Instance);
            }
        }

        /// <summary>
        /// The outer list holds rows and each inner list holds one row's columns. A kernel of 3
        /// rows of 3 values becomes 9 floats, with KernelSizeY = 3 and KernelSizeX = 3. At least
        /// one row is required, because the code reads kernel2D[0].
        /// </summary>
        public void SetKernelMatrixAndSize(IReadOnlyList<IReadOnlyList<float>> kernel2D)
        {
            // SelectMany concatenates the rows in order, which gives the left-to-right, then
            // top-to-bottom layout that KernelMatrix expects.
            float[] flattened = kernel2D.SelectMany(array => array).ToArrayEx();
            this.KernelMatrix.SetValue(flattened);

            // The width comes from the first row alone. Every row should have that row's length,
            // or the flattened count will not equal KernelSizeX times KernelSizeY.
            this.KernelSizeY.SetValue(kernel2D.Count);
            this.KernelSizeX.SetValue(kernel2D[0]?.Count ?? 0);
        }

        public EffectPropertyAccessor<float> Divisor
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.Divisor,
                    FloatPropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<float> Bias
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.Bias,
                    FloatPropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<Vector2Float> KernelOffset
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.KernelOffset,
                    Vector2FloatPropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<bool> PreserveAlpha
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.PreserveAlpha,
                    BooleanPropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<BorderMode> BorderMode
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.BorderMode,
                    EnumPropertyMarshaler<BorderMode>.Instance);
            }
        }

        public EffectPropertyAccessor<bool> ClampOutput
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.ClampOutput,
                    BooleanPropertyMarshaler.Instance);
            }
        }
    }
}
