using PaintDotNet.Brushes;

namespace PaintDotNet.Brushes.Basic
{
    internal abstract class BuiltInBasicSampledBrush : BasicSampledBrush, IBuiltInBrush
    {
        protected BuiltInBasicSampledBrush(string displayName)
            : base(displayName)
        {
        }

        /// <summary>
        /// ID is looked up by the runtime type, so each derived brush reports its own registered
        /// ID.
        /// </summary>
        public override string ID => BuiltInBrush.GetBrushInfo(GetType()).ID;

        public override string ToolTipText => DisplayName;
    }
}
