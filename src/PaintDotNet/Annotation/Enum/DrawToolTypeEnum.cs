/*
 * Declares two integer enums with explicit values. DrawClass groups drawing work into seven
 * categories numbered 0 to 6. DrawToolType numbers every tool from Pointer at 0 to
 * NumberOfDrawTools at 119 with no gaps, grouped by comments and regions into drawing, measuring,
 * view, binary, inclusion, porosity and later tools. Most DrawToolType members carry a
 * System.ComponentModel Description attribute whose text can be read back by reflection; Pointer,
 * the three PPhase members and every member from MoveMode onward have none. NumberOfDrawTools
 * equals the count of members before it, so an array of that length has one slot per tool value
 * from Pointer to NullTool.
 */
using System.ComponentModel;

namespace PaintDotNet.Annotation.Enum
{
    /// <summary>
    /// 绘图类型的枚举
    /// </summary>
    public enum DrawClass
    {
        /// <summary>
        /// Label is 0, the value that an unassigned DrawClass field or default(DrawClass) takes, so
        /// an object whose class was never set reads as Label.
        /// </summary>
        Label = 0,
        /// <summary>
        /// Values are fixed explicitly, so moving a declaration does not change which member a cast
        /// from an integer yields; Measure stays 1 wherever it sits in the list.
        /// </summary>
        Measure = 1,
        /// <summary>
        /// View is 2; DrawToolType keeps its view tools in the contiguous block from ViewOval at 65
        /// to ViewPolygon at 72, though the two enums declare no link between them.
        /// </summary>
        View = 2,
        Interaction = 3,
        PhaseExtraction = 4,
        /// <summary>
        /// Stitch is 5; in DrawToolType, DrawStitchingRectangle at 113 through DrawArtworkRectangle
        /// at 116 are described in their comments as stitching tools, but nothing in these enums
        /// maps them to this value.
        /// </summary>
        Stitch = 5,
        /// <summary>
        /// Other is 6, the highest value, so valid DrawClass integers run from 0 to 6 and a range
        /// check against Other covers all seven members.
        /// </summary>
        Other = 6
    }



    /// <summary>
    /// 绘图工具类型的枚举
    /// </summary>
    public enum DrawToolType
    {
        /// <summary>指针工具</summary>
        Pointer = 0,

        /// <summary>矩形绘制工具</summary>
        [Description("DrawRectangle")]
        DrawRectangle = 1,

        /// <summary>椭圆绘制工具</summary>
        [Description("DrawEllipse")]
        DrawEllipse = 2,

        /// <summary>直线绘制工具</summary>
        [Description("DrawLine")]
        DrawLine = 3,

        /// <summary>多边形绘制工具</summary>
        [Description("DrawPolygon")]
        DrawPolygon = 4,

        /// <summary>多段线绘制工具</summary>
        [Description("DrawPolygonLine")]
        DrawPolygonLine = 5,

        /// <summary>笔工具</summary>
        [Description("DrawPencil")]
        DrawPencil = 6,

        /// <summary>封闭曲线绘制工具</summary>
        [Description("DrawClosedCurve")]
        DrawClosedCurve = 7,

        /// <summary>曲线绘制工具</summary>
        [Description("DrawCurve")]
        DrawCurve = 8,

        /// <summary>圆绘制工具</summary>
        [Description("DrawCircle")]
        DrawCircle = 9,

        /// <summary>箭头1绘制工具</summary>
        [Description("DrawOneArrowLine")]
        DrawOneArrowLine = 10,

        /// <summary>箭头2绘制工具</summary>
        [Description("DrawTwoArrowLine")]
        DrawTwoArrowLine = 11,

        /// <summary>带箭头的多段线绘制工具</summary>
        [Description("DrawLineSegment")]
        DrawLineSegment = 12,

        /// <summary>圆角矩形绘制工具</summary>
        [Description("DrawRoundRectangle")]
        DrawRoundRectangle = 13,

        /// <summary>文字绘制工具</summary>
        [Description("DrawTextString")]
        DrawTextString = 14,

        /// <summary>日期绘制工具</summary>
        [Description("DrawDateMark")]
        DrawDateMark = 15,

        /// <summary>时间绘制工具</summary>
        [Description("DrawTimeMark")]
        DrawTimeMark = 16,

        /// <summary>定位点绘制工具</summary>
        [Description("DrawPointMark")]
        DrawPointMark = 17,

        /// <summary>号码绘制工具</summary>
        [Description("DrawNumberMark")]
        DrawNumberMark = 18,

        /// <summary>放大倍数绘制工具</summary>
        [Description("DrawGainNumber")]
        DrawGainNumber = 19,


        /// <summary>作业类型绘制工具</summary>
        [Description("DrawWorkType")]
        DrawWorkType = 20,

        /// <summary>水印绘制类型</summary>
        [Description("DrawWaterMark")]
        DrawWaterMark = 21,

        /// <summary>镜头自动校正刻度尺</summary>
        [Description("DrawAutoRuler")]
        DrawAutoRuler = 22,

        /// <summary>镜头手动校正刻度尺</summary>
        [Description("DrawHandModeRuler")]
        DrawHandModeRuler = 23,

        /// <summary>镜头预存放刻度尺</summary>
        [Description("DrawPrestoredRuler")]
        DrawPrestoredRuler = 24,

        //测量工具
        /// <summary>测量线段</summary>
        [Description("MeasureLine")]
        MeasureLine = 25,

        /// <summary>测量距离</summary>
        [Description("MeasureDistanceLine")]
        MeasureDistanceLine = 26,
        
        /// <summary>测量长度</summary>
        [Description("MeasureLength")]
        MeasureLength = 27,

        /// <summary>测量水平线段</summary>
        [Description("MeasureHLine")]
        MeasureHLine = 28,

        /// <summary>测量垂直线段</summary>
        [Description("MeasureVLine")]
        MeasureVLine = 29,

        /// <summary>测量多线段</summary>
        [Description("MeasureMulLine")]
        MeasureMulLine = 30,

        /// <summary>测量多水平垂直线段</summary>
        [Description("MeasureMulHVLine")]
        MeasureMulHVLine = 31,

        /// <summary>测量多线段几段</summary>
        [Description("MeasureMulSegment")]
        MeasureMulSegment = 32,

        /// <summary>测量多垂直线段</summary>
        [Description("MeasureMulVLine")]
        MeasureMulVLine = 33,

        /// <summary>测量折线</summary>
        [Description("MeasureBrokenLine")]
        MeasureBrokenLine = 34,

        /// <summary>测量跟踪曲线</summary>
        [Description("MeasureTraceCurve")]
        MeasureTraceCurve = 35,

        /// <summary>测量曲线长度</summary>
        [Description("MeasureCurveLine")]
        MeasureCurveLine = 36,

        /// <summary>测量P点线段</summary>
        [Description("MeasurePLine")]
        MeasurePLine = 37,

        /// <summary>测量多P点线段</summary>
        [Description("MeasureMulPLine")]
        MeasureMulPLine = 38,

        /// <summary>测量多水平线段P点线段</summary>
        [Description("MeasureHMulPLine")]
        MeasureHMulPLine = 39,

        /// <summary>测量多垂直线段P点线段</summary>
        [Description("MeasureVMulPLine")]
        MeasureVMulPLine = 40,

        /// <summary>测量点到水平线段距离</summary>
        [Description("MeasurePointHLine")]
        MeasurePointHLine = 41,

        /// <summary>测量平行线段</summary>
        [Description("MeasureParallelLine")]
        MeasureParallelLine = 42,

        /// <summary>测量多平行线段宽度</summary>
        [Description("MeasureMulParallelLine")]
        MeasureMulParallelLine = 43,

        /// <summary>测量多垂直平行线段</summary>
        [Description("MeasureVMulParallelLine")]
        MeasureVMulParallelLine = 44,

        /// <summary>测量多水平平行线段</summary>
        [Description("MeasureHMulParallelLine")]
        MeasureHMulParallelLine = 45,

        /// <summary>测量闭合曲线面积/周长</summary>
        [Description("MeasureClosedCurve")]
        MeasureClosedCurve = 46,

        /// <summary>测量多边形面积/周长</summary>
        [Description("MeasurePolygon")]
        MeasurePolygon = 47,

        /// <summary>测量矩形面积/周长</summary>
        [Description("MeasureRectangle")]
        MeasureRectangle = 48,

        /// <summary>测量随意矩形面积/周长</summary>
        [Description("MeasureRandRectangle")]
        MeasureRandRectangle = 49,

        /// <summary>测量正方形面积/周长</summary>
        [Description("MeasureSquare")]
        MeasureSquare = 50,

        /// <summary>测量随意正方形面积/周长</summary>
        [Description("MeasureRandSquare")]
        MeasureRandSquare = 51,

        /// <summary>测量跟踪多边形面积/周长</summary>
        [Description("MeasureTracePolygon")]
        MeasureTracePolygon = 52,

        /// <summary>测量圆半径直径周长面积</summary>
        [Description("MeasureCircle")]
        MeasureCircle = 53,

        /// <summary>测量内环大小</summary>
        [Description("MeasureInnerCircle")]
        MeasureInnerCircle = 54,

        /// <summary>测量外环大小</summary>
        [Description("MeasureOuterCircle")]
        MeasureOuterCircle = 55,

        /// <summary>测量圆直径</summary>
        [Description("MeasureDiameterCircle")]
        MeasureDiameterCircle = 56,

        /// <summary>测量点到点的距离(P点到P点的距离)</summary>
        [Description("MeasurePointEdgeSize")]
        MeasurePointEdgeSize = 57,

        /// <summary>测量点到圆心的距离</summary>
        [Description("MeasurePointCenterSize")]
        MeasurePointCenterSize = 58,

        /// <summary>测量圆心到圆心的距离</summary>
        [Description("MeasureCenterCenterSize")]
        MeasureCenterCenterSize = 59,

        /// <summary>测量点到弧的距离</summary>
        [Description("MeasurePointArcSize")]
        MeasurePointArcSize = 60,

        /// <summary>测量连线交点之间的距离</summary>
        [Description("MeasureTwoLineVLDistance")]
        MeasureTwoLineVLDistance = 61,
        
        /// <summary>测量三点角度</summary>
        [Description("MeasureThreePointAngle")]
        MeasureThreePointAngle = 62,
        
        /// <summary>测量四点角度</summary>
        [Description("MeasureFourPointAngle")]
        MeasureFourPointAngle = 63,

        /// <summary>测量三点弧长</summary>
        [Description("MeasureThreePointArc")]
        MeasureThreePointArc = 64,

        //视野工具
        /// <summary>椭圆视野</summary>
        [Description("ViewOval")]
        ViewOval = 65,

        /// <summary>圆形视野</summary>
        [Description("ViewCircle")]
        ViewCircle = 66,

        /// <summary>矩形视野</summary>
        [Description("ViewRectangle")]
        ViewRectangle = 67,

        /// <summary>任意矩形视野</summary>
        [Description("ViewRectangleEx")]
        ViewRectangleEx = 68,

        /// <summary>上三角形视野</summary>
        [Description("ViewTriangle")]
        ViewTriangle = 69,

        /// <summary>下三角形视野</summary>
        [Description("ViewTriangleEx")]
        ViewTriangleEx = 70,

        /// <summary>正方形视野</summary>
        [Description("ViewSquare")]
        ViewSquare = 71,

        /// <summary>任意多边形视野</summary>
        [Description("ViewPolygon")]
        ViewPolygon = 72,

        #region 二值化
        //二值化
        /// <summary>二值化提取</summary>
        [Description("BinaryExtract")]
        BinaryExtract = 73,

        /// <summary>二值化选择</summary>
        [Description("BinaryChoise")]
        BinaryChoise = 74,

        /// <summary>二值化选择</summary>
        [Description("BinaryChoiseRectangle")]
        BinaryChoiseRectangle = 75,

        /// <summary>二值化选择</summary>
        [Description("BinaryChoiseOval")]
        BinaryChoiseOval = 76,

        /// <summary>二值化选择</summary>
        [Description("BinaryChoisePolygon")]
        BinaryChoisePolygon = 77,

        /// <summary>二值化线分割</summary>
        [Description("BinarySplitPolyline")]
        BinarySplitPolyline = 78,

        /// <summary>二值化线分割</summary>
        [Description("BinarySplitLine")]
        BinarySplitLine = 79,

        /// <summary>二值化线分割</summary>
        [Description("BinarySplitOval")]
        BinarySplitOval = 80,

        /// <summary>二值化线连接</summary>
        [Description("BinaryConnectionLine")]
        BinaryConnectionLine = 81,

        /// <summary>二值化线连接</summary>
        [Description("BinaryConnectionPolygonLine")]
        BinaryConnectionPolygonLine = 82,

        /// <summary>二值化线连接</summary>
        [Description("BinaryConnectionOval")]
        BinaryConnectionOval = 83,

        /// <summary>二值化矩形添加</summary>
        [Description("BinaryAddRectangle")]
        BinaryAddRectangle = 84,

        /// <summary>二值化椭圆添加</summary>
        [Description("BinaryAddOval")]
        BinaryAddOval = 85,

        /// <summary>二值化任意多边形添加</summary>
        [Description("BinaryAddPolygon")]
        BinaryAddPolygon = 86,

        /// <summary>二值化轨迹添加</summary>
        [Description("BinaryAddTrack")]
        BinaryAddTrack = 87,

        /// <summary>二值化删除</summary>
        [Description("BinaryDelete")]
        BinaryDelete = 88,

        /// <summary>二值化矩形删除</summary>
        [Description("BinaryDeleteRectangle")]
        BinaryDeleteRectangle = 89,

        /// <summary>二值化椭圆删除</summary>
        [Description("BinaryDeleteOval")]
        BinaryDeleteOval = 90,
        
        /// <summary>二值化任意多边形删除</summary>
        [Description("BinaryDeletePolygon")]
        BinaryDeletePolygon = 91,
        #endregion

        #region 夹杂物
        /// <summary>夹杂物</summary>
        [Description("InclusionNoEffect")]
        InclusionNoEffect = 92,

        /// <summary>夹杂物选择过滤区域</summary>
        [Description("InclusionSelect")]
        InclusionSelect = 93,

        /// <summary>夹杂物选择识别区域</summary>
        [Description("InclusionPolygon")]
        InclusionPolygon = 94,

        /// <summary>夹杂物绘制自定义识别区域</summary>
        [Description("InclusionDrawRecognitionArea")]
        InclusionDrawRecognitionArea = 95,

        /// <summary>夹杂物选择自定义识别区域</summary>
        [Description("InclusionSelectRecognitionArea")]
        InclusionSelectRecognitionArea = 96,
        #endregion

        #region 缩孔
        /// <summary>缩孔</summary>
        [Description("PorositySelect")]
        PorositySelect = 97,
        #endregion

        #region 白斑提取
        /// <summary>
        /// PPhasePolygon follows straight on from PorositySelect at 97; it and the next two members
        /// have no Description attribute, so a DescriptionAttribute lookup on them finds none,
        /// unlike DrawCircleA and the rest of this region.
        /// </summary>
        PPhasePolygon = 98,
        /// <summary>
        /// PPhaseRectangle is 99; the surface interface in this document declares
        /// PPhaseActionRectangle taking a RectangleF, with matching names for the polygon shape,
        /// which takes a point list, and the oval shape.
        /// </summary>
        PPhaseRectangle = 99,
        /// <summary>
        /// PPhaseOval is 100 and DrawCircleA is 101, so a new member inserted here without an
        /// explicit value would take 101, the same value as DrawCircleA.
        /// </summary>
        PPhaseOval = 100,
        /// <summary>圆A</summary>
        [Description("DrawCircleA")]
        DrawCircleA = 101,

        /// <summary>正方形A</summary>
        [Description("DrawSquareA")]
        DrawSquareA = 102,
        /// <summary>测量多线段</summary>
        [Description("MeasurePMulLine")]
        DrawMulLineA = 103,
        #endregion
        /// <summary>
        /// 指标平移工具
        /// </summary>
        MoveMode = 104,
        /// <summary>
        /// 图像截取
        /// </summary>
        ImageCut = 105,
        /// <summary>
        /// 光密度（OD）
        /// </summary>
        OpticalDensityLine = 106,
        /// <summary>
        /// 抛光划痕处理
        /// </summary>
        DrawScratchTreatmentLine = 107,
        /// <summary>
        /// 模糊涂抹
        /// </summary>
        DrawSmudgeRectangle = 108,
        /// <summary>
        /// 模糊涂抹   任意多边形
        /// </summary>
        DrawSmudgePolygon = 109,
        /// <summary>
        /// 模糊涂抹   圆形
        /// </summary>
        DrawSmudgeCircle = 110,
        /// <summary>
        /// 模糊涂抹   椭圆
        /// </summary>
        DrawSmudgeEllipse = 111,
        /// <summary>
        /// 颜色取样工具
        /// </summary>
        ColorPicker = 112,
        /// <summary>
        /// 拼接  镜头标定
        /// </summary>
        DrawStitchingRectangle = 113,
        /// <summary>
        /// 拼接  色标测量 圆形
        /// </summary>
        DrawStitchingCircle = 114,
        /// <summary>
        /// 拼接  色标测量 任意多边形
        /// </summary>
        DrawStitchingPolygon = 115,
        /// <summary>
        /// 拼接  工件定位 矩形工具
        /// </summary>
        DrawArtworkRectangle = 116,
        /// <summary>
        /// 其他  校正标尺  照片调太大后显示的位置
        /// </summary>
        DrawLocationCross = 117,
        /// <summary>
        /// 无效工具
        /// </summary>
        NullTool = 118,
        /// <summary>
        /// 数量
        /// </summary>
        NumberOfDrawTools = 119,
    }
}
