using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The property controls that a dialog built from properties uses unless told otherwise (see
    /// PropertyControlRegistry.GetDefaultControlType): a slider with an up-down box for whole and
    /// real numbers, a check box for yes/no, a drop-down list or radio buttons for a choice, a text
    /// box for text. Each shows the property's display name as a heading above it and its
    /// description below, follows the property's value and read-only flag, and writes what the
    /// user enters back into the property.
    /// </summary>
    internal static class StandardPropertyControls
    {
        /// <summary>
        /// The factor that turns a value into track bar steps of 10^-decimalPlaces.
        /// </summary>
        internal static decimal SliderScale(int decimalPlaces)
        {
            decimal scale = 1;
            for (int i = 0; i < decimalPlaces; ++i)
            {
                scale *= 10;
            }

            return scale;
        }

        internal static int ScaleToInt32(decimal value, decimal scale)
        {
            return (int)Math.Clamp(Math.Round((double)value * (double)scale), int.MinValue, int.MaxValue);
        }

        /// <summary>
        /// Sets a track bar's range to [min, max] and its steps, each in steps of 1 / scale.
        /// </summary>
        internal static void SetSliderRange(TrackBar slider, decimal min, decimal max, double smallChange, double largeChange, decimal scale)
        {
            slider.Minimum = ScaleToInt32(min, scale);
            slider.Maximum = ScaleToInt32(max, scale);
            slider.SmallChange = Math.Max(1, ScaleToInt32((decimal)smallChange, scale));
            slider.LargeChange = Math.Max(1, ScaleToInt32((decimal)largeChange, scale));
        }

        /// <summary>
        /// Shows a value on a track bar and its up-down box, each held within its range.
        /// </summary>
        internal static void ShowSliderValue(TrackBar slider, NumericUpDown upDown, decimal value, decimal scale)
        {
            slider.Value = Math.Clamp(ScaleToInt32(value, scale), slider.Minimum, slider.Maximum);
            upDown.Value = Math.Clamp(value, upDown.Minimum, upDown.Maximum);
        }

        /// <summary>
        /// An up-down box over [min, max] (held within what a decimal holds).
        /// </summary>
        internal static NumericUpDown CreateUpDown(string name, double min, double max, int decimalPlaces, double increment)
        {
            return new NumericUpDown
            {
                Name = name,
                TextAlign = HorizontalAlignment.Right,
                DecimalPlaces = decimalPlaces,
                Minimum = (decimal)Math.Clamp(min, -1e28, 1e28),
                Maximum = (decimal)Math.Clamp(max, -1e28, 1e28),
                Increment = (decimal)increment,
            };
        }

        /// <summary>
        /// An angle in degrees brought into [min, max] by whole turns where it can be, else held
        /// at the nearer end.
        /// </summary>
        internal static double FitAngleToRange(double degrees, double min, double max)
        {
            while (degrees < min && degrees + 360.0 <= max)
            {
                degrees += 360.0;
            }

            while (degrees > max && degrees - 360.0 >= min)
            {
                degrees -= 360.0;
            }

            return Math.Clamp(degrees, min, max);
        }

        /// <summary>
        /// A control that the left mouse button drags in: pressing and each move while it is
        /// held go to TrackTo.
        /// </summary>
        internal abstract class TrackingControl
            : Control
        {
            private bool tracking;

            protected TrackingControl()
            {
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            }

            protected abstract void TrackTo(Point pt);

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (e.Button == MouseButtons.Left)
                {
                    this.tracking = true;
                    TrackTo(e.Location);
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (this.tracking)
                {
                    TrackTo(e.Location);
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                this.tracking = false;
            }
        }

        /// <summary>
        /// A tracking control that draws the largest circle that fits in it and on it what
        /// PaintDial adds, with the same pen.
        /// </summary>
        internal abstract class DialControl
            : TrackingControl
        {
            protected abstract void PaintDial(Graphics g, Pen pen, PointF center, int diameter);

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                Graphics g = e.Graphics;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                int diameter = Math.Min(this.ClientSize.Width, this.ClientSize.Height) - 2;
                if (diameter <= 0)
                {
                    return;
                }

                var circle = new Rectangle(1, 1, diameter, diameter);
                PointF center = new PointF(circle.Left + (diameter / 2.0f), circle.Top + (diameter / 2.0f));

                using var pen = new Pen(this.Enabled ? this.ForeColor : SystemColors.GrayText);
                g.DrawEllipse(pen, circle);
                PaintDial(g, pen, center, diameter);
            }
        }

        /// <summary>
        /// Lays out heading, body and description top-down and keeps the control's height fitted
        /// to them; the body is the subclass's.
        /// </summary>
        public abstract class LabeledPropertyControl<TValue, TProperty>
            : PropertyControl<TValue, TProperty>
            where TProperty : Property<TValue>
        {
            private readonly Label header;
            private readonly Label description;
            private bool isUpdatingFromProperty;

            protected LabeledPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                this.header = new Label { Name = "header", AutoSize = false, UseMnemonic = false };
                this.description = new Label { Name = "description", AutoSize = false, UseMnemonic = false };
                this.Controls.Add(this.header);
                this.Controls.Add(this.description);
                UpdateHeaderAndDescription();
            }

            /// <summary>
            /// True while the controls are being set from the property's value, so that their
            /// change events do not write it back.
            /// </summary>
            protected bool IsUpdatingFromProperty => this.isUpdatingFromProperty;

            protected T GetControlPropertyValue<T>(ControlInfoPropertyNames name, T defaultValue)
            {
                object? value = this.ControlInfo.ControlProperties[name.ToString()]?.Value;

                if (value is T t)
                {
                    return t;
                }

                // A number may be given as another numeric type (an int step for a real slider).
                if (value is IConvertible && (typeof(T) == typeof(int) || typeof(T) == typeof(double)))
                {
                    try
                    {
                        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                    {
                    }
                }

                return defaultValue;
            }

            /// <summary>
            /// Sets the property's value from the user's input; a value the property refuses leaves
            /// the controls showing the property's own.
            /// </summary>
            protected void SetPropertyValueFromUI(TValue value)
            {
                if (this.isUpdatingFromProperty || this.Property.ReadOnly)
                {
                    return;
                }

                try
                {
                    this.Property.Value = value;
                }
                catch (ArgumentOutOfRangeException)
                {
                    OnPropertyValueChanged();
                }
            }

            /// <summary>
            /// Adds the button that puts the property's default value back.
            /// </summary>
            protected Button AddResetButton(bool visible)
            {
                var resetButton = new Button { Name = "resetButton", Text = "\u21BA", AutoSize = false, Visible = visible };
                resetButton.Click += (s, e) => SetPropertyValueFromUI(this.Property.DefaultValue);
                this.Controls.Add(resetButton);
                return resetButton;
            }

            protected sealed override void OnPropertyValueChanged()
            {
                this.isUpdatingFromProperty = true;

                try
                {
                    OnUpdateFromProperty();
                }
                finally
                {
                    this.isUpdatingFromProperty = false;
                }
            }

            protected abstract void OnUpdateFromProperty();

            protected override void OnPropertyReadOnlyChanged()
            {
                bool enabled = !this.Property.ReadOnly;
                foreach (Control control in this.Controls)
                {
                    control.Enabled = enabled;
                }
            }

            protected override void OnDisplayNameChanged()
            {
                UpdateHeaderAndDescription();
                PerformLayout();
                base.OnDisplayNameChanged();
            }

            protected override void OnDescriptionChanged()
            {
                UpdateHeaderAndDescription();
                PerformLayout();
                base.OnDescriptionChanged();
            }

            /// <summary>
            /// False where the body shows the description itself.
            /// </summary>
            protected virtual bool ShowDescriptionBelow => true;

            private void UpdateHeaderAndDescription()
            {
                this.header.Text = this.DisplayName;
                this.header.Visible = !string.IsNullOrEmpty(this.DisplayName);
                this.description.Text = this.Description;
                this.description.Visible = ShowDescriptionBelow && !string.IsNullOrEmpty(this.Description);
            }

            /// <summary>
            /// Places the body's controls from y = top across the given width; returns the bottom.
            /// </summary>
            protected abstract int OnLayoutBody(int top, int width, int padding);

            protected override void OnLayout(LayoutEventArgs levent)
            {
                int padding = LogicalToDeviceUnits(4);
                int width = this.ClientSize.Width;
                int y = 0;

                if (this.header.Visible)
                {
                    int height = this.header.GetPreferredSize(new Size(width, 0)).Height;
                    this.header.SetBounds(0, y, width, height);
                    y = this.header.Bottom + padding;
                }

                y = OnLayoutBody(y, width, padding);

                if (this.description.Visible)
                {
                    int height = this.description.GetPreferredSize(new Size(width, 0)).Height;
                    this.description.SetBounds(0, y + padding, width, height);
                    y = this.description.Bottom;
                }

                this.ClientSize = new Size(width, y);
                base.OnLayout(levent);
            }

            protected override void OnHandleCreated(EventArgs e)
            {
                OnPropertyValueChanged();
                base.OnHandleCreated(e);
            }
        }

        /// <summary>
        /// A track bar beside an up-down box over the property's range, with a button that puts the
        /// default value back. The track bar works in steps of 10^-DecimalPlaces.
        /// </summary>
        public abstract class SliderPropertyControl<TValue, TProperty>
            : LabeledPropertyControl<TValue, TProperty>
            where TValue : struct, IComparable<TValue>
            where TProperty : ScalarProperty<TValue>
        {
            private readonly TrackBar slider;
            private readonly NumericUpDown upDown;
            private readonly Button resetButton;

            protected SliderPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                this.slider = new TrackBar { Name = "slider", AutoSize = false, TickStyle = TickStyle.None };
                this.upDown = new NumericUpDown { Name = "upDown", TextAlign = HorizontalAlignment.Right };

                int decimalPlaces = GetDecimalPlaces();
                decimal scale = SliderScale(decimalPlaces);
                decimal min = ToDecimal(this.Property.MinValue);
                decimal max = ToDecimal(this.Property.MaxValue);

                this.upDown.DecimalPlaces = decimalPlaces;
                this.upDown.Minimum = min;
                this.upDown.Maximum = max;
                this.upDown.Increment = (decimal)GetUpDownIncrement();

                SetSliderRange(this.slider, min, max, GetSliderSmallChange(), GetSliderLargeChange(), scale);
                if (this.SliderShowTickMarks)
                {
                    this.slider.TickStyle = TickStyle.BottomRight;
                    this.slider.TickFrequency = this.slider.LargeChange;
                }

                this.upDown.Visible = this.ShowUpDownControl;

                this.slider.ValueChanged += (s, e) => SetPropertyValueFromUI(FromDecimal(this.slider.Value / scale));
                this.upDown.ValueChanged += (s, e) => SetPropertyValueFromUI(FromDecimal(this.upDown.Value));

                this.Controls.Add(this.slider);
                this.Controls.Add(this.upDown);
                this.resetButton = AddResetButton(this.ShowResetButton);
                OnPropertyValueChanged();
            }

            [PropertyControlProperty(DefaultValue = true)]
            public bool ShowUpDownControl => GetControlPropertyValue(ControlInfoPropertyNames.ShowUpDownControl, true);

            [PropertyControlProperty(DefaultValue = true)]
            public bool ShowResetButton => GetControlPropertyValue(ControlInfoPropertyNames.ShowResetButton, true);

            [PropertyControlProperty(DefaultValue = false)]
            public bool SliderShowTickMarks => GetControlPropertyValue(ControlInfoPropertyNames.SliderShowTickMarks, false);

            protected abstract int GetDecimalPlaces();

            protected abstract double GetUpDownIncrement();

            protected abstract double GetSliderSmallChange();

            protected abstract double GetSliderLargeChange();

            protected abstract decimal ToDecimal(TValue value);

            protected abstract TValue FromDecimal(decimal value);

            protected override void OnUpdateFromProperty()
            {
                decimal value = ToDecimal(this.Property.Value);
                ShowSliderValue(this.slider, this.upDown, value, SliderScale(this.upDown.DecimalPlaces));
                this.resetButton.Enabled = !this.Property.ReadOnly && this.Property.Value.CompareTo(this.Property.DefaultValue) != 0;
            }

            protected override bool OnFirstSelect()
            {
                return this.slider.Focus();
            }

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                int upDownWidth = this.upDown.Visible ? LogicalToDeviceUnits(70) : 0;
                int buttonWidth = this.resetButton.Visible ? this.upDown.PreferredHeight : 0;
                int right = width;

                if (this.resetButton.Visible)
                {
                    this.resetButton.SetBounds(right - buttonWidth, top, buttonWidth, this.upDown.PreferredHeight);
                    right -= buttonWidth + padding;
                }

                if (this.upDown.Visible)
                {
                    this.upDown.SetBounds(right - upDownWidth, top, upDownWidth, this.upDown.PreferredHeight);
                    right -= upDownWidth + padding;
                }

                int sliderHeight = this.slider.PreferredSize.Height;
                this.slider.SetBounds(0, top, Math.Max(0, right), sliderHeight);
                return top + Math.Max(sliderHeight, this.upDown.PreferredHeight);
            }
        }

        [PropertyControlInfo(typeof(Int32Property), PropertyControlType.Slider, IsDefault = true)]
        public sealed class Int32SliderPropertyControl
            : SliderPropertyControl<int, Int32Property>
        {
            public Int32SliderPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
            }

            [PropertyControlProperty(DefaultValue = 1)]
            public int SliderSmallChange => GetControlPropertyValue(ControlInfoPropertyNames.SliderSmallChange, 1);

            [PropertyControlProperty(DefaultValue = 5)]
            public int SliderLargeChange => GetControlPropertyValue(ControlInfoPropertyNames.SliderLargeChange, 5);

            [PropertyControlProperty(DefaultValue = 1)]
            public int UpDownIncrement => GetControlPropertyValue(ControlInfoPropertyNames.UpDownIncrement, 1);

            protected override int GetDecimalPlaces() => 0;

            protected override double GetUpDownIncrement() => this.UpDownIncrement;

            protected override double GetSliderSmallChange() => this.SliderSmallChange;

            protected override double GetSliderLargeChange() => this.SliderLargeChange;

            protected override decimal ToDecimal(int value) => value;

            protected override int FromDecimal(decimal value) => (int)Math.Round(value);
        }

        [PropertyControlInfo(typeof(DoubleProperty), PropertyControlType.Slider, IsDefault = true)]
        public sealed class DoubleSliderPropertyControl
            : SliderPropertyControl<double, DoubleProperty>
        {
            public DoubleSliderPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
            }

            /// <summary>
            /// The digits shown after the point (at most 8); the slider moves in steps of the last.
            /// </summary>
            [PropertyControlProperty(DefaultValue = 2)]
            public int DecimalPlaces => Math.Clamp(GetControlPropertyValue(ControlInfoPropertyNames.DecimalPlaces, 2), 0, 8);

            [PropertyControlProperty(DefaultValue = 1.0)]
            public double SliderSmallChange => GetControlPropertyValue(ControlInfoPropertyNames.SliderSmallChange, 1.0);

            [PropertyControlProperty(DefaultValue = 5.0)]
            public double SliderLargeChange => GetControlPropertyValue(ControlInfoPropertyNames.SliderLargeChange, 5.0);

            [PropertyControlProperty(DefaultValue = 0.01)]
            public double UpDownIncrement => GetControlPropertyValue(ControlInfoPropertyNames.UpDownIncrement, 0.01);

            protected override int GetDecimalPlaces() => this.DecimalPlaces;

            protected override double GetUpDownIncrement() => this.UpDownIncrement;

            protected override double GetSliderSmallChange() => this.SliderSmallChange;

            protected override double GetSliderLargeChange() => this.SliderLargeChange;

            protected override decimal ToDecimal(double value)
            {
                // The up-down box holds decimals; the widest ranges are cut to what it can show.
                return (decimal)Math.Clamp(value, -1e28, 1e28);
            }

            protected override double FromDecimal(decimal value) => (double)value;
        }

        [PropertyControlInfo(typeof(BooleanProperty), PropertyControlType.CheckBox, IsDefault = true)]
        public sealed class BooleanCheckBoxPropertyControl
            : LabeledPropertyControl<bool, BooleanProperty>
        {
            private readonly CheckBox checkBox;

            public BooleanCheckBoxPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                this.checkBox = new CheckBox { Name = "checkBox", AutoSize = false, UseMnemonic = false, Text = this.CheckBoxText };
                this.checkBox.CheckedChanged += (s, e) => SetPropertyValueFromUI(this.checkBox.Checked);
                this.Controls.Add(this.checkBox);
                OnPropertyValueChanged();
            }

            /// <summary>
            /// The text beside the box: the description, or the display name when there is none.
            /// </summary>
            private string CheckBoxText => this.Description.Length > 0 ? this.Description : this.DisplayName;

            protected override bool ShowDescriptionBelow => false;

            protected override void OnDescriptionChanged()
            {
                this.checkBox.Text = this.CheckBoxText;
                base.OnDescriptionChanged();
            }

            protected override void OnDisplayNameChanged()
            {
                this.checkBox.Text = this.CheckBoxText;
                base.OnDisplayNameChanged();
            }

            protected override void OnUpdateFromProperty()
            {
                this.checkBox.Checked = this.Property.Value;
            }

            protected override bool OnFirstSelect() => this.checkBox.Focus();

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                int height = this.checkBox.GetPreferredSize(new Size(width, 0)).Height;
                this.checkBox.SetBounds(0, top, width, height);
                return this.checkBox.Bottom;
            }
        }

        /// <summary>
        /// The choices of a StaticListChoiceProperty, shown by their value display names.
        /// </summary>
        public abstract class ChoicePropertyControl
            : LabeledPropertyControl<object, StaticListChoiceProperty>
        {
            protected ChoicePropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                this.Choices = this.Property.ValueChoices;
            }

            protected object[] Choices { get; }

            protected string GetChoiceText(object choice) => this.ControlInfo.GetValueDisplayName(choice);

            protected int IndexOfValue() => Array.IndexOf(this.Choices, this.Property.Value);
        }

        [PropertyControlInfo(typeof(StaticListChoiceProperty), PropertyControlType.DropDown, IsDefault = true)]
        public sealed class StaticListDropDownPropertyControl
            : ChoicePropertyControl
        {
            private readonly ComboBox comboBox;

            public StaticListDropDownPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                this.comboBox = new ComboBox { Name = "comboBox", DropDownStyle = ComboBoxStyle.DropDownList };
                foreach (object choice in this.Choices)
                {
                    this.comboBox.Items.Add(GetChoiceText(choice));
                }

                this.comboBox.SelectedIndexChanged += (s, e) =>
                {
                    int index = this.comboBox.SelectedIndex;
                    if (index >= 0)
                    {
                        SetPropertyValueFromUI(this.Choices[index]);
                    }
                };

                this.Controls.Add(this.comboBox);
                OnPropertyValueChanged();
            }

            protected override void OnUpdateFromProperty()
            {
                this.comboBox.SelectedIndex = IndexOfValue();
            }

            protected override bool OnFirstSelect() => this.comboBox.Focus();

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                this.comboBox.SetBounds(0, top, width, this.comboBox.PreferredHeight);
                return this.comboBox.Bottom;
            }
        }

        [PropertyControlInfo(typeof(StaticListChoiceProperty), PropertyControlType.RadioButton)]
        public sealed class StaticListRadioButtonPropertyControl
            : ChoicePropertyControl
        {
            private readonly List<RadioButton> radioButtons = new List<RadioButton>();

            public StaticListRadioButtonPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                for (int i = 0; i < this.Choices.Length; ++i)
                {
                    int index = i;
                    var radioButton = new RadioButton
                    {
                        Name = "radioButton" + i.ToString(CultureInfo.InvariantCulture),
                        AutoSize = false,
                        UseMnemonic = false,
                        Text = GetChoiceText(this.Choices[i]),
                    };

                    radioButton.CheckedChanged += (s, e) =>
                    {
                        if (radioButton.Checked)
                        {
                            SetPropertyValueFromUI(this.Choices[index]);
                        }
                    };

                    this.radioButtons.Add(radioButton);
                    this.Controls.Add(radioButton);
                }

                OnPropertyValueChanged();
            }

            protected override void OnUpdateFromProperty()
            {
                int selected = IndexOfValue();
                for (int i = 0; i < this.radioButtons.Count; ++i)
                {
                    this.radioButtons[i].Checked = i == selected;
                }
            }

            protected override bool OnFirstSelect()
            {
                int selected = IndexOfValue();
                return selected >= 0 && this.radioButtons[selected].Focus();
            }

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                int y = top;
                foreach (RadioButton radioButton in this.radioButtons)
                {
                    int height = radioButton.GetPreferredSize(new Size(width, 0)).Height;
                    radioButton.SetBounds(0, y, width, height);
                    y = radioButton.Bottom;
                }

                return y;
            }
        }

        [PropertyControlInfo(typeof(StringProperty), PropertyControlType.TextBox, IsDefault = true)]
        public sealed class StringTextBoxPropertyControl
            : LabeledPropertyControl<string, StringProperty>
        {
            private readonly TextBox textBox;

            public StringTextBoxPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                bool multiline = this.Multiline;
                this.textBox = new TextBox
                {
                    Name = "textBox",
                    Multiline = multiline,
                    AcceptsReturn = multiline,
                    ScrollBars = multiline ? ScrollBars.Vertical : ScrollBars.None,
                    MaxLength = this.Property.MaxLength,
                };

                this.textBox.TextChanged += (s, e) => SetPropertyValueFromUI(this.textBox.Text);
                this.Controls.Add(this.textBox);
                OnPropertyValueChanged();
            }

            [PropertyControlProperty(DefaultValue = false)]
            public bool Multiline => GetControlPropertyValue(ControlInfoPropertyNames.Multiline, false);

            protected override void OnUpdateFromProperty()
            {
                if (this.textBox.Text != this.Property.Value)
                {
                    this.textBox.Text = this.Property.Value;
                }
            }

            protected override bool OnFirstSelect() => this.textBox.Focus();

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                int height = this.textBox.Multiline ? this.textBox.PreferredHeight * 4 : this.textBox.PreferredHeight;
                this.textBox.SetBounds(0, top, width, height);
                return this.textBox.Bottom;
            }
        }

        /// <summary>
        /// A button that adds one to the value, back to the minimum past the maximum: the
        /// "reseed" button of the effects that draw from a random seed.
        /// </summary>
        [PropertyControlInfo(typeof(Int32Property), PropertyControlType.IncrementButton)]
        public sealed class Int32IncrementButtonPropertyControl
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

        /// <summary>
        /// A whole number shown as a button under the heading (ButtonText names it), which the
        /// subclass's OnButtonClick answers.
        /// </summary>
        public abstract class Int32ButtonControlBase
            : LabeledPropertyControl<int, Int32Property>
        {
            private readonly Button button;

            protected Int32ButtonControlBase(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                this.button = new Button { Name = "button", AutoSize = true, UseMnemonic = false };
                this.button.Click += (s, e) => OnButtonClick();
                this.Controls.Add(this.button);
            }

            [PropertyControlProperty(DefaultValue = "")]
            public string ButtonText => GetControlPropertyValue(ControlInfoPropertyNames.ButtonText, string.Empty);

            protected void SetButtonText(string text)
            {
                this.button.Text = text;
            }

            protected abstract void OnButtonClick();

            /// <summary>
            /// One more, back to the minimum past the maximum.
            /// </summary>
            protected void IncrementValue()
            {
                int value = this.Property.Value;
                SetPropertyValueFromUI(value >= this.Property.MaxValue ? this.Property.MinValue : value + 1);
            }

            protected override void OnUpdateFromProperty()
            {
            }

            protected override bool OnFirstSelect() => this.button.Focus();

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                Size size = this.button.GetPreferredSize(Size.Empty);
                this.button.SetBounds(0, top, Math.Min(width, Math.Max(size.Width, LogicalToDeviceUnits(75))), size.Height);
                return this.button.Bottom;
            }
        }

        /// <summary>
        /// An angle in degrees: a dial whose hand points at the angle (counterclockwise from the
        /// right, as on the unit circle; dragging in it turns the hand) beside an up-down box. An
        /// angle from the dial is brought into the property's range by whole turns where it can be.
        /// </summary>
        [PropertyControlInfo(typeof(DoubleProperty), PropertyControlType.AngleChooser)]
        public sealed class DoubleAngleChooserPropertyControl
            : LabeledPropertyControl<double, DoubleProperty>
        {
            private readonly AngleDial dial;
            private readonly NumericUpDown upDown;

            public DoubleAngleChooserPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                this.dial = new AngleDial { Name = "dial" };
                this.upDown = CreateUpDown("upDown", this.Property.MinValue, this.Property.MaxValue, this.DecimalPlaces, this.UpDownIncrement);

                this.dial.AngleChanged += (s, e) => SetPropertyValueFromUI(FitAngleToRange(this.dial.Angle, this.Property.MinValue, this.Property.MaxValue));
                this.upDown.ValueChanged += (s, e) => SetPropertyValueFromUI((double)this.upDown.Value);
                this.Controls.Add(this.dial);
                this.Controls.Add(this.upDown);
                OnPropertyValueChanged();
            }

            [PropertyControlProperty(DefaultValue = 2)]
            public int DecimalPlaces => Math.Clamp(GetControlPropertyValue(ControlInfoPropertyNames.DecimalPlaces, 2), 0, 8);

            [PropertyControlProperty(DefaultValue = 1.0)]
            public double UpDownIncrement => GetControlPropertyValue(ControlInfoPropertyNames.UpDownIncrement, 1.0);

            protected override void OnUpdateFromProperty()
            {
                this.dial.Angle = this.Property.Value;
                this.upDown.Value = Math.Clamp((decimal)Math.Clamp(this.Property.Value, -1e28, 1e28), this.upDown.Minimum, this.upDown.Maximum);
            }

            protected override bool OnFirstSelect() => this.upDown.Focus();

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                int dialSize = LogicalToDeviceUnits(64);
                this.dial.SetBounds(0, top, dialSize, dialSize);
                int upDownWidth = LogicalToDeviceUnits(70);
                this.upDown.SetBounds(Math.Max(dialSize + padding, width - upDownWidth), top, upDownWidth, this.upDown.PreferredHeight);
                return top + Math.Max(dialSize, this.upDown.PreferredHeight);
            }

            /// <summary>
            /// The dial: a circle with a hand at Angle (degrees, counterclockwise from the right).
            /// </summary>
            private sealed class AngleDial
                : DialControl
            {
                private double angle;

                public event EventHandler? AngleChanged;

                public double Angle
                {
                    get => this.angle;

                    set
                    {
                        if (this.angle != value)
                        {
                            this.angle = value;
                            Invalidate();
                        }
                    }
                }

                protected override void PaintDial(Graphics g, Pen pen, PointF center, int diameter)
                {
                    double radians = this.angle * Math.PI / 180.0;
                    PointF tip = new PointF(
                        center.X + (float)(Math.Cos(radians) * diameter / 2.0),
                        center.Y - (float)(Math.Sin(radians) * diameter / 2.0));

                    g.DrawLine(pen, center, tip);
                }

                protected override void TrackTo(Point pt)
                {
                    double dx = pt.X - (this.ClientSize.Width / 2.0);
                    double dy = (this.ClientSize.Height / 2.0) - pt.Y;
                    if (dx == 0 && dy == 0)
                    {
                        return;
                    }

                    this.Angle = Math.Atan2(dy, dx) * 180.0 / Math.PI;
                    this.AngleChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
