/*
 * Sets up the GB/T 10561-2005 rating standard and decides the type of each detected inclusion. The
 * constructor fills the shared globalSettings: threshold, scale, spacing and size limits, five
 * type records (A, B, C, D, DS) with display colors, and shade groups that say which types a
 * particle of a given gray level may belong to. determineType reads those records and shade
 * groups, scores each type from the inclusion's shape class and its shade, and writes the winner
 * to inclusion.type, which the rating methods later filter on.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.GBT10561_2005
{
    /// <summary>
    /// GB/T 10561-2005 钢中非金属夹杂物的测定标准 弹性件非金属夹杂物的极值评定 
    /// 织构和夹杂按照100X进行拍摄
    /// 5视场按照如下部位选取：边部到中心，定义1，2视场为边部，3视场为1/4部，4，5视场为中心部
    /// </summary>
    public class GBT10561_2005 : InclusionsStandard
    {

        public GBT10561_2005(double pxPerUnit)
        {
            globalSettings.binaryThreshold = 175;  //看起来与GB/T10561-2005描述的标准更接近。
            globalSettings.pxPerUnit = pxPerUnit;
            globalSettings.distancesBetweenParticlesE = 40; //距离大于40微米，视为独立的夹杂物
            globalSettings.distancesBetweenParticlesT = 10;
            globalSettings.distancesBetweenStringersE = 40;
            globalSettings.distancesBetweenStringersT = 10;
            globalSettings.minimumLength = 3;
            globalSettings.minimumWidth = 2;
            globalSettings.lwRatioLimit = 3;

            String[] types = { "A", "B", "C", "D", "DS" };



            // Type i takes RAINBOW_COLORS[i], so that array needs at least five entries, and a
            // sixth type would need a sixth color.
            for (int i = 0; i < types.Length; i++)
            {
                InclusionsGlobalSettings.TypesOfInclusions typeOfInclusions = new InclusionsGlobalSettings.TypesOfInclusions(types[i]);
                typeOfInclusions.showColor = RAINBOW_COLORS[i].ToArgb();
                globalSettings.typeDics.Add(types[i], typeOfInclusions);
            }

            // The shade groups index typeDics by name, so they must be built after the loop above.
            // One type may sit in several shades, as B and D do in both Black and LightBlue.
            globalSettings.colorOfInclusions.Add("Black",
                new InclusionsGlobalSettings.ColorOfInclusions("Black",
                new InclusionsGlobalSettings.TypesOfInclusions[] {
                    globalSettings.typeDics["B"],
                    globalSettings.typeDics["C"],
                globalSettings.typeDics["D"] }, Color.Black));

            globalSettings.colorOfInclusions.Add("Gray",
                new InclusionsGlobalSettings.ColorOfInclusions("Gray",
                new InclusionsGlobalSettings.TypesOfInclusions[]
                { globalSettings.typeDics["A"]},
                Color.DarkGray));

            globalSettings.colorOfInclusions.Add("DarkGray",
                new InclusionsGlobalSettings.ColorOfInclusions("DarkGray",
                new InclusionsGlobalSettings.TypesOfInclusions[]
                { globalSettings.typeDics["C"]},
                Color.Gray));

            globalSettings.colorOfInclusions.Add("LightBlue",
                new InclusionsGlobalSettings.ColorOfInclusions("LightBlue",
                new InclusionsGlobalSettings.TypesOfInclusions[]
                { globalSettings.typeDics["B"], globalSettings.typeDics["D"] },
                Color.LightBlue));
        }

        /// <summary>
        /// Votes for a type: the shape class gives two votes and each type listed by the
        /// inclusion's shade gives one, so shape outweighs a single shade match. Example: class α
        /// in Gray gives A 3 and C 2, so A wins. Class β in Black gives B 3, C 1 and D 1, so B
        /// wins. On a tie, such as α with no shade (A 2, C 2), or all zeros for another class with
        /// no shade, the first top entry in typeCount's enumeration order is taken.
        /// </summary>
        public override void determineType(Inclusion inclusion)
        {
            //统计可能的各种类型
            Dictionary<InclusionsGlobalSettings.TypesOfInclusions, Int32> typeCount = new Dictionary<InclusionsGlobalSettings.TypesOfInclusions, Int32>();
            //根据现有类型字典进行初始化
            foreach (var item in globalSettings.typeDics)
            {
                // Every type starts at zero, so the += updates below always find their key.
                typeCount.Add(item.Value, 0);
            }
            switch (inclusion.classes)
            {
                case ClassesOfInclusions.α:
                    typeCount[globalSettings.typeDics["A"]] += 2;
                    typeCount[globalSettings.typeDics["C"]] += 2;
                    break;
                case ClassesOfInclusions.β:
                    typeCount[globalSettings.typeDics["B"]] += 2;
                    break;
                case ClassesOfInclusions.γ:
                    typeCount[globalSettings.typeDics["A"]] += 2;
                    typeCount[globalSettings.typeDics["C"]] += 2;
                    break;

                case ClassesOfInclusions.δ:
                    // δ particles are split by width: 13 or more goes to DS, and 12.9 goes to D.
                    if (inclusion.physicalWidth >= 13)
                    {
                        typeCount[globalSettings.typeDics["DS"]] += 2;
                    }
                    else
                    {
                        typeCount[globalSettings.typeDics["D"]] += 2;
                    }

                    break;
                default:
                    break;

            }

            // With no shade, only the shape votes count.
            if (inclusion.color != null)
            {
                foreach (InclusionsGlobalSettings.TypesOfInclusions item in inclusion.color.ofTypes)
                {
                    // Each type a shade lists must be a key of typeDics, or this lookup throws
                    // KeyNotFoundException.
                    typeCount[globalSettings.typeDics[item.type]] += 1;
                }
            }
            //选择统计上最多的那个类型值
            inclusion.type = typeCount.First(r => r.Value == typeCount.Max(t => t.Value)).Key;
        }

        /// <summary>
        /// 略
        /// </summary>
        /// <param name="inclusions"></param>
        public override void edgeErrorsCorrection(List<Inclusion> inclusions)
        {
        }
    }
}
