using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ASTME45
{
    /// <summary>
    /// Inclusion types of ASTM E45: A (sulfide), B (alumina), C (silicate) and D (globular
    /// oxide). The class stands in the namespace of the same name, like the other standards, so
    /// the methods of assessment there find it by its short name.
    /// </summary>
    public class ASTME45 : InclusionsStandard
    {
        public ASTME45(double pxPerUnit)
        {
            this.globalSettings.binaryThreshold = 175;
            this.globalSettings.pxPerUnit = pxPerUnit;

            this.globalSettings.distancesBetweenParticlesE = 40;
            this.globalSettings.distancesBetweenParticlesT = 10;

            this.globalSettings.distancesBetweenStringersE = 40;
            this.globalSettings.distancesBetweenStringersT = 10;

            this.globalSettings.minimumLength = 3;
            this.globalSettings.minimumWidth = 2;
            this.globalSettings.lwRatioLimit = 3.0;

            // The order picks each type's display colour from RAINBOW_COLORS.
            string[] typesStrings = new string[] { "A", "B", "C", "D" };
            for (int i = 0; i < typesStrings.Length; i++)
            {
                InclusionsGlobalSettings.TypesOfInclusions type = new InclusionsGlobalSettings.TypesOfInclusions(typesStrings[i]);
                type.showColor = RAINBOW_COLORS[i].ToArgb();
                this.globalSettings.typeDics.Add(typesStrings[i], type);
            }

            // Sulfides look gray, oxides and silicates dark; each colour votes for the types it lists.
            this.globalSettings.colorOfInclusions.Add("Black", new InclusionsGlobalSettings.ColorOfInclusions("Black", new InclusionsGlobalSettings.TypesOfInclusions[] { this.globalSettings.typeDics["B"], this.globalSettings.typeDics["C"], this.globalSettings.typeDics["D"] }, System.Drawing.Color.Black));
            this.globalSettings.colorOfInclusions.Add("Gray", new InclusionsGlobalSettings.ColorOfInclusions("Gray", new InclusionsGlobalSettings.TypesOfInclusions[] { this.globalSettings.typeDics["A"] }, System.Drawing.Color.DarkGray));
            this.globalSettings.colorOfInclusions.Add("DarkGray", new InclusionsGlobalSettings.ColorOfInclusions("DarkGray", new InclusionsGlobalSettings.TypesOfInclusions[] { this.globalSettings.typeDics["C"] }, System.Drawing.Color.Gray));
            this.globalSettings.colorOfInclusions.Add("LightBlue", new InclusionsGlobalSettings.ColorOfInclusions("LightBlue", new InclusionsGlobalSettings.TypesOfInclusions[] { this.globalSettings.typeDics["B"], this.globalSettings.typeDics["D"] }, System.Drawing.Color.LightBlue));
        }

        /// <summary>
        /// The shape class gives 2 votes (elongated single particles to A and C, stringers to B,
        /// globular particles to D) and the colour 1 vote to each type it lists; the most votes win.
        /// </summary>
        public override void determineType(Inclusion inclusion)
        {
            Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int> typeCount = new Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int>();
            foreach (var key in this.globalSettings.typeDics)
            {
                typeCount.Add(key.Value, 0);
            }

            switch (inclusion.classes)
            {
                case ClassesOfInclusions.α:
                case ClassesOfInclusions.γ:
                    typeCount[this.globalSettings.typeDics["A"]] += 2;
                    typeCount[this.globalSettings.typeDics["C"]] += 2;
                    break;
                case ClassesOfInclusions.β:
                    typeCount[this.globalSettings.typeDics["B"]] += 2;
                    break;
                case ClassesOfInclusions.δ:
                    typeCount[this.globalSettings.typeDics["D"]] += 2;
                    break;
                default: break;
            }

            if (inclusion.color != null)
            {
                foreach (var ofType in inclusion.color.ofTypes)
                {
                    if (typeCount.ContainsKey(ofType))
                        typeCount[ofType]++;
                }
            }

            inclusion.type = typeCount.First((r) => r.Value == typeCount.Max((t) => t.Value)).Key;
        }

        public override void edgeErrorsCorrection(List<Inclusion> inclusions)
        {
        }
    }
}
