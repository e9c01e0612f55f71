/*
 * Defines the abstract base for grain-size standards, giving each instance its own
 * GrainSizeGlobalSettings object and exposing a shared seven-colour palette.
 */
using System.Drawing;

namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize
{
    /// <summary>
    /// 所有晶粒度标准(ISO冶金标准、GBT冶金标准、ASTM美国冶金标准 etc.)都继承该类
    /// </summary>
    public abstract class GrainSizeStandard
    {
        /// <summary>
        /// 全局配置
        /// </summary>
        public GrainSizeGlobalSettings globalSettings = new GrainSizeGlobalSettings();

    /// <summary>
    /// Static, so one array serves all standards; it is public and writable, so any change to it is
    /// seen everywhere.
    /// </summary>
    public static System.Drawing.Color[] RAINBOW_COLORS = new Color[] {
            System.Drawing.Color.Red,
            System.Drawing.Color.Orange,
            System.Drawing.Color.Yellow,
            System.Drawing.Color.Green,
            System.Drawing.Color.Blue,
            System.Drawing.Color.Cyan,
            System.Drawing.Color.Purple
        };
    }
}
