/*
 * Window hit-test areas numbered as Win32 hit-test codes; several names share one value, such as
 * Reduce with MinButton, Size with GrowBox, and Zoom with MaxButton.
 */
namespace PaintDotNet.Input;

internal enum HitTestResult
{
    Border = 18,
    Bottom = 15,
    BottomLeft = 16,
    BottomRight = 17,
    Caption = 2,
    Client = 1,
    Close = 20,
    Error = -2,
    GrowBox = 4,
    Help = 21,

    HorizontalScroll = 6,
    Left = 10,
    Menu = 5,
    MaxButton = 9,
    MinButton = 8,

    Nowhere = 0,
    Reduce = 8,
    Right = 11,

    Size = 4,
    SystemMenu = 3,

    Top = 12,
    TopLeft = 13,
    TopRight = 14,
    Transparent = -1,
    VerticalScroll = 7,

    Zoom = 9
}
