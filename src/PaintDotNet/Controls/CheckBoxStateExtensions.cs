/*
 * Sorts a CheckBoxState into one of three check states (checked, mixed, unchecked) and one of four
 * interaction states (normal, hot, pressed, disabled). Each predicate lists the matching enum
 * members. Together they cover the twelve members shown, so any of those values satisfies exactly
 * one check-state test and exactly one interaction-state test.
 */
using System.Windows.Forms.VisualStyles;

namespace PaintDotNet.Controls;

internal static class CheckBoxStateExtensions
{
    /// <summary>
    /// True for every interaction variant of the checked state.
    /// </summary>
    public static bool IsChecked(this CheckBoxState state) =>
        state
            is CheckBoxState.CheckedDisabled
            or CheckBoxState.CheckedHot
            or CheckBoxState.CheckedNormal
            or CheckBoxState.CheckedPressed;

    public static bool IsMixed(this CheckBoxState state) =>
        state
            is CheckBoxState.MixedDisabled
            or CheckBoxState.MixedHot
            or CheckBoxState.MixedNormal
            or CheckBoxState.MixedPressed;

    public static bool IsUnchecked(this CheckBoxState state) =>
        state
            is CheckBoxState.UncheckedDisabled
            or CheckBoxState.UncheckedHot
            or CheckBoxState.UncheckedNormal
            or CheckBoxState.UncheckedPressed;

    /// <summary>
    /// Normal here is only the resting state: hot, pressed and disabled states give false.
    /// </summary>
    public static bool IsNormal(this CheckBoxState state) =>
        state
            is CheckBoxState.CheckedNormal
            or CheckBoxState.MixedNormal
            or CheckBoxState.UncheckedNormal;

    public static bool IsHot(this CheckBoxState state) =>
        state
            is CheckBoxState.CheckedHot
            or CheckBoxState.MixedHot
            or CheckBoxState.UncheckedHot;

    public static bool IsPressed(this CheckBoxState state) =>
        state
            is CheckBoxState.CheckedPressed
            or CheckBoxState.MixedPressed
            or CheckBoxState.UncheckedPressed;

    /// <summary>
    /// Matches the disabled variant of all three check states.
    /// </summary>
    public static bool IsDisabled(this CheckBoxState state) =>
        state
            is CheckBoxState.CheckedDisabled
            or CheckBoxState.MixedDisabled
            or CheckBoxState.UncheckedDisabled;
}
