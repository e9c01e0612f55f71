/*
 * Combo box of measurement units. It exposes the selected Units and a UnitsChanged event, the
 * display type, a lowercase option, and the UnitsText. Callers can add or remove units. Pixel
 * availability can be set, but inch and centimeter availability are read-only.
 */
using PaintDotNet.SystemLayer;
using System;

namespace PaintDotNet.Controls;

internal interface IUnitsComboBox
{
    UnitsDisplayType UnitsDisplayType { get; set; }
    bool LowercaseStrings { get; set; }
    MeasurementUnit Units { get; set; }
    string UnitsText { get; }
    bool PixelsAvailable { get; set; }
    bool InchesAvailable { get; }
    bool CentimetersAvailable { get; }
    void RemoveUnit(MeasurementUnit removeMe);
    void AddUnit(MeasurementUnit addMe);
    event EventHandler UnitsChanged;
}
