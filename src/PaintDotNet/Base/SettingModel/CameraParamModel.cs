/*
 * Camera settings saved as XML under ROOT. One ParameterSets element holds a flat set of public
 * fields for exposure, gain, levels, color, trigger, orientation and a preview rectangle. The two
 * SetPreviewRect overloads write only the four preview fields; the Rectangle overload forwards to
 * the int overload. Both dereference parame, so it must be assigned or loaded from XML before
 * either is called.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// CameraParam序列化反序列化
    /// </summary>
    [XmlRoot("ROOT")]
    public class CameraParamModel
    {
        /// <summary>
        /// ParameterSets对象
        /// </summary>
        [XmlElement("ParameterSets")]
        public ParameterSets parame
        {
            // parame is null on a new instance. It is filled only when the XML has a ParameterSets
            // element or when code assigns it.
            get;
            set;
        }

        #region 公共方法的实现

        /// <summary>
        /// This overload unpacks the rectangle so both paths store through one method. For example,
        /// a rectangle at (10,20) of size 640×480 stores previewRectX=10, previewRectY=20,
        /// previewRectW=640 and previewRectH=480.
        /// </summary>
        public void SetPreviewRect(Rectangle rect)
        {
            SetPreviewRect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void SetPreviewRect(int x, int y, int w, int h)
        {
            // Values are stored as given, with no clamping to the camera resolution. No other
            // fields are touched.
            parame.previewRectX = x;
            parame.previewRectY = y;
            parame.previewRectW = w;
            parame.previewRectH = h;
        }

        #endregion

        /// <summary>
        /// ParameterSets集
        /// </summary>
        public class ParameterSets
        {
            /// <summary>
            /// 分辨率
            /// </summary>
            public int Resolution;
            /// <summary>
            /// 频率
            /// </summary>
            public int PixelClock;
            /// <summary>
            /// 位深
            /// </summary>
            public int BitOfDepth;
            /// <summary>
            /// 增益值
            /// </summary>
            public int GlobalGain;
            /// <summary>
            /// 亮度
            /// </summary>
            public int Brightness;
            /// <summary>
            /// 自动曝光
            /// </summary>
            public int ATExposure;
            /// <summary>
            /// 手动曝光
            /// </summary>
            public int FMExposure;
            /// <summary>
            /// 灵 敏 度
            /// </summary>
            public double LNExposure;
            /// <summary>
            /// Fields without an XmlElement attribute are written under their own names. Renaming
            /// any of them changes the saved XML, and older files would load that field as 0.
            /// </summary>
            public int PreExposure;
            /// <summary>
            /// 黑场电平
            /// </summary>
            public int BlackLevel;
            /// <summary>
            /// 白平衡量
            /// </summary>
            public int WhiteBalance;
            /// <summary>
            /// 黑平衡
            /// </summary>
            public int BlackBalance;
            /// <summary>
            /// 灰度模式
            /// </summary>
            public int Monochromatic;
            /// <summary>
            /// 亮线矫正
            /// </summary>
            public int FlatFieldCorrection;
            /// <summary>
            /// The fields from here to MultipleCameras carry no description. Their XML element
            /// names are their field names, so keep the names stable.
            /// </summary>
            public int Sharpness;
            public int Temperature;
            public int FanMode;
            public int Trigger;
            public int TriggerOutput;
            public int TriggerSource;
            public int TriggerOption;
            public int TriggerNumber;
            public int BlackLevelHighGain;
            public int BlackLevelLowGain;
            public int Enhance;
            public int DefectCorrectionValue;
            public int MultipleCameras;
            /// <summary>
            /// 扫描频
            /// </summary>
            public int FrequencyPermission;
            /// <summary>
            /// 扫描值
            /// </summary>
            public int FrequencyValue;
            /// <summary>
            /// 负片模式
            /// </summary>
            public int NegativeFilm;
            /// <summary>
            /// 宽动态
            /// </summary>
            public int HDR;
            /// <summary>
            /// 黑电平平衡
            /// </summary>
            public int BlackLevelOffsetEnable;
            public int EnhanceStrength;
            public int RateMode;
            public int AreaWhiteBalanceEnable;
            public int ATExposureMode;
            /// <summary>
            /// 4*4
            /// </summary>
            public int BinningSumation;

            #region 色彩
            /// <summary>
            /// Gamma
            /// </summary>
            public int Gamma;
            /// <summary>
            /// 对比
            /// </summary>
            public int Contrast;
            /// <summary>
            /// 饱和度
            /// </summary>
            public int Saturation;
            public int GainChannel;
            /// <summary>
            /// The three channel values are doubles, unlike most fields here, so they keep
            /// fractions. LNExposure is the only other double.
            /// </summary>
            public double RedChannel;
            public double GreenChannel;
            public double BlueChannel;
            public int ColorTemperature;
            /// <summary>
            /// Levels come as a left/right pair overall and one pair each for red, green and blue,
            /// eight ints in all.
            /// </summary>
            public int LeftLevels;
            public int RightLevels;
            public int RedLeftLevels;
            public int RedRightLevels;
            public int GreenLeftLevels;
            public int GreenRightLevels;
            public int BlueLeftLevels;
            public int BlueRightLevels;
            public int HistogramStatistic;
            public int AutoLevels;
            public int Horizontal;
            public int Vertical;
            public int VerticalCorrection;
            public int ChannelsSelect;
            /// <summary>
            /// 右转90°
            /// </summary>
            public int RotateR90;
            /// <summary>
            /// 左转90°
            /// </summary>
            public int RotateL90;
            /// <summary>
            /// 旋转
            /// </summary>
            public int Rotate;
            public int Hue;
            public int Light;
            public int ShowColorPBoxFlag;
            public int ShadingCorrection;
            #endregion

            /// <summary>
            /// These four fields are the only ones SetPreviewRect writes. They stay 0, an empty
            /// rectangle at the origin, until set.
            /// </summary>
            public int previewRectX;
            public int previewRectY;
            public int previewRectW;
            public int previewRectH;
        }
    }
}
