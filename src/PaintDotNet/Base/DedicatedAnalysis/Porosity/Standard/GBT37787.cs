/*
 * Configures the GBT37787 porosity standard. The constructor sets the scale, a threshold of 175
 * and the minimum particle size, registers a single pore type A drawn in red, and adds a Black
 * colour class that maps to A. determineType then gives each pore the type that occurs most often
 * among its colour's types.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Standard
{
    /// <summary>
    /// GBT37787 标准
    /// </summary>
    public class GBT37787 : PorositysStandard
    {
        public GBT37787(double pxPerUnit)
        {
            globalSettings.binaryThreshold = 175;
            // Areas computed downstream are pixel counts multiplied by this value squared.
            globalSettings.pxPerUnit = pxPerUnit;
            //颗粒最小长度
            globalSettings.minimumLength = 3;
            //颗粒最小宽度
            globalSettings.minimumWidth = 2;

            //色阶类型
            string[] leveThree = new string[] { "A"};
            for (int i = 0; i < leveThree.Length; i++)
            {
                //类型
                var type = new PorositysGlobalSettings.TypesOfPorositys(leveThree[i]);
                // The colour is picked by type position, so A at index 0 gets red.
                type.showColor = RAINBOW_COLORS[i].ToArgb();
                // Types are keyed by name so the Black colour class below can look A up; adding
                // the same name twice would throw.
                globalSettings.typeDics.Add(leveThree[i], type);
            }

            //颜色
            globalSettings.colorOfPorositys.Add("Black", new PorositysGlobalSettings.ColorOfPorositys("Black", new PorositysGlobalSettings.TypesOfPorositys[]
            {
                globalSettings.typeDics["A"],
            }, Color.Black));
        }

        /// <summary>
        /// 将类型带入对应孔隙
        /// </summary>
        /// <param name="porosity"></param>
        public override void determineType(Model.Porositys porosity)
        {
            //将种类划分清单转化为种类划分计数清单
            Dictionary<PorositysGlobalSettings.TypesOfPorositys, int> typeCount = new Dictionary<PorositysGlobalSettings.TypesOfPorositys, int>();
            //清零
            foreach (var tye in globalSettings.typeDics)
            {
                // Every registered type starts at zero, so the maximum and First below find an
                // entry even when the pore has no colour. Ties go to the first type in dictionary
                // order, and with only A registered here, A is chosen.
                typeCount.Add(tye.Value, 0);
            }

            //计算每种类型类型的颗粒数量
            if (porosity.color != null)
            {
                for (int i = 0; i < porosity.color.ofTypes.Length; i++)
                {
                    // A colour type whose key is not in typeDics throws KeyNotFoundException.
                    typeCount[globalSettings.typeDics[porosity.color.ofTypes[i].type]]++;
                }

            }

            //将类型分配给结果
            porosity.type = typeCount.First(r => r.Value == typeCount.Max(t => t.Value)).Key;
        }

        /// <summary>
        /// 误差修正
        /// </summary>
        /// <param name="porositys"></param>
        public override void edgeErrorsCorrection(List<Model.Porositys> porositys)
        {
        }
    }
}
