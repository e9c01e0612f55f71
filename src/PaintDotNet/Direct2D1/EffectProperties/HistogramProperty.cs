/*
 * Indexes the histogram effect's bin count, channel selection and output properties.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum HistogramProperty
{
    Bins = 0,
    ChannelSelect = 1,
    HistogramOutput = 2,
}
