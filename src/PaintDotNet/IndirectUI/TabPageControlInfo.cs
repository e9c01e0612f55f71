/*
 * Describes a single tab page: its text, its tooltip text and its child controls. AddChildControl
 * rejects state properties, and CreateWinFormsControl builds the TabPageControl that represents
 * the page.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.IndirectUI
{
    public sealed class TabPageControlInfo
        : ControlInfo
    {
        public TabPageControlInfo()
        {
        }

        /// <summary>
        /// Text and ToolTipText are copied here; everything else comes from the base copy
        /// constructor.
        /// </summary>
        private TabPageControlInfo(TabPageControlInfo cloneMe)
            : base(cloneMe)
        {
            Text = cloneMe.Text;
            ToolTipText = cloneMe.ToolTipText;
        }

        public override ControlInfo Clone()
        {
            return new TabPageControlInfo(this);
        }

        public string? Text { get; set; }

        public string? ToolTipText { get; set; }

        /// <summary>
        /// Returns the same instance typed as T, so the caller can keep the specific ControlInfo
        /// type after adding it.
        /// </summary>
        public T AddChildControl<T>(T controlInfo)
            where T : ControlInfo
        {
            if (controlInfo is PropertyControlInfo pci && pci.Property is IControlInfoStateProperty)
            {
                throw new ArgumentException("Invalid property type. Cannot be " + pci.Property.GetType().Name + ".");
            }

            GetChildControlsCore().Add(controlInfo);
            return controlInfo;
        }

        public void RemoveChildControl(ControlInfo controlInfo)
        {
            GetChildControlsCore().Remove(controlInfo);
        }

        internal override TabPageControl CreateWinFormsControl()
        {
            return new TabPageControl(this);
        }
    }
}
