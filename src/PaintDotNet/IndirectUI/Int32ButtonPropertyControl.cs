using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A push button showing ButtonText: each press changes the value (one more, back to the
    /// minimum past the maximum), so that the page that holds the property acts on its
    /// change (copying a text, opening a system page).
    /// </summary>
    [PropertyControlInfo(typeof(Int32Property), PropertyControlType.Button)]
    internal sealed class Int32ButtonPropertyControl
        : Int32ButtonControlBase
    {
        public Int32ButtonPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            SetButtonText(this.ButtonText);
        }

        protected override void OnButtonClick() => IncrementValue();
    }
}
