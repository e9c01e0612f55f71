/*
 * Sets up inclusion-analysis settings for EN10247_2007 and assigns each inclusion one of six types
 * by a weighted vote. The constructor fills the shared globalSettings with a threshold, distances,
 * size limits, six type entries and four color groups. determineType later looks types up in these
 * dictionaries by name, so its string keys must match the names registered here. It scores types
 * from the inclusion's shape class and its color group, then keeps the top score.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Processing;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007
{
    public class EN10247_2007 : InclusionsStandard
    {
        public EN10247_2007(double pxPerUnit)
        {
            globalSettings.binaryThreshold = 175;
            globalSettings.pxPerUnit = pxPerUnit;
            globalSettings.distancesBetweenParticlesE = 40;
            globalSettings.distancesBetweenParticlesT = 10;
            globalSettings.distancesBetweenStringersE = 40;
            globalSettings.distancesBetweenStringersT = 10;
            globalSettings.minimumLength = 3;
            globalSettings.minimumWidth = 2;
            globalSettings.lwRatioLimit = 3;
            // The position of each name in this array picks the RAINBOW_COLORS entry used as that
            // type's display color.
            string[] typeNames = new string[] {
                "EA",  "EB", "EC", "ED", "EAD", "EF" };
            for (int i = 0; i < typeNames.Length; i++)
            {
                InclusionsGlobalSettings.TypesOfInclusions type = new InclusionsGlobalSettings.TypesOfInclusions(typeNames[i]);
                type.showColor = RAINBOW_COLORS[i].ToArgb();
                globalSettings.typeDics.Add(typeNames[i], type);
            }
            // Each color group lists the types an inclusion of that color may be. determineType
            // adds one vote to every type listed in the inclusion's group.
            globalSettings.colorOfInclusions.Add("Black", new InclusionsGlobalSettings.ColorOfInclusions("Black", new[] {
                globalSettings.typeDics["EB"],
                globalSettings.typeDics["EC"],globalSettings.typeDics["ED"] },
                System.Drawing.Color.Black));
            globalSettings.colorOfInclusions.Add("Gray", new InclusionsGlobalSettings.ColorOfInclusions("Gray", new[] {
                globalSettings.typeDics["EA"]},
                System.Drawing.Color.DarkGray));
            globalSettings.colorOfInclusions.Add("DarkGray", new InclusionsGlobalSettings.ColorOfInclusions("DarkGray", new[] {
                globalSettings.typeDics["EAD"]},
                System.Drawing.Color.Gray));
            globalSettings.colorOfInclusions.Add("Colored", new InclusionsGlobalSettings.ColorOfInclusions("Colored", new[] {
                globalSettings.typeDics["EF"]},
                System.Drawing.Color.Red));
        }

        /// <summary>
        /// The override is empty, so no edge correction is applied and the list is left as it is.
        /// </summary>
        public override void edgeErrorsCorrection(List<Inclusion> inclusions)
        {
        }

        public override void determineType(Inclusion inclusion)
        {
            // Every registered type starts at zero, so a type that gets no votes can still be
            // chosen when all scores stay at zero.
            Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int> typeCount =
                new Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int>();
            foreach (KeyValuePair<string, PaintDotNet.Base.DedicatedAnalysis.Inclusions.InclusionsGlobalSettings.TypesOfInclusions> types in globalSettings.typeDics)
            {
                typeCount.Add(types.Value, 0);
            }
            // A shape class gives 2 votes to each type it allows, while color gives 1, so shape
            // outweighs color. For example, β with a Black color gives EB 2+1=3, EF 2, and EC and
            // ED 1 each, so the result is EB.
            switch (inclusion.classes)
            {
                case ClassesOfInclusions.α:
                    typeCount[globalSettings.typeDics["EA"]] += 2;
                    typeCount[globalSettings.typeDics["EC"]] += 2;
                    typeCount[globalSettings.typeDics["EAD"]] += 2;
                    typeCount[globalSettings.typeDics["EF"]] += 2;
                    break;
                case ClassesOfInclusions.β:
                    typeCount[globalSettings.typeDics["EB"]] += 2;
                    typeCount[globalSettings.typeDics["EF"]] += 2;
                    break;
                case ClassesOfInclusions.γ:
                    typeCount[globalSettings.typeDics["EA"]] += 2;
                    typeCount[globalSettings.typeDics["EC"]] += 2;
                    typeCount[globalSettings.typeDics["EF"]] += 2;
                    break;
                case ClassesOfInclusions.δ:
                    typeCount[globalSettings.typeDics["EA"]] += 2;
                    typeCount[globalSettings.typeDics["ED"]] += 2;
                    typeCount[globalSettings.typeDics["EAD"]] += 2;
                    typeCount[globalSettings.typeDics["EF"]] += 2;
                    break;
                default:
                    break;
            }
            // When color is null, only the shape votes decide.
            if (inclusion.color != null)
            {
                foreach (var type in inclusion.color.ofTypes)
                {
                    typeCount[globalSettings.typeDics[type.type]]++;
                }
            }
            // When scores tie, First returns the earliest tied entry in the dictionary's
            // enumeration order.
            inclusion.type = typeCount.First(r => r.Value == typeCount.Max(t => t.Value)).Key;
        }
    }
}
