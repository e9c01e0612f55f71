/*
 * Configures one inclusion-rating standard and decides each detected inclusion's type. The
 * constructor fills globalSettings with fixed detection limits, registers the five types A, B, C,
 * D and DS in typeDics, and groups them under four colour entries. determineType reads the same
 * typeDics by name, so the constructor must have run before any inclusion is typed. Each type
 * named by an inclusion's colour must also be registered there.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.JISG0555_2003
{
    public class JISG0555_2003 : InclusionsStandard
    {

        public JISG0555_2003(double pxPerUnit)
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

            // Each type takes the colour at the same index of RAINBOW_COLORS, so that array needs
            // at least five entries. The typeDics key is the type's name, which all later lookups
            // use.
            string[] types = new string[] { "A", "B", "C", "D", "DS" };
            for (int i = 0; i < types.Length; i++)
            {
                InclusionsGlobalSettings.TypesOfInclusions typeSetting = new InclusionsGlobalSettings.TypesOfInclusions(types[i]);
                typeSetting.showColor = JISG0555_2003.RAINBOW_COLORS[i].ToArgb();
                globalSettings.typeDics.Add(types[i], typeSetting);
            }

            // A type may sit in several colour groups: B and D are listed under both Black and
            // LightBlue. DS is in no group, so colour never votes for it.
            globalSettings.colorOfInclusions.Add(
                "Black",
                new InclusionsGlobalSettings.ColorOfInclusions(
                    "Black",
                    new InclusionsGlobalSettings.TypesOfInclusions[] {
                        globalSettings.typeDics["B"],
                        globalSettings.typeDics["C"],
                        globalSettings.typeDics["D"]
                    },
                    Color.Black
                )
            );

            globalSettings.colorOfInclusions.Add(
                "Gray",
                new InclusionsGlobalSettings.ColorOfInclusions(
                    "Gray",
                    new InclusionsGlobalSettings.TypesOfInclusions[] {
                        globalSettings.typeDics["A"]
                    },
                    Color.DarkGray
                )
            );

            globalSettings.colorOfInclusions.Add(
                "DarkGray",
                new InclusionsGlobalSettings.ColorOfInclusions(
                    "DarkGray",
                    new InclusionsGlobalSettings.TypesOfInclusions[]
                    {
                        globalSettings.typeDics["C"] },
                        Color.Gray
                    )
            );

            globalSettings.colorOfInclusions.Add(
                "LightBlue",
                new InclusionsGlobalSettings.ColorOfInclusions(
                    "LightBlue",
                    new InclusionsGlobalSettings.TypesOfInclusions[] {
                        globalSettings.typeDics["B"],
                        globalSettings.typeDics["D"]
                    },
                    Color.LightBlue
                )
            );
        }

        /// <summary>
        /// Decides the type by votes. Every registered type starts at 0, the shape class adds 2 to
        /// one or two types, and the colour adds 1 to each type it lists. The type with the most
        /// votes wins.
        /// </summary>
        public override void determineType(Inclusion inclusion)
        {
            Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int> typeCount = new Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int>();

            foreach (KeyValuePair<string, InclusionsGlobalSettings.TypesOfInclusions> type in globalSettings.typeDics)
            {
                typeCount.Add(type.Value, 0);
            }

            // A class that matches none of these cases adds no votes, so only colour decides.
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
                    // Width 13 or more votes DS, so width 13 gives DS and 12.9 gives D.
                    if (inclusion.physicalWidth >= 13)
                    {
                        typeCount[globalSettings.typeDics["DS"]] += 2;
                    }
                    else
                    {
                        typeCount[globalSettings.typeDics["D"]] += 2;
                    }
                    break;
            }
            // Each name in ofTypes must be a typeDics key, or the indexer throws.
            if (inclusion.color != null)
            {
                foreach (var item in inclusion.color.ofTypes)
                {
                    typeCount[globalSettings.typeDics[item.type]] += 1;
                }
                
            }
            // Picks the first entry whose count equals the maximum, so a tie goes to whichever
            // tied entry typeCount enumerates first. Class α with colour Black gives A=2, B=1,
            // C=3, D=1, which returns C. Class α with no colour ties A and C at 2. With no
            // matching class and no colour, every count is 0.
            inclusion.type = typeCount.First(r => r.Value == typeCount.Max(t => t.Value)).Key;
        }

        /// <summary>
        /// Makes no change to the inclusions for this standard.
        /// </summary>
        public override void edgeErrorsCorrection(List<Inclusion> inclusions)
        {
        }
    }
}
