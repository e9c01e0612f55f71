/*
 * Declares plain option sets: contour shapes, object measurement parameters, view counts, filters,
 * add or delete actions, marker styles, contour-point search patterns, label corners and thumbnail
 * sizing modes. These enums hold no logic; each member is a named integer.
 */
using System;

namespace PaintDotNet.Base.Enum
{
    public enum ContourParameters
    {
        Polygon = 0,
        Rectangle = 1,
        Oval = 2
    }

    /// <summary>
    /// Members have no explicit values, so area is 0 and each later member is one more, in
    /// declaration order. Inserting or reordering members changes the integer of every member after
    /// it, including any value that was stored or cast.
    /// </summary>
    public enum DebrisSelectionParameters
    {
        area,
        areaRatio,
        perimeter,
        longAxis,
        shortAxis,
        centerX,
        centerY,
        inclinationAngle,
        objectAppearance,
        height,
        width,
        aspectRatio,
        redDensity,
        greenDensity,
        blueDensity,
        majorAxis,
        minorAxis,
        circumcircleDiameter,
        nodularity,
        equalCircleDiameter,
        maxCaliperDiameter,
        minCaliperDiameter,
        avgCaliperDiameter,
        maxGray,
        minGray,
        avgGray,
        fiberLength,
        fillArea,
        waistDepth,
        waistDepthShort
    }

    public enum DefineObjectsParameters
    {
        Click = 0,
        Profile = 1
    }

    /// <summary>
    /// Each value is one less than its name, so One is 0 and Three is 2; code that casts to int
    /// gets a zero-based index.
    /// </summary>
    public enum FieldOfViewParameters
    {
        One = 0,
        Two = 1,
        Three = 2
    }

    public enum FilterParameters
    {
        Area = 0,
        AreaRatio = 1,
        LongTrail = 2,
        AspectRatio = 3
    }

    public enum FunctionParameters
    {
        Remove = 0,
        Choise = 1
    }

    public enum ProcessingParameters
    {
        Add = 0,
        Delete = 1
    }

    public enum SomeStyle
    {
        Arrow = 0,
        Dot = 1,
        Triangle = 2
    }

    /// <summary>
    /// Implicit numbering makes conventional 0, so it is also default(Structure); octagon is 7.
    /// </summary>
    public enum Structure
    {
        //轮廓点查找
        conventional,//默认
        horizon,//水平
        angle45,//45度
        vertical,//垂直
        angle135,//135度
        cross,//十字
        square, //正方形
        octagon//正八边形
    }

    public enum StyleParameters
    {
        Solid = 0,
        Sideline = 1
    }

    /// <summary>
    /// 序列号打印位置
    /// </summary>
    public enum TagLocation
    {
        /// <summary>
        /// 左上
        /// </summary>
        UpLeft = 0,
        /// <summary>
        /// 右上
        /// </summary>
        UpRight = 1,
        /// <summary>
        /// 左下
        /// </summary>
        DownLeft = 2,
        /// <summary>
        /// 右下
        /// </summary>
        DownRight = 3
    }

    /// <summary>
    /// NONE is declared last with implicit value 7, so default(ThumbnailMode) and an unset field
    /// are UsrHeightWidth, not NONE.
    /// </summary>
    public enum ThumbnailMode
    {
        /// <summary>
        /// 自定义高度和宽度
        /// </summary>
        UsrHeightWidth,
        /// <summary>
        ///指定高度（宽度自适应）和宽度（高度自适应）中的较大者
        /// </summary>
        UsrHeightWidthBound,
        /// <summary>
        /// 自定义宽度
        /// </summary>
        UsrWidth,
        /// <summary>
        ///指定宽度（高度自适应）
        /// </summary>
        UsrWidthBound,
        /// <summary>
        /// 自定义高度
        /// </summary>
        UsrHeight,
        /// <summary>
        /// 指定高度（宽度自适应）
        /// </summary>
        UsrHeightBound,
        /// <summary>
        /// 指定范围裁剪图像
        /// </summary>
        Cut,
        /// <summary>
        /// 默认为自动
        /// </summary>
        NONE
    }
}
