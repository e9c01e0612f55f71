/*
 * Angle chooser phase: regular, or offset by pi, which is half a turn.
 */
using PaintDotNet.SystemLayer;

namespace PaintDotNet.Controls;

internal enum AngleChooserPhase
{
    Regular,

    OffsetByPi,
}
