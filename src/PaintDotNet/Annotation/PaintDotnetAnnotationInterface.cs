using PaintDotNet.Annotation.Command;
using PaintDotNet.Annotation.Util;
using PaintDotNet.Annotation.View.Document;
using PaintDotNet.Base.SettingModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation
{
    /// <summary>
    /// Observers are told which graphics list became dirty.
    /// </summary>
    public interface DocumentDirtyObserver
    {
        void IsDirty(GraphicsList gList);
    }

    /// <summary>
    /// Contract between the drawing tools and the view that shows the image; tools reach the
    /// annotation list, coordinate conversions, style models and binary operations only through it.
    /// </summary>
    public interface ISurfaceBox
    {
        /// <summary>
        /// 缩放比
        /// </summary>
        double ScaleRatio { get; }

        /// <summary>
        /// 是否是捕获状态
        /// </summary>
        Boolean Capture { get; set; }

        /// <summary>
        /// 截取比例尺框选区域
        /// </summary>
        Boolean DrawRectangleFlag { get; set; }

        /// <summary>
        /// 截取比例尺 截取矩形区域
        /// </summary>
        Rectangle DrawRectangle { get; set; }

        /// <summary>
        /// 当前操作的工具
        /// </summary>
        DrawToolType ActiveTool { get; set; }

        /// <summary>
        /// 当前操作的工具 权限操作为画画时 得到画画风格信息
        /// </summary>
        LabelStyleModel.DrawAnalysisModel AnalysisStyleModel { get; set; }

        /// <summary>
        /// 当前文档的鼠标状态
        /// </summary>
        Cursor Cursor { get; set; }

        /// <summary>
        /// 被重写后返回可见的硬文档矩形区域
        /// </summary>
        /// <returns></returns>
        RectangleF GetVisibleDocumentRectangleF();

        /// <summary>
        /// 得到当前所操作文档的尺寸
        /// </summary>
        /// <returns></returns>
        SizeF GetDocumentSize();

        /// <summary>
        /// 得到控件集合
        /// </summary>
        System.Windows.Forms.Control.ControlCollection Controls { get; }

        /// <summary>
        /// 添加历史命令
        /// </summary>
        /// <param name="c"></param>
        void AddCommandToHistory(Command.Command c);

        /// <summary>
        /// 刷新
        /// </summary>
        void Refresh();

        /// <summary>
        /// 是否脏数据 与临时和原始图层合成时 涉及 
        /// </summary>
        void SetDirty();

        /// <summary>
        /// 得到文档缩放点
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        Point GetScalePoint(System.Drawing.PointF location);

        /// <summary>
        /// 得到文档原点
        /// </summary>
        /// <returns></returns>
        Point GetCalcOriginPoint();

        /// <summary>
        /// 将指定的文档坐标矩形转换为屏幕坐标矩形。
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        Rectangle RectangleToScreen(Rectangle rectangle);

        /// <summary>
        /// X.Y的差值 
        /// </summary>
        /// <param name="deltaX"></param>
        /// <returns></returns>
        int UnscaleScalar(int deltaX);

        /// <summary>
        /// 得到文档滚动位置
        /// </summary>
        /// <returns></returns>
        PointF GetDocumentScrollPositionF();

        /// <summary>
        /// 设置文档滚动视图
        /// </summary>
        /// <param name="newScrollPos"></param>
        void SetDocumentScrollPositionF(PointF newScrollPos);


        /// <summary>
        /// 重绘
        /// </summary>
        void Update();

        /// <summary>
        /// 文档坐标到屏幕坐标的转换
        /// </summary>
        /// <param name="pointF"></param>
        /// <returns></returns>
        PointF DocumentToClient(PointF pointF);

        /// <summary>
        /// 当前工具栏的刻度 
        /// </summary>
        /// <returns></returns>
        String[] GetPxPerUnit();

        /// <summary>
        /// Keyed by unit index; the values are the unit names shown to the user.
        /// </summary>
        Dictionary<int, String> GetUnitsDictionary();

        /// <summary>
        /// Same keys as the units dictionary, holding the short unit symbols.
        /// </summary>
        Dictionary<int, String> GetUnitSymbolsDictionary();

        /// <summary>
        /// How a new selection region combines with the existing one.
        /// </summary>
        CombineMode GetCombineMode();

        /// <summary>
        /// Mouse status is set here and read back by GetMouseStatus; tools can use it to carry a
        /// press state between events.
        /// </summary>
        void SetMouseStatus(Boolean status);

        Boolean GetMouseStatus();

        /// <summary>
        /// True keeps a label tool active after one object is finished; false sends the surface
        /// back to the pointer.
        /// </summary>
        Boolean ContinuousDrawingLabel();

        /// <summary>
        /// The same rule as ContinuousDrawingLabel, applied to measuring tools.
        /// </summary>
        Boolean ContinuousDrawingMeasure();

        /// <summary>
        /// 绘矩形对象的图形列表。
        /// </summary>
        /// <value></value>
        /// <returns>绘矩形对象的图形列表。</returns>
        GraphicsList GraphicsList { get; }

        /// <summary>
        /// 重置整个撤销管理者
        /// 通常会在数据增加  集合改变的操作之前调用
        /// </summary>
        void ResetUndoManager();

        /// <summary>
        /// 获取标签列表
        /// </summary>
        LabelStyleModel GetLabelStyleModel();

        /// <summary>
        /// 获取测量列表
        /// </summary>
        MeasureStyleModel GetMeasureStyleModel();
        /// <summary>
        /// Style models are fetched on demand so tools see current settings when they draw.
        /// </summary>
        WatermarkModel GetWatermarkModel();
        WorkTypeStyleModel GetWorkTypeStyleModel();
        RulerModel GetRulerStyleModel();
        /// <summary>
        /// When enabled, a left double click moves the view instead of acting on the annotation.
        /// </summary>
        Boolean ViewMoveOnMouseLeftDoubleClickEnable { get; set; }

        /// <summary>
        /// Conversion factors from pixels per measurement unit, used to turn pixel results into
        /// physical values.
        /// </summary>
        Dictionary<MeasurementUnit, Double> getMeasureInfo();

        /// <summary>
        /// 得到获益倍数
        /// </summary>
        /// <returns></returns>
        Decimal GetGainMultiple();
        /// <summary>
        /// Ruler value used with the gain multiple when marking magnification.
        /// </summary>
        Decimal GetMic_Rulers();
        /// <summary>
        /// 刷新标签信息
        /// </summary>
        void RefreshLabelListDialog();
        /// <summary>
        /// 给工具类设置图层标号
        /// </summary>
        void UpdateContinueNum();

        #region Binary
        /// <summary>
        /// True keeps a binary tool active after one action.
        /// </summary>
        Boolean ContinuousBinaryAction();
        /// <summary>
        /// Binary actions receive points and shapes in document coordinates.
        /// </summary>
        void BinaryActionExtract(PointF point);
        void BinaryActionChoise(PointF point);
        void BinaryActionChoiseRectangle(RectangleF rectangle);
        void BinaryActionChoiseOval(RectangleF rectangle);
        void BinaryActionChoisePolygon(List<PointF> points);
        /// <summary>
        /// Line width used when splitting binary regions.
        /// </summary>
        int GetSegmentationWidth();
        void BinaryActionSplitLine(PointF start, PointF end);
        void BinaryActionSplitOval(RectangleF rect);
        /// <summary>
        /// Line width used when connecting binary regions.
        /// </summary>
        int GetConnectionWidth();
        void BinaryActionConnectionLine(PointF start, PointF end);
        void BinaryConnectionOval(RectangleF rect);
        /// <summary>
        /// These overloads delete by point, rectangle or polygon.
        /// </summary>
        void BinaryActionDelete(PointF point);
        void BinaryActionDelete(RectangleF rect);
        void BinaryActionDelete(List<PointF> points);
        void BinaryActionDeleteOval(RectangleF rect);
        void BinaryActionAddOval(RectangleF rect);
        void BinaryActionAddRectangle(RectangleF rect);
        void BinaryActionAddPolygon(List<PointF> points);
        #endregion

        #region pPhase
        //白斑提取
        void PPhaseActionRectangle(RectangleF rect);
        /// <summary>
        /// Polygon points are in document coordinates.
        /// </summary>
        void PPhaseActionPolygon(List<PointF> points);
        void PPhaseActionOval(RectangleF rect);
        #endregion

        #region  比例尺
        //比例尺坐标
        PointF GetRulerPointInPanel(PointF point);

        /// <summary>
        /// 比例尺 得到图层转换后的坐标
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        PointF ScalePointToRulerPoint(PointF point);
        /// <summary> 设置当选择的工具栏
        /// </summary>
        Int32 ToolNumber { set; }
        #endregion
        //设置相机参数操作的方法
        /// <summary>1：1查看图片中,进行工作的方法,需要对工作状态进行严格限制,不是1：1查看状态不能被执行</summary>
        Boolean ActualSize();
        /// <summary>最适合的宽高切换查看图片中,进行工作的方法,需要对工作状态进行严格限制,不是最适合宽高查看状态不能被执行</summary>
        Boolean SuitableSize();
        /// <summary>界面缩放60%在文档显示上可以进行变动,应该被使用在1：1状态下才能执行</summary>
        Boolean SuitableWidth();
        /// <summary>界面缩放70%在文档显示上可以进行变动,应该被使用在1：1状态下才能执行</summary>
        Boolean SuitableHeight();
        /// <summary>锁定变换 在文档显示上缩放比可以进行变动,应该被使用在1：1状态下才能执行</summary>
        Boolean LockZoom();
        /// <summary>相机自动缩放倍定倍数 在文档显示上缩放比可以进行变动，如果相机参数发生变化则视图跟随变化</summary>
        Boolean FixedMultiple();
        /// <summary>融合视野 在文档显示上缩放比可以进行变动，如果相机参数发生变化则视图跟随变化</summary>
        Boolean MergeFieldOfView();
        /// <summary>删除视野 视野设置的路径将不会转变为缩放参数进行变化</summary>
        Boolean DeleteFieldOfView();
    }
}
