/*
 * Holds the settings for a porosity analysis: whether the threshold is automatic, a fixed binary
 * threshold, the view rolling direction, a unit-per-pixel scale, spacing and size limits, and two
 * string-keyed tables of porosity types and color entries. Each color entry links a named color
 * band to one or more type entries. The band is stored as a lower and an upper byte bound per RGB
 * channel, either given directly or derived from one sample color.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity
{
    public class PorositysGlobalSettings : DedicatedAnalysisGlobalSettings
    {

        public bool autoThreshold = true;
        //对照的类型
        public Dictionary<string, TypesOfPorositys> typeDics = new Dictionary<string, TypesOfPorositys>();
        //对照的颜色
        public Dictionary<string, ColorOfPorositys> colorOfPorositys = new Dictionary<string, ColorOfPorositys>();
        //	二值化阈值
        public int binaryThreshold;
        // 感兴趣视野滚动方向（纵向 / 横向）
        public RollingDirection rollingDirection;
        //单位/像素
        public double pxPerUnit;
        //密集夹杂物纵向相邻视野间的物与物最小间距
        public int distancesBetweenParticlesE;
        //密集夹杂物横向相邻视野间的物与物最小间距
        public int distancesBetweenParticlesT;
        //链状夹杂物纵向相邻视野间的最小间距
        public int distancesBetweenStringersE;
        //链状夹杂物横向相邻视野间的最小间距
        public int distancesBetweenStringersT;
        //链状夹杂物的最小长度
        public int minimumLength;
        //链状夹杂物的最大宽度
        public int minimumWidth;
        /// <summary>
        /// 链状夹杂物长宽比的限制值</summary>
        public double lwRatioLimit;

        /// <summary>
        /// The Description attribute on each value holds its display text, vertical or horizontal.
        /// </summary>
        public enum RollingDirection {
            [System.ComponentModel.Description("纵向")]
            PORTRAIT,
            [System.ComponentModel.Description("横向")]
            HORIZONTAL

        };


        /// <summary>
        /// A named porosity type; showColor is not set by the constructor, so it stays 0 until
        /// assigned.
        /// </summary>
        public class TypesOfPorositys
        {
            public int showColor;
            public string type;//类型名
            
            public TypesOfPorositys(string type)
            {
                this.type = type;

            }

        }

        /// <summary>
        /// A named color band that maps to the types in ofTypes; the fields ending in d are lower
        /// bounds and those ending in u are upper bounds.
        /// </summary>
        public class ColorOfPorositys {
            //颜色名
            public string colorName;

            public TypesOfPorositys[] ofTypes;
            //	检测颜色的上限
            public byte ru;
            //	检测颜色的下限
            public byte rd;
            //	检测颜色的上限
            public byte gu;
            //	检测颜色的下限
            public byte gd;
            //	检测颜色的上限
            public byte bu;
            //	检测颜色的下限
            public byte bd;

            /// <summary>
            /// Derives a band of ±10 around each channel of the color, clamped to 0..255 before the
            /// byte cast; the clamp matters because an unclamped R of 5 would give -5, which wraps
            /// to 251 as a byte. For R=5 this gives rd=0, ru=15, and for R=250 it gives rd=240,
            /// ru=255.
            /// </summary>
            public ColorOfPorositys(string colorName,TypesOfPorositys[] ofTypes, System.Drawing.Color color) {
                this.colorName = colorName;
                this.ofTypes = ofTypes;
                this.rd = (byte)(color.R - 10 < 0 ? 0 : color.R - 10);
                this.ru = (byte)(color.R + 10 > 255 ? 255 : color.R + 10);
                this.gd = (byte)(color.G - 10 < 0 ? 0 : color.G - 10);
                this.gu = (byte)(color.G + 10 > 255 ? 255 : color.G + 10);
                this.bd = (byte)(color.B - 10 < 0 ? 0 : color.B - 10);
                this.bu = (byte)(color.B + 10 > 255 ? 255 : color.B + 10);
            }

            /// <summary>
            /// Takes the six bounds exactly as given; nothing checks that each lower bound is at or
            /// below its upper bound.
            /// </summary>
            public ColorOfPorositys(string colorName,TypesOfPorositys[] ofTypes, byte ru, byte rd, byte gu, byte gd,
                byte bu, byte bd)
            {
                this.colorName = colorName;
                this.ofTypes = ofTypes;
                this.ru = ru;
                this.rd = rd;
                this.gu = gu;
                this.gd = gd;
                this.bu = bu;
                this.bd = bd;
            }

            /// <summary>
            /// Recomputes all six bounds from a new color with the same ±10 clamped rule as the
            /// color constructor, leaving colorName and ofTypes unchanged.
            /// </summary>
            public void setColor(System.Drawing.Color color)
            {
                this.rd = (byte)(color.R - 10 < 0 ? 0 : color.R - 10);
                this.ru = (byte)(color.R + 10 > 255 ? 255 : color.R + 10);
                this.gd = (byte)(color.G - 10 < 0 ? 0 : color.G - 10);
                this.gu = (byte)(color.G + 10 > 255 ? 255 : color.G + 10);
                this.bd = (byte)(color.B - 10 < 0 ? 0 : color.B - 10);
                this.bu = (byte)(color.B + 10 > 255 ? 255 : color.B + 10);
            }

        }

    }
}
