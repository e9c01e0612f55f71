/*
 * Converts CMYK values to encoded sRGB using an ICC profile's A2B0 tag in the 16-bit lookup table
 * form. TryCreate checks the header and tag, then copies the big-endian input curves, the
 * four-dimensional grid and the output curves into rented arrays; it returns null for any shape it
 * does not handle. CmykToSrgb runs each channel through its input curve, interpolates the grid,
 * and passes the three results through the output curves. It then converts the PCS values, Lab or
 * XYZ, through D50 XYZ and linear sRGB to encoded sRGB. The rented arrays are returned on
 * disposal.
 */
using System;
using System.Buffers.Binary;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a CMYK color output involving an ICC LUT16 type profile, to
/// srgb.
/// </summary>
internal sealed class IccLut16CmykToRgbConverter
    : Disposable
{
    private readonly int inputChannels;
    private readonly int outputChannels;
    private readonly int gridPoints;
    private readonly int inputTableEntries;
    private readonly int outputTableEntries;

    /// <summary>
    /// Curves are stored one channel after another: channel n's curve starts at n times the entry
    /// count.
    /// </summary>
    private RentedArray<ushort> inputTables;
    /// <summary>
    /// Grid entries are laid out with the first input channel varying slowest and the output
    /// channels innermost, matching how Interp4D indexes them.
    /// </summary>
    private RentedArray<ushort> clut;
    private RentedArray<ushort> outputTables;

    private readonly bool pcsIsLab;

    public static IccLut16CmykToRgbConverter? TryCreate(ReadOnlySpan<byte> profile)
    {
        // Profiles shorter than 132 bytes are rejected before any fixed offsets are read.
        if (profile.Length < 132)
        {
            return null;
        }

        // Only a Lab or XYZ PCS is handled; the choice decides how output values are scaled in
        // CmykToSrgb.
        bool pcsIsLab = IccPrimitives.FourCcEquals(profile, 20, "Lab ");
        bool pcsIsXyz = IccPrimitives.FourCcEquals(profile, 20, "XYZ ");
        if (!pcsIsLab && !pcsIsXyz)
        {
            return null;
        }

        if (!IccTagTable.TryFindTag(profile, IccPrimitives.Sig("A2B0"), out int tagOffset, out int tagSize))
        {
            return null;
        }

        ReadOnlySpan<byte> tag = profile.Slice(tagOffset, tagSize);
        // At least 52 bytes are needed because the entry counts sit at 48 and 50 and the curves
        // start at 52.
        if (tag.Length < 52 || !IccPrimitives.FourCcEquals(tag, 0, "mft2"))
        {
            return null;
        }

        int inputChannels = tag[8];
        int outputChannels = tag[9];
        int gridPoints = tag[10];
        // Only four inputs to three outputs fit the fixed 4D interpolation, and fewer than two
        // grid points leaves no cell to interpolate.
        if (inputChannels != 4 || outputChannels != 3 || gridPoints < 2)
        {
            return null;
        }

        int inputTableEntries = BinaryPrimitives.ReadUInt16BigEndian(tag.Slice(48));
        int outputTableEntries = BinaryPrimitives.ReadUInt16BigEndian(tag.Slice(50));
        if (inputTableEntries < 2 || outputTableEntries < 2)
        {
            return null;
        }

        int offset = 52;
        // Example: 17 grid points give 3 * 17^4 = 250,563 grid values. A long holds the size
        // because 255 points would give about 12.7 billion, beyond int.
        long clutSize = outputChannels;

        for (int i = 0; i < inputChannels; i++)
        {
            clutSize *= gridPoints;
        }

        // Each value takes 2 bytes. The total is checked against the tag length before any reads,
        // so every Slice below stays in range and the int cast of clutSize fits.
        if (offset
            + ((long)inputChannels * inputTableEntries * 2)
            + (clutSize * 2)
            + ((long)outputChannels * outputTableEntries * 2)
            > tag.Length)
        {
            return null;
        }

        var inputTablesCount = inputChannels * inputTableEntries;
        var inputTables = new RentedArray<ushort>(inputTablesCount, zeroFill: true);

        for (int i = 0; i < inputTablesCount; i++)
        {
            inputTables[i] = BinaryPrimitives.ReadUInt16BigEndian(tag.Slice(offset));
            offset += 2;
        }

        var clut = new RentedArray<ushort>((int)clutSize, zeroFill: true);

        for (int i = 0; i < clutSize; i++)
        {
            clut[i] = BinaryPrimitives.ReadUInt16BigEndian(tag.Slice(offset));
            offset += 2;
        }

        var outputTablesCount = outputChannels * outputTableEntries;
        var outputTables = new RentedArray<ushort>(outputTablesCount, zeroFill: true);

        for (int i = 0; i < outputTablesCount; i++)
        {
            outputTables[i] = BinaryPrimitives.ReadUInt16BigEndian(tag.Slice(offset));
            offset += 2;
        }

        var converter = new IccLut16CmykToRgbConverter(
            inputChannels,
            outputChannels,
            gridPoints,
            inputTableEntries,
            outputTableEntries,
            inputTables,
            clut,
            outputTables,
            pcsIsLab);

        return converter;
    }

    private IccLut16CmykToRgbConverter(
        int inputChannels,
        int outputChannels,
        int gridPoints,
        int inputTableEntries,
        int outputTableEntries,
        RentedArray<ushort> inputTables,
        RentedArray<ushort> clut,
        RentedArray<ushort> outputTables,
        bool pcsIsLab)
    {
        this.inputChannels = inputChannels;
        this.outputChannels = outputChannels;
        this.gridPoints = gridPoints;
        this.inputTableEntries = inputTableEntries;
        this.outputTableEntries = outputTableEntries;
        this.inputTables = inputTables;
        this.clut = clut;
        this.outputTables = outputTables;
        this.pcsIsLab = pcsIsLab;
    }

    protected override void Dispose(bool disposing)
    {
        this.inputTables.Dispose();
        this.clut.Dispose();
        this.outputTables.Dispose();

        base.Dispose(disposing);
    }

    public int InputChannels => this.inputChannels;

    public int OutputChannels => this.outputChannels;

    public int GridPoints => this.gridPoints;

    public int InputTableEntries => this.inputTableEntries;

    public int OutputTableEntries => this.outputTableEntries;

    public ReadOnlySpan<ushort> InputTables => this.inputTables.Span;

    public ReadOnlySpan<ushort> Clut => this.clut.Span;

    public ReadOnlySpan<ushort> OutputTables => this.outputTables.Span;

    public bool PcsIsLab => this.pcsIsLab;

    public (double r, double g, double b) CmykToSrgb(double c, double m, double y, double k)
    {
        // Stage A2B0 input tables.
        int ie = this.inputTableEntries;
        ReadOnlySpan<ushort> inTables = this.inputTables.Span;
        // Example with ie = 256 and c = 0.5: position 127.5 blends entries 127 and 128 equally.
        double iC = InterpTable(inTables, 0 * ie, ie, c);
        double iM = InterpTable(inTables, 1 * ie, ie, m);
        double iY = InterpTable(inTables, 2 * ie, ie, y);
        double iK = InterpTable(inTables, 3 * ie, ie, k);

        // CLUT: 4D grid-point interpolation. result[] holds pcs-values in
        // [0,1]. The grid itself is uint16: clutFraction = clutValue/65535.
        Span<double> pcs = stackalloc double[3];
        this.Interp4D(iC, iM, iY, iK, pcs);

        // Stage A2B0 output tables (PCS values in [0,1]).
        int oe = this.outputTableEntries;
        ReadOnlySpan<ushort> outTables = this.outputTables.Span;

        double ox = InterpTable(outTables, 0 * oe, oe, pcs[0]);
        double oy = InterpTable(outTables, 1 * oe, oe, pcs[1]);
        double oz = InterpTable(outTables, 2 * oe, oe, pcs[2]);

        // ox, oy, oz are in [0,1] directly which maps to:
        // - for Lab: L in [0,100], a/b in [-128,127]
        // - for XYZ: X/Y/Z in [0,1+]
        //
        // Convert to XYZ D50.
        double xD50, yD50, zD50;
        if (this.pcsIsLab)
        {
            // Example: ox = 1.0 gives L = 100.390625, and oy = 0.5 gives a = 0.501953125 * 255 -
            // 128, about -0.002.
            double Ld = ox * 1.00390625 * 100.0;
            double ad = oy * 1.00390625 * 255.0 - 128.0;
            double bd = oz * 1.00390625 * 255.0 - 128.0;
            (xD50, yD50, zD50) = IccPcsConversions.LabToXyzD50(Ld, ad, bd);
        }
        else
        {
            // XYZ
            xD50 = ox * 65535.0 / 32768.0;
            // Example: oy = 0.5 gives about 0.99998, so a full-scale 1.0 lands just under 2; X
            // above uses the same scale.
            yD50 = oy * 65535.0 / 32768.0;
            zD50 = oz * 65535.0 / 32768.0;
        }

        (double lr, double lg, double lb) = IccPcsConversions.XyzD50ToLinearSrgb(xD50, yD50, zD50);

        return (IccPcsConversions.SrgbEncode(lr),
                IccPcsConversions.SrgbEncode(lg),
                IccPcsConversions.SrgbEncode(lb));
    }

    private void Interp4D(double c0, double c1, double c2, double c3, Span<double> result)
    {
        int gp = this.gridPoints;
        int oc = this.outputChannels;

        Span<double> coord = stackalloc[] { c0, c1, c2, c3 };
        Span<int> lower = stackalloc int[4];
        Span<double> frac = stackalloc double[4];

        for (int d = 0; d < 4; d++)
        {
            // Each coordinate is clamped and scaled to grid units. The lower index is capped at gp
            // - 2 so an upper neighbour always exists, which makes frac reach exactly 1 at the top
            // edge. Example with gp = 17 and 0.5: pos 8, lower 8, frac 0.
            double pos = Math.Clamp(coord[d], 0.0, 1.0) * (gp - 1);
            int idx = (int)Math.Floor(pos);
            idx = Math.Clamp(idx, 0, gp - 2);
            lower[d] = idx;
            frac[d] = pos - idx;
        }

        // Zero result and accumulate weighted corners.
        result.Slice(0, oc).Clear();

        // Bit n of corner picks the lower or upper index in dimension n. The weight is the product
        // of the matching frac or 1 - frac values, so the 16 weights sum to 1.
        for (int corner = 0; corner < 16; corner++)
        {
            double weight = 1.0;
            int ci = lower[0] + (corner & 1);
            int cj = lower[1] + ((corner >> 1) & 1);
            int ck = lower[2] + ((corner >> 2) & 1);
            int cl = lower[3] + ((corner >> 3) & 1);

            weight *= ((corner & 1) == 1 ? frac[0] : 1.0 - frac[0]);
            weight *= (((corner >> 1) & 1) == 1 ? frac[1] : 1.0 - frac[1]);
            weight *= (((corner >> 2) & 1) == 1 ? frac[2] : 1.0 - frac[2]);
            weight *= (((corner >> 3) & 1) == 1 ? frac[3] : 1.0 - frac[3]);

            // With frac 0 in every dimension, only the lower corner has a nonzero weight.
            if (weight == 0.0)
            {
                continue;
            }

            int baseIdx = (((ci * gp + cj) * gp + ck) * gp + cl) * oc;

            for (int ch = 0; ch < oc; ch++)
            {
                result[ch] += weight * (this.clut[baseIdx + ch] / 65535.0);
            }
        }
    }

    private static double InterpTable(ReadOnlySpan<ushort> table, int offset, int count, double x)
    {
        // hi is capped at the last entry, so x = 1 lands exactly on it with frac 0; the blended
        // value is scaled from 0..65535 to [0,1].
        double pos = Math.Clamp(x, 0.0, 1.0) * (count - 1);
        int lo = (int)Math.Floor(pos);
        int hi = Math.Min(lo + 1, count - 1);
        double frac = pos - lo;
        
        return (table[offset + lo] * (1.0 - frac) + table[offset + hi] * frac) / 65535.0;
    }
}
