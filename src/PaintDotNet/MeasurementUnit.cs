namespace PaintDotNet
{
    /// <summary>
    /// 测量单位
    /// </summary>
    public enum MeasurementUnit
    {
        /// <summary>
        /// 英寸
        /// </summary>
        Inch = 1,
        /// <summary>
        /// 厘米
        /// </summary>
        Centimeter = 2,
        /// <summary>
        /// 毫米
        /// </summary>
        Millimeter = 3,
        /// <summary>
        /// 微米
        /// </summary>
        Micron = 4,
        /// <summary>
        /// 纳米
        /// </summary>
        Nano = 5,
        /// <summary>
        /// 像素
        /// </summary>
        Pixel = 6,
        /// <summary>
        /// 密耳
        /// </summary>
        Mil = 7
    }
}
