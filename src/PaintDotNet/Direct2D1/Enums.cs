/*
 * Enumerations for the Direct2D wrapper: brush and border extend modes, factory threading, feature
 * levels, figure and fill settings, sampling filters, gamma, blur tuning, geometry relations and
 * simplification, plus an internal set of geometry sink commands. Several enums hold alias members
 * that share a value with another member, so both names compare equal.
 */
#nullable enable


namespace PaintDotNet.Direct2D1
{
    public enum ExtendMode
    {
        Clamp = 0,
        Wrap = 1,
        Mirror = 2,
    }

    /// <summary>
    /// MultiThreaded and Multithreaded are both 1; when a value has two names, .NET does not define
    /// which one Enum.ToString returns.
    /// </summary>
    public enum FactoryType
    {
        SingleThreaded = 0,
        MultiThreaded = 1,
        Multithreaded = MultiThreaded,
    }

    /// <summary>
    /// Default is 0; the other values are passed through as written.
    /// </summary>
    public enum FeatureLevel
    {
        Default = 0,
        DirectX9 = 0x9100,
        DirectX10 = 0xA000,
    }

    public enum FigureBegin
    {
        Filled = 0,
        Hollow = 1,
        // The older names, with the enum's name as prefix.
        FigureBeginFilled = Filled,
        FigureBeginHollow = Hollow,
    }
    
    public enum FigureEnd
    {
        Open = 0,
        Closed = 1,
        // The older names, with the enum's name as prefix.
        FigureEndOpen = Open,
        FigureEndClosed = Closed,
    }

    public enum FillMode
    {
        Alternate = 0,
        Winding = 1,
    }

    /// <summary>
    /// Each bit pair marks linear sampling for one stage: 0x01 mip, 0x04 mag, 0x10 min, so
    /// MinMagMipLinear is 0x01 + 0x04 + 0x10 = 0x15.
    /// </summary>
    public enum Filter
    {
        MinMagMipPoint = 0x00,
        MinMagPointMipLinear = 0x01,
        MinPointMagLinearMipPoint = 0x04,
        MinPointMagMipLinear = 0x05,
        MinLinearMagMipPoint = 0x10,
        MinLinearMagPointMipLinear = 0x11,
        MinMagLinearMipPoint = 0x14,
        MinMagMipLinear = 0x15,
        Anisotropic = 0x55,
    }

    public enum Gamma
    {
        StandardRgb = 0,
        Linear = 1,
    }

    public enum GaussianBlurOptimization
    {
        Speed = 0,
        Balanced = 1,
        Quality = 2,
    }

    public enum GeometryRelation
    {
        Unknown = 0,
        Disjoint = 1,
        IsContained = 2,
        Contains = 3,
        Overlap = 4,
    }

    public enum GeometrySimplificationOption
    {
        CubicsAndLines = 0,
        Lines = 1,
    }

    /// <summary>
    /// One member per sink operation, numbered 0 to 10 with no gaps, matching method names such as
    /// AddArc and BeginFigure.
    /// </summary>
    internal enum GeometrySinkCommand
    {
        AddArc = 0,
        AddBezier = 1,
        AddBeziers = 2,
        AddLine = 3,
        AddLines = 4,
        AddQuadraticBezier = 5,
        AddQuadraticBeziers = 6,
        BeginFigure = 7,
        EndFigure = 8,
        SetFillMode = 9,
        SetSegmentOptions = 10,
    }
}
