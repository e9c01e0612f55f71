/*
 * Holds numeric scan settings (Start, Stop, Track) plus a Times count that defaults to 5.
 */
namespace PaintDotNet.Annotation.ImageCollect
{
    /// <summary>
    /// 扫描参数类
    /// </summary>
    public class ZScanParameter
    {
        public double Start;
        public double Stop;
        public double Track;

        public ZScanParameter Clone()
        {
            // Every field is a value type, so this shallow copy shares nothing with the original.
            return MemberwiseClone() as ZScanParameter;
        }

        public int Times = 5;
    }
}
