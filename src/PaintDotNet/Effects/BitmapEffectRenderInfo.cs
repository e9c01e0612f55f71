/*
 * Mutable render settings that can be turned into a read-only snapshot with ToReadOnly. A new
 * instance copies the flags, schedule and output format from
 * ReadOnlyBitmapEffectRenderInfo.Default or from another instance.
 */
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Effects
{
    internal record BitmapEffectRenderInfo
        : IBitmapEffectRenderInfo, IReadOnlyBitmapEffectRenderInfo
    {
        private BitmapEffectRenderingFlags flags;
        private BitmapEffectRenderingSchedule schedule;
        private PixelFormat outputPixelFormat;

        public BitmapEffectRenderInfo()
            : this(ReadOnlyBitmapEffectRenderInfo.Default)
        {
        }

        /// <summary>
        /// Copies through the properties, so the output format passes the same check as the setter.
        /// </summary>
        public BitmapEffectRenderInfo(IReadOnlyBitmapEffectRenderInfo original)
        {
            this.Flags = original.Flags;
            this.Schedule = original.Schedule;
            this.OutputPixelFormat = original.OutputPixelFormat;
        }

        /// <summary>
        /// Builds the snapshot from this instance's current values.
        /// </summary>
        public IReadOnlyBitmapEffectRenderInfo ToReadOnly()
        {
            return new ReadOnlyBitmapEffectRenderInfo(this);
        }

        public BitmapEffectRenderingFlags Flags
        {
            get => this.flags;
            set => this.flags = value;
        }

        public BitmapEffectRenderingSchedule Schedule
        {
            get => this.schedule;
            set => this.schedule = value;
        }

        public PixelFormat OutputPixelFormat
        {
            get => this.outputPixelFormat;

            set
            {
                // Uses the read-only type's check, so both types accept the same output formats.
                ReadOnlyBitmapEffectRenderInfo.VerifyOutputPixelFormat(value);
                this.outputPixelFormat = value;
            }
        }

        void IInternalImpl.InternalImplementationOnly() { }
    }
}
