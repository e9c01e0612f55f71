/*
 * Base for controls over a fixed list: the property's choices are read once at construction, and
 * helpers map a choice to its display name and the current value to its position.
 */
using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The choices of a StaticListChoiceProperty, shown by their value display names.
    /// </summary>
    internal abstract class ChoicePropertyControl
        : LabeledPropertyControl<object, StaticListChoiceProperty>
    {
        protected ChoicePropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            this.Choices = this.Property.ValueChoices;
        }

        protected object[] Choices { get; }

        protected string GetChoiceText(object choice) => this.ControlInfo.GetValueDisplayName(choice);

        /// <summary>
        /// Gives -1 when the value is not among the choices; Array.IndexOf compares with Equals.
        /// </summary>
        protected int IndexOfValue() => Array.IndexOf(this.Choices, this.Property.Value);
    }
}
