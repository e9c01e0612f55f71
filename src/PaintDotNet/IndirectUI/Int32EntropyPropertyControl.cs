using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A button that draws a new random value within the property's range (another than the
    /// one it holds, where the range has another): the "randomize" button of the effects that
    /// scatter from a seed. The button shows ButtonText, or else the Description.
    /// </summary>
    [PropertyControlInfo(typeof(Int32Property), PropertyControlType.EntropyControl)]
    internal sealed class Int32EntropyPropertyControl
        : Int32ButtonControlBase
    {
        public Int32EntropyPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            UpdateButtonText();
        }

        protected override void OnButtonClick() => SetPropertyValueFromUI(NextSeed(this.Property.Value, this.Property.MinValue, this.Property.MaxValue, Random.Shared));

        protected override bool ShowDescriptionBelow => this.ButtonText.Length > 0;

        /// <summary>
        /// A value drawn in [min, max] other than current, unless the range holds no other.
        /// </summary>
        internal static int NextSeed(int current, int min, int max, Random random)
        {
            if (min >= max)
            {
                return min;
            }

            int next = (int)random.NextInt64(min, (long)max + 1);
            return next != current ? next : (next == max ? min : next + 1);
        }

        private void UpdateButtonText()
        {
            SetButtonText(this.ButtonText.Length > 0 ? this.ButtonText : this.Description);
        }

        protected override void OnDescriptionChanged()
        {
            UpdateButtonText();
            base.OnDescriptionChanged();
        }
    }
}
