namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The names of the settings of a property's control (its label, its slider steps, ...). Each
    /// is the name of a property in PropertyControlInfo.ControlProperties.
    /// </summary>
    public enum ControlInfoPropertyNames
    {
        DisplayName,
        Description,
        ShowHeaderLine,
        ShowUpDownControl,
        UseExponentialScale,
        SliderShowTickMarks,
        UpDownIncrement,
        SliderSmallChange,
        SliderLargeChange,
        ShowResetButton,
        DecimalPlaces,
        ButtonText,
        UpDownIncrementX,
        UpDownIncrementY,
        StaticImageUnderlay,
        SliderSmallChangeX,
        SliderSmallChangeY,
        SliderSmallChangeVisible,
        SliderLargeChangeX,
        SliderLargeChangeY,
        Multiline,
        ShowUpDown,
        ShowDisplayName,
        ShowDescription,
        Footnote,
        Decimal,
        CollapsedDisplayName,
        SliderColorsValue,
        ShowSliderText,
        ShowPercentage,
        Step,
        StaticListChoices,
        SliderColorStops,
        ShowTickMarks,
        ShowHeaderLabel,
        ShowHeader,
        Precision,
        Max,
        HeaderLine,
        FileTypes,
        ColorGradientStops,
        AutoPopulateFileTypeDialog,
        AllowAll,
    }
}
