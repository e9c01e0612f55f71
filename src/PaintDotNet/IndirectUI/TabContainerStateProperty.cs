/*
 * The state property type for tab containers, holding a TabContainerState that starts with
 * SelectedTabIndex 0.
 */
using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.IndirectUI
{
    public sealed class TabContainerStateProperty
        : ControlInfoStateProperty<TabContainerState>
    {
        public TabContainerStateProperty(object name)
            : base(name, new TabContainerState(), false, DefaultValueValidationFailureResult)
        {
        }

        /// <summary>
        /// The second parameter exists only to give this copy constructor a distinct signature;
        /// Clone passes this for it.
        /// </summary>
        private TabContainerStateProperty(TabContainerStateProperty copyMe, TabContainerStateProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
        }

        public override Property Clone()
        {
            return new TabContainerStateProperty(this, this);
        }

        /// <summary>
        /// Any value is accepted unchanged, so SelectedTabIndex is not range-checked here.
        /// </summary>
        protected override TabContainerState OnClampNewValueT(TabContainerState newValue)
        {
            return newValue;
        }

        /// <summary>
        /// This property does not support string conversion, and both conversion methods throw
        /// NotSupportedException.
        /// </summary>
        internal override bool SupportsGetSetViaString => false;

        internal override string GetStringFromValue()
        {
            throw new NotSupportedException();
        }

        internal override void SetValueFromString(string value)
        {
            throw new NotSupportedException();
        }
    }
}
