/*
 * Sets up the ISO 4967:1998 inclusion standard by filling the inherited globalSettings with the
 * binary threshold, the pixel scale, spacing and size limits, five inclusion types (A, B, C, D and
 * DS) and four named colors that each point at a group of those types. determineType later reads
 * both tables to give every inclusion a type by weighted voting. Because of this, typeDics must be
 * filled before any color entry looks types up in it.
 */
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System.Drawing;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ISO4967_1998
{
    public class ISO4967_1998 : InclusionsStandard
    {

        /// <summary>
        /// pxPerUnit is stored as given; every other setting here is a constant of this standard.
        /// </summary>
        public ISO4967_1998(double pxPerUnit)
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

            string[] typesStrings = new string[] { "A", "B", "C", "D", "DS" };
            // Each type takes the rainbow color at its own index, so RAINBOW_COLORS needs at least
            // five entries. The type name is also its typeDics key.
            for (int i = 0; i < typesStrings.Length; i++)
            {
                InclusionsGlobalSettings.TypesOfInclusions type = new InclusionsGlobalSettings.TypesOfInclusions(typesStrings[i]);
                type.showColor = RAINBOW_COLORS[i].ToArgb();
                this.globalSettings.typeDics.Add(typesStrings[i], type);
            }


            System.Drawing.Color darkGray = System.Drawing.Color.Gray;
            System.Drawing.Color gray = System.Drawing.Color.DarkGray;
            System.Drawing.Color lightBlue = System.Drawing.Color.LightBlue;
            System.Drawing.Color black = System.Drawing.Color.Black;

            // Each color entry reuses the TypesOfInclusions objects held in typeDics, so a color
            // vote in determineType lands on the same keys as a class vote. Every type named here
            // must already be in typeDics.
            this.globalSettings.colorOfInclusions.Add("Black", new InclusionsGlobalSettings.ColorOfInclusions("Black", new InclusionsGlobalSettings.TypesOfInclusions[] { this.globalSettings.typeDics["B"], this.globalSettings.typeDics["C"], this.globalSettings.typeDics["D"] }, black));
            this.globalSettings.colorOfInclusions.Add("Gray", new InclusionsGlobalSettings.ColorOfInclusions("Gray", new InclusionsGlobalSettings.TypesOfInclusions[] { this.globalSettings.typeDics["A"] }, gray));
            this.globalSettings.colorOfInclusions.Add("DarkGray", new InclusionsGlobalSettings.ColorOfInclusions("DarkGray", new InclusionsGlobalSettings.TypesOfInclusions[] { this.globalSettings.typeDics["C"] }, darkGray));
            this.globalSettings.colorOfInclusions.Add("LightBlue", new InclusionsGlobalSettings.ColorOfInclusions("LightBlue", new InclusionsGlobalSettings.TypesOfInclusions[] { this.globalSettings.typeDics["B"], this.globalSettings.typeDics["D"] }, lightBlue));
        }

        /// <summary>
        /// Scores every type by votes: the inclusion's class gives 2 points, and each type listed
        /// under its color adds 1. For example, class α with color Black gives A=2, B=1, C=3, D=1,
        /// DS=0, so C wins. The same class with color Gray gives A=3 and C=2, so A wins.
        /// </summary>
        public override void determineType(Inclusion inclusion)
        {
            // Seeding every type with zero lets the += indexers below work, since incrementing a
            // missing key would throw.
            Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int> typeCount = new Dictionary<InclusionsGlobalSettings.TypesOfInclusions, int>();
            foreach (var key in this.globalSettings.typeDics)
            {
                typeCount.Add(key.Value, 0);
            }

            switch (inclusion.classes)
            {
                case ClassesOfInclusions.α:
                    typeCount[this.globalSettings.typeDics["A"]] += 2;
                    typeCount[this.globalSettings.typeDics["C"]] += 2;
                    break;
                case ClassesOfInclusions.β:
                    typeCount[this.globalSettings.typeDics["B"]] += 2;
                    break;
                case ClassesOfInclusions.γ:
                    typeCount[this.globalSettings.typeDics["A"]] += 2;
                    typeCount[this.globalSettings.typeDics["C"]] += 2;
                    break;
                case ClassesOfInclusions.δ:
                    // A δ inclusion with physicalWidth of 13 or more votes DS; a narrower one
                    // votes D.
                    if (inclusion.physicalWidth >= 13)
                    {
                        typeCount[this.globalSettings.typeDics["DS"]] += 2;
                    }
                    else
                    {
                        typeCount[this.globalSettings.typeDics["D"]] += 2;
                    }

                    break;
                default: break;
            }

            if (inclusion.color != null)
            {
                foreach (var ofType in inclusion.color.ofTypes)
                {
                    // Each ofType.type must be a key of typeDics, or this lookup throws
                    // KeyNotFoundException.
                    typeCount[this.globalSettings.typeDics[ofType.type]]++;
                }
            }
            
            // On a tie, or when no vote was cast and every count is zero, the first entry
            // enumerated from typeCount wins. Max is evaluated again for each entry the predicate
            // tests.
            inclusion.type = typeCount.First((r) => r.Value == typeCount.Max((t) => t.Value)).Key;
        }

        /// <summary>
        /// Leaves the list unchanged for this standard.
        /// </summary>
        public override void edgeErrorsCorrection(List<Inclusion> inclusions)
        {
        }
    }
}
