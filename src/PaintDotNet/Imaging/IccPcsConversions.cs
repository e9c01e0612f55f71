using System;

namespace PaintDotNet.Imaging;

internal static class IccPcsConversions
{
    public static (double x, double y, double z) LabToXyzD50(double l, double a, double b)
    {
        // Per https://www.brucelindbloom.com/index.html?Eqn_Lab_to_XYZ.html
        var fy = (l + 16) / 116;
        var fx = fy + (a / 500);
        var fz = fy - (b / 200);
        
        var fx3 = fx * fx * fx;
        var fz3 = fz * fz * fz;
        // The linear branch below the cube threshold keeps the inverse continuous near black. The
        // same threshold is applied to L through the check l > 8.
        var xyz_x = fx3 > 0.008856451679035631 ? fx3 : ((116 * fx - 16) / 903.2962962962963);
        var xyz_y = (l > 8) ? (fy * fy * fy) : (l / 903.2962962962963);
        var xyz_z = fz3 > 0.008856451679035631 ? fz3 : ((116 * fz - 16) / 903.2962962962963);

        // Scale by the D50 reference white
        return (xyz_x * 0.9642, xyz_y * 1, xyz_z * 0.8249);
    }

    public static (double r, double g, double b) XyzD50ToLinearSrgb(double x, double y, double z)
    {
        // Now we can finally convert from XYZ to RGB. We have the matrix M^-1 needed and here it is
        // format: x y z, r g b
        
        // https://www.brucelindbloom.com/index.html?Eqn_RGB_XYZ_Matrix.html
        // (M^-1 for D50)
        var r = 3.1338561 * x - 1.6168667 * y - 0.4906146 * z;
        var g = -0.9787684 * x + 1.9161415 * y + 0.033454 * z;
        var b = 0.0719453 * x - 0.2289914 * y + 1.4052427 * z;

        return (r, g, b);
    }

    public static double SrgbEncode(double linear)
    {
        // Literature: http://www.brucelindbloom.com/index.html?Eqn_XYZ_to_LinearRGB.html
        var linearClamped = Math.Clamp(linear, 0, 1);
        // Example: an input of 0.002 uses the linear segment and gives 0.02584; an input of 1
        // gives 1.
        var encodeValue = (linearClamped <= 0.0031308 ? 12.92 * linearClamped : 1.055 * Math.Pow(linearClamped, 1.0 / 2.4) - 0.055);
        return Math.Clamp(encodeValue, 0, 1);
    }
}
