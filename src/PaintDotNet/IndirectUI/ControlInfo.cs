using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// Describes a control of a dialog built by IndirectUI: a container (panel, tab page...) with
    /// child controls, or the control of one property (PropertyControlInfo). The description is
    /// turned into Windows Forms controls by CreateWinFormsControl.
    /// </summary>
    public abstract class ControlInfo
        : ICloneable
    {
        private readonly List<ControlInfo> childControls;

        protected ControlInfo()
        {
            this.childControls = new List<ControlInfo>();
        }

        /// <summary>
        /// Copies the child controls (each one cloned).
        /// </summary>
        protected ControlInfo(ControlInfo cloneMe)
        {
            ArgumentNullException.ThrowIfNull(cloneMe);
            this.childControls = cloneMe.childControls.Select(c => c.Clone()).ToList();
        }

        private protected List<ControlInfo> GetChildControlsCore() => this.childControls;

        /// <summary>
        /// The child controls in order, for the Windows Forms controls that show them.
        /// </summary>
        internal IReadOnlyList<ControlInfo> GetChildControls() => this.childControls;

        public abstract ControlInfo Clone();

        object ICloneable.Clone() => Clone();

        internal abstract Control CreateWinFormsControl();

        /// <summary>
        /// The control of the property with this name, searched depth-first through the children;
        /// null if there is none.
        /// </summary>
        public PropertyControlInfo? FindControlForPropertyName(object propertyName)
        {
            ArgumentNullException.ThrowIfNull(propertyName);
            string name = propertyName as string ?? propertyName.ToString()!;
            return FindControlForPropertyNameCore(name);
        }

        private PropertyControlInfo? FindControlForPropertyNameCore(string name)
        {
            if (this is PropertyControlInfo pci && pci.Property.Name == name)
            {
                return pci;
            }

            foreach (ControlInfo child in this.childControls)
            {
                PropertyControlInfo? found = child.FindControlForPropertyNameCore(name);

                if (found is not null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets a setting of the control of a property (for example its label). Returns false when
        /// no control here shows that property.
        /// </summary>
        public bool SetPropertyControlValue(object propertyName, ControlInfoPropertyNames controlPropertyName, object propertyValue)
        {
            PropertyControlInfo? pci = FindControlForPropertyName(propertyName);

            if (pci is null)
            {
                return false;
            }

            pci.SetControlPropertyValue(controlPropertyName.ToString(), propertyValue);
            return true;
        }

        /// <summary>
        /// Chooses the kind of control shown for a property (slider, drop-down, colour wheel...).
        /// Returns false when no control here shows that property.
        /// </summary>
        public bool SetPropertyControlType(object propertyName, PropertyControlType newControlType)
        {
            PropertyControlInfo? pci = FindControlForPropertyName(propertyName);

            if (pci is null)
            {
                return false;
            }

            pci.ControlType.Value = newControlType;
            return true;
        }

        /// <summary>
        /// The dialog an effect or file type gets when it does not build its own: a panel with the
        /// default control of each property, in the collection's order.
        /// </summary>
        public static ControlInfo CreateDefaultConfigUI(IEnumerable<Property> props)
        {
            ArgumentNullException.ThrowIfNull(props);

            var panel = new PanelControlInfo();

            foreach (Property property in props)
            {
                panel.AddChildControl(PropertyControlInfo.CreateFor(property));
            }

            return panel;
        }
    }
}
