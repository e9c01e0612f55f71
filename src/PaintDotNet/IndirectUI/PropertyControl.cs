using PaintDotNet.PropertySystem;
using System;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The Windows Forms control of one property, made by PropertyControlInfo.CreateWinFormsControl.
    /// Its label and description follow the DisplayName and Description settings of the
    /// PropertyControlInfo.
    /// </summary>
    internal abstract class PropertyControl
        : UserControl,
          IFirstSelection
    {
        private readonly PropertyControlInfo controlInfo;
        private readonly ToolTip toolTip;

        protected PropertyControl(PropertyControlInfo propInfo)
        {
            ArgumentNullException.ThrowIfNull(propInfo);

            this.controlInfo = propInfo;
            this.toolTip = new ToolTip();

            this.controlInfo.ControlProperties[ControlInfoPropertyNames.DisplayName].ValueChanged += (s, e) => OnDisplayNameChanged();
            this.controlInfo.ControlProperties[ControlInfoPropertyNames.Description].ValueChanged += (s, e) => OnDescriptionChanged();
        }

        public PropertyControlInfo ControlInfo => this.controlInfo;

        protected ToolTip ToolTip => this.toolTip;

        [PropertyControlProperty(DefaultValue = "")]
        public string DisplayName
        {
            get => (string)this.controlInfo.ControlProperties[ControlInfoPropertyNames.DisplayName].Value!;
            set => this.controlInfo.ControlProperties[ControlInfoPropertyNames.DisplayName].Value = value;
        }

        [PropertyControlProperty(DefaultValue = "")]
        public string Description
        {
            get => (string)this.controlInfo.ControlProperties[ControlInfoPropertyNames.Description].Value!;
            set => this.controlInfo.ControlProperties[ControlInfoPropertyNames.Description].Value = value;
        }

        protected virtual void OnDisplayNameChanged()
        {
        }

        protected virtual void OnDescriptionChanged()
        {
        }

        /// <summary>
        /// Gives the focus to the control's main part when the dialog opens; false when it takes
        /// none.
        /// </summary>
        protected abstract bool OnFirstSelect();

        bool IFirstSelection.FirstSelect() => OnFirstSelect();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A property control bound to a TProperty: it is told when the property's value or read-only
    /// flag changes, and starts out disabled when the property is read-only.
    /// </summary>
    internal abstract class PropertyControl<TValue, TProperty>
        : PropertyControl
        where TProperty : Property<TValue>
    {
        private readonly TProperty property;

        protected PropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            this.property = (TProperty)propInfo.Property;
            this.property.ValueChanged += OnPropertyValueChangedHandler;
            this.property.ReadOnlyChanged += OnPropertyReadOnlyChangedHandler;
        }

        public TProperty Property => this.property;

        private void OnPropertyValueChangedHandler(object? sender, ValueEventArgs<TValue> e)
        {
            if (this.IsHandleCreated && this.InvokeRequired)
            {
                BeginInvoke(new Action(OnPropertyValueChanged));
            }
            else
            {
                OnPropertyValueChanged();
            }
        }

        private void OnPropertyReadOnlyChangedHandler(object? sender, EventArgs e)
        {
            OnPropertyReadOnlyChanged();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            OnPropertyReadOnlyChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.property.ValueChanged -= OnPropertyValueChangedHandler;
                this.property.ReadOnlyChanged -= OnPropertyReadOnlyChangedHandler;
            }

            base.Dispose(disposing);
        }

        protected abstract void OnPropertyValueChanged();

        protected abstract void OnPropertyReadOnlyChanged();
    }

    /// <summary>
    /// A property control that shows nothing (for properties that a dialog keeps but does not
    /// show, or that a parent control shows).
    /// </summary>
    internal abstract class NullPropertyControl<TValue, TProperty>
        : PropertyControl<TValue, TProperty>
        where TProperty : Property<TValue>
    {
        protected NullPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            this.Visible = false;
            this.Size = System.Drawing.Size.Empty;
        }

        protected override bool OnFirstSelect() => false;

        protected override void OnPropertyValueChanged()
        {
        }

        protected override void OnPropertyReadOnlyChanged()
        {
        }
    }
}
