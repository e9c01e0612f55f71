namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The property control type is a way to describe what type of control should be created
    /// in the effect's configuration user interface (UI).
    /// </summary>
    public enum PropertyControlType
    {
        /// <summary>
        /// An AngleChooserControl will be created.
        /// </summary>
        AngleChooser,

        /// <summary>
        /// A CheckBoxControl will be created.
        /// </summary>
        CheckBox,

        /// <summary>
        /// A PanAndSliderControl will be created.
        /// </summary>
        PanAndSlider,

        /// <summary>
        /// A SliderControl will be created.
        /// </summary>
        Slider,

        /// <summary>
        /// An IncrementButtonControl will be created.
        /// </summary>
        IncrementButton,

        /// <summary>
        /// A DropDownControl will be created.
        /// </summary>
        DropDown,

        /// <summary>
        /// A TextBoxControl will be created.
        /// </summary>
        TextBox,

        /// <summary>
        /// A RadioButtonControl will be created.
        /// </summary>
        RadioButton,

        /// <summary>
        /// A ColorWheelControl will be created.
        /// </summary>
        ColorWheel,

        /// <summary>
        /// A RollBallAndSlidersControl will be created.
        /// </summary>
        RollBallAndSliders,

        /// <summary>
        /// A FileChooserControl will be created.
        /// </summary>
        FileChooser,

        /// <summary>
        /// A LinkLabelControl will be created.
        /// </summary>
        LinkLabel,

        /// <summary>
        /// A FolderChooserControl will be created.
        /// </summary>
        FolderChooser,

        /// <summary>
        /// Nothing will be created.
        /// </summary>
        Null,

        /// <summary>
        /// A LabelControl will be created.
        /// </summary>
        Label,

        /// <summary>
        /// A control that shows nothing and only carries the property's value for its parent.
        /// </summary>
        ItemController,

        /// <summary>
        /// The state carrier of a tab container will be created.
        /// </summary>
        TabContainerControl,

        /// <summary>
        /// An IccBitmapPropertyControl will be created.
        /// </summary>
        IccBitmap,

        /// <summary>
        /// A push button will be created.
        /// </summary>
        Button,

        /// <summary>
        /// An entropy (random seed) control will be created.
        /// </summary>
        EntropyControl,

        /// <summary>
        /// Older name of Label.
        /// </summary>
        StaticText = Label
    }
}
