/*
 * Holds an immutable horizontal and vertical resolution together with the measurement unit both
 * values use.
 */
namespace PaintDotNet;

public readonly struct Resolution
{
    public double X
    {
        get;
    }

    public double Y
    {
        get;
    }

    public MeasurementUnit Units
    {
        get;
    }

    public Resolution(double x, double y, MeasurementUnit units)
    {
        X = x;
        Y = y;
        Units = units;
    }
}
