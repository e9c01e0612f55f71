/*
 * Sets up the DIN 50602 (1985) inclusion standard: a binary threshold, the spacing and size
 * limits, four inclusion types each with a display color, and a mapping from observed inclusion
 * colors to those types. determineType then scores every type from an inclusion's shape class and
 * its color, and assigns the type with the highest score.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.DIN50602_1985
{
    public class DIN50602_1985 : InclusionsStandard
    {
        public DIN50602_1985(double pxPerUnit)
        {
            this.globalSettings.binaryThreshold = 175;
            this.globalSettings.pxPerUnit = pxPerUnit;
            this.globalSettings.distancesBetweenParticlesE = 40;
            this.globalSettings.distancesBetweenParticlesT = 10;
            this.globalSettings.distancesBetweenStringersE = 40;
            this.globalSettings.distancesBetweenStringersT = 10;
            this.globalSettings.minimumLength = 3;
            this.globalSettings.minimumWidth = 2;
            this.globalSettings.lwRatioLimit = 3;
            // Index i picks RAINBOW_COLORS[i], so entries 0 to 3 of that array are read here.
            string[] types = { "SS", "OA", "OS", "OG" };
            for (int i = 0; i < types.Length; i++)
            {
                InclusionsGlobalSettings.TypesOfInclusions type = new InclusionsGlobalSettings.TypesOfInclusions(types[i]);
                type.showColor = RAINBOW_COLORS[i].ToArgb();
                // Dictionary.Add throws if typeDics already holds one of these keys.
                globalSettings.typeDics.Add(types[i], type);
            }
            // The color entries reuse the TypesOfInclusions objects stored in typeDics, and
            // determineType's counts are keyed on those same objects.
            globalSettings.colorOfInclusions.Add("Black", new InclusionsGlobalSettings.ColorOfInclusions("Black", new InclusionsGlobalSettings.TypesOfInclusions[] { globalSettings.typeDics["SS"] }, Color.Black));
            globalSettings.colorOfInclusions.Add("Gray", new InclusionsGlobalSettings.ColorOfInclusions("Gray", new InclusionsGlobalSettings.TypesOfInclusions[] { globalSettings.typeDics["OA"] }, Color.DarkGray));
            globalSettings.colorOfInclusions.Add("DarkGray", new InclusionsGlobalSettings.ColorOfInclusions("DarkGray", new InclusionsGlobalSettings.TypesOfInclusions[] { globalSettings.typeDics["OS"] }, Color.Gray));
            globalSettings.colorOfInclusions.Add("LightBlue", new InclusionsGlobalSettings.ColorOfInclusions("LightBlue", new InclusionsGlobalSettings.TypesOfInclusions[] { globalSettings.typeDics["OG"] }, Color.LightBlue));
        }

        /// <summary>
        /// Leaves the inclusion list unchanged for this standard.
        /// </summary>
        public override void edgeErrorsCorrection(List<Inclusion> inclusions)
        {
        }

        /// <summary>
        /// The shape class adds 2 points and each type listed by the inclusion's color adds 1, so
        /// the class wins unless two types tie on it. For example, class α with color Black gives
        /// SS 3 and OA 2, so the type is SS. Class β with Black gives OA 2 and SS 1, so the type is
        /// OA.
        /// </summary>
        public override void determineType(Inclusion inclusion)
        {
            Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int> typeCount = new Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int>();
            foreach (var tdic in globalSettings.typeDics)
            {
                typeCount.Add(tdic.Value, 0);
            }
            switch (inclusion.classes)
            {
                case ClassesOfInclusions.α: typeCount[globalSettings.typeDics["SS"]] += 2; typeCount[globalSettings.typeDics["OA"]] += 2; break;
                case ClassesOfInclusions.β: typeCount[globalSettings.typeDics["OA"]] += 2; break;
                case ClassesOfInclusions.γ: typeCount[globalSettings.typeDics["OS"]] += 2; break;
                case ClassesOfInclusions.δ: typeCount[globalSettings.typeDics["OG"]] += 2; break;
            }
            if (inclusion.color != null)
            {
                foreach (var item in inclusion.color.ofTypes)
                {
                    // A color that lists a type missing from typeDics throws KeyNotFoundException
                    // here.
                    typeCount[globalSettings.typeDics[item.type]]++;
                }
            }
            // On a tie, the first entry in typeCount's enumeration wins. That happens for class α
            // with no color, and for an unknown class with no color, where every count is 0.
            inclusion.type = typeCount.First(pair => pair.Value == typeCount.Max(t => t.Value)).Key;
        }
    }
}
