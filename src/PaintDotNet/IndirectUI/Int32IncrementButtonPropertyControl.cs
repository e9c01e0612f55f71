using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A button that adds one to the value, back to the minimum past the maximum: the
    /// "reseed" button of the effects that draw from a random seed.
    /// </summary>
    [PropertyControlInfo(typeof(Int32Property), PropertyControlType.IncrementButton)]
    internal sealed class Int32IncrementButtonPropertyControl
        : Int32ButtonControlBase
    {
        public Int32IncrementButtonPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            string text = this.ButtonText;
            SetButtonText(text.Length > 0 ? text : "Reseed");
        }

        protected override void OnButtonClick() => IncrementValue();
    }
}
