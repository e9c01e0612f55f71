/*
 * Rates porosity per field of view and then overall, writing grade strings of the form "PV6093-%"
 * followed by optional suffixes. For each view rectangle, the nested result class filters the
 * pores, sums their areas, computes the view area from its shape type and derives the porosity
 * percentage along with the extreme areas and diameters. It stores one positional row of strings
 * per view. buildResultConclusion reads those rows back by index (0, 1, 5, 6) across all results,
 * combining them into one grade capped by maxPorosityPercent. For that reason, the row order
 * written in buildResultBody, the header list and those indexes must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Standard.TypesOfAssessment
{
	public class MethodOfVM50093 : MethodOfAssessment
	{
		public class PV6093MethodAResult : MethodOfAssessment.AnalysisResult
		{
			public override void buildResultBody()
			{
				// With no views, the whole image becomes a single AllView entry, keeping
				// rectangles and rectangleTypeList the same length.
				if (rectangles.Count == 0)
				{
					rectangles.Add(new System.Drawing.RectangleF(0f, 0f, mat.Width, mat.Height));
					rectangleTypeList.Add("AllView");
				}
				else if (rectangles.Count > 0 && rectangles.Count != 1)
				{
					// When there are several views, any view anchored at (0,0) with a non-zero
					// size is removed together with its type entry. FirstOrDefault yields an empty
					// RectangleF when nothing matches, and the size test then skips the removal.
					System.Drawing.RectangleF rectangleF = (from m in rectangles
						where m.X == 0f && m.Y == 0f
						select m).FirstOrDefault();
					if (rectangleF.Width != 0f && rectangleF.Height != 0f)
					{
						int index = rectangles.IndexOf(rectangleF);
						rectangles.Remove(rectangleF);
						rectangleTypeList.RemoveAt(index);
					}
				}
				// Clearing first means each rebuild replaces the rows instead of appending to
				// them.
				resultBody.Clear();
				double pxPerUnit = porositysStandard.globalSettings.pxPerUnit;
				// This instance exists only to reach the private rounding helper, which a nested
				// class may call.
				MethodOfVM50093 methodOfVM = new MethodOfVM50093();
				for (int i = 0; i < rectangles.Count; i++)
				{
					// Only views with both width and height zero are skipped. Names still use i,
					// so view numbers can have gaps.
					if (rectangles[i].Width == 0f && rectangles[i].Height == 0f)
					{
						continue;
					}
					List<string> list = new List<string>();
					AnalysisResult.FieldOfView fieldOfView = new AnalysisResult.FieldOfView();
					fieldOfView.name = "view" + (i + 1);
					fieldOfView.rectangle = rectangles[i];
					AnalysisResult.FieldOfView key = fieldOfView;
					resultBody.Add(key, list);
					object obj = rectangleTypeList[i].ToString();
					// The view's own filtering method narrows the pores to this view before the
					// size filters run.
					List<PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.Porositys> porosityList_ = key.effectiveFilteringporosity(porositys);
					if (porosityConfig != null)
					{
						// Each bound applies only when it is positive, and both bounds are
						// inclusive.
						if (porosityConfig.maxDiameter > 0.0)
						{
							porosityList_ = porosityList_.FindAll((PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.Porositys m) => m.diameter <= porosityConfig.maxDiameter);
						}
						if (porosityConfig.minDiameter > 0.0)
						{
							porosityList_ = porosityList_.FindAll((PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.Porositys m) => m.diameter >= porosityConfig.minDiameter);
						}
					}
					double num = ((porosityList_ == null || porosityList_.Count == 0) ? 0.0 : porosityList_.Sum((PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.Porositys m) => m.area));
					double num2 = 0.0;
					object obj2 = obj;
					string text = obj2 as string;
					if (text != null)
					{
						switch (text)
						{
						case "ViewOval":
							// Width and height are halved to give the semi-axes, as in the
							// circle case.
							num2 = Math.PI * ((double)rectangles[i].Width * (double)rectangles[i].Height * 0.25) * pxPerUnit * pxPerUnit;
							break;
						// For example, a 100×100 view with pxPerUnit 0.5 gives π×2500×0.25 ≈
						// 1963.5.
						case "ViewCircle":
							num2 = Math.PI * ((double)rectangles[i].Width * (double)rectangles[i].Height * 0.25) * pxPerUnit * pxPerUnit;
							break;
						case "ViewRectangle":
							num2 = (double)rectangles[i].Width * (double)rectangles[i].Height * pxPerUnit * pxPerUnit;
							break;
						case "ViewTriangle":
							num2 = 0.5 * (double)rectangles[i].Width * (double)rectangles[i].Height * pxPerUnit * pxPerUnit;
							break;
						case "ViewSquare":
							num2 = (double)rectangles[i].Width * (double)rectangles[i].Height * pxPerUnit * pxPerUnit;
							break;
						case "ViewRectangleEx":
						case "ViewTriangleEx":
						case "ViewPolygon":
							// Adds one per whole step in each dimension, so fractional sizes round
							// up. A 10.5×4 box counts 11×4=44 before scaling.
							for (int j = 0; j < rectangles[i].Height; j++)
							{
								for (int k = 0; k < rectangles[i].Width; k++)
								{
									num2 += 1.0;
								}
							}
							num2 = num2 * pxPerUnit * pxPerUnit;
							break;
						case "AllView":
							num2 = (double)rectangles[i].Width * (double)rectangles[i].Height * pxPerUnit * pxPerUnit;
							break;
						}
					}
					// An unmatched type string leaves num2 at 0, which gives Infinity or NaN, and
					// rounding turns that into 0. Math.Round already yields a whole number here;
					// for example, 12.6 of 400 gives 3.15, which becomes 3.
					double num3 = methodOfVM.rounding(Math.Round(num * 100.0 / num2));
					double num4 = ((porosityList_ == null || porosityList_.Count == 0) ? 0.0 : porosityList_.Max((PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.Porositys m) => m.area));
					double num5 = ((porosityList_ == null || porosityList_.Count == 0) ? 0.0 : porosityList_.Min((PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.Porositys m) => m.area));
					double num6 = ((porosityList_ == null || porosityList_.Count == 0) ? 0.0 : porosityList_.Max((PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.Porositys m) => m.MinimumCaliperDiameter));
					double num7 = ((porosityList_ == null || porosityList_.Count == 0) ? 0.0 : porosityList_.Min((PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.Porositys m) => m.MinimumCaliperDiameter));
					double num8 = 0.0;
					if (porosityConfig != null)
					{
						// Any diameterType other than 1 replaces the caliper values with
						// equivalent-circle diameters, 2√(A/π); an area of 78.54 gives 10.
						if (porosityConfig.diameterType != 1)
						{
							num6 = Math.Pow(num4 / Math.PI, 0.5) * 2.0;
							num7 = Math.Pow(num5 / Math.PI, 0.5) * 2.0;
						}
						// Convert.ToInt32 rounds half to even. A factor of 3 and a smallest
						// diameter of 4.2 give 12.6, which becomes 13.
						num8 = Convert.ToInt32(num7 * porosityConfig.distanceFactor);
					}
					// A suffix appears only when the config exists and its flag is set. Ø is the
					// largest diameter as an integer, U is the smallest to one decimal, and Rz is
					// roughSurface as stored.
					string text2 = ((porosityConfig != null && porosityConfig.diameter) ? string.Format("/Ø{0}", Convert.ToInt32(num6)) : "");
					string text3 = ((porosityConfig != null && porosityConfig.minDistanceA) ? string.Format("/A{0}", num8) : "");
					string text4 = ((porosityConfig != null && porosityConfig.minDiameterU) ? string.Format("/U{0}", Math.Round(num7, 1)) : "");
					string text5 = ((porosityConfig != null && porosityConfig.surfaceRz) ? string.Format("/Rz{0}", porosityConfig.roughSurface) : "");
					string item = string.Format("PV6093-%{0}{1}{2}{3}{4}", num3, text2, text3, text4, text5);
					// The row order here must match getDedicatedResultHead and the indexes read in
					// buildResultConclusion.
					list.Add(num.ToString());
					list.Add(num2.ToString());
					list.Add(num3.ToString());
					list.Add(porosityList_.Count.ToString());
					list.Add(num4.ToString());
					list.Add(num6.ToString());
					list.Add(num7.ToString());
					list.Add(item);
				}
			}

			public override List<string> getDedicatedResultHead()
			{
				return new List<string> { "孔隙面积", "视场面积", "孔隙率", "孔隙个数", "最大面积", "最大直径", "最小直径", "级别" };
			}

			/// <summary>
			/// Always returns 0, whatever type and value are passed.
			/// </summary>
			public override double ratingporosity(string type, double value)
			{
				return 0.0;
			}
		}

		/// <summary>
		/// Builds the standard with the given scale and names the template resource and file; the
		/// parameterless constructor leaves these unset.
		/// </summary>
		public MethodOfVM50093(double pxPerUnit)
		{
			porositysStandard = new PV6093(pxPerUnit);
			resourcesName = "Template.Manager.item3.Porosity_VM50093";
			fileName = "VM50093(孔隙率)";
		}

		public MethodOfVM50093()
		{
		}

		public override AnalysisResult GetAnalysisResult()
		{
			return new PV6093MethodAResult();
		}

		/// <summary>
		/// Sums pore and view areas over every view of every result, takes the largest of the
		/// per-view maximum diameters and the smallest of the per-view minimum diameters, and
		/// formats one grade. Without a config, it returns a single empty string.
		/// </summary>
		public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults, PaintDotNet.Base.DedicatedAnalysis.Porosity.Model.PorosityConfig porosityConfig)
		{
			List<string> list = new List<string>();
			if (porosityConfig != null)
			{
				double maxDiameter = 0.0;
				double minDiameter = 0.0;
				double minDistance = 0.0;
				double poreArea = 0.0;
				double viewArea = 0.0;
				int count = 0;
				foreach (AnalysisResult analysisResult in analysisResults)
				{
					foreach (AnalysisResult.FieldOfView key in analysisResult.resultBody.Keys)
					{
						List<string> values = analysisResult.resultBody[key];
						// Empty cells count as 0, and any other text must parse as a number.
						double area = ((values[0] == "") ? 0.0 : Convert.ToDouble(values[0]));
						double fieldArea = ((values[1] == "") ? 0.0 : Convert.ToDouble(values[1]));
						double viewMaxDiameter = ((values[5] == "") ? 0.0 : Convert.ToDouble(values[5]));
						double viewMinDiameter = ((values[6] == "") ? 0.0 : Convert.ToDouble(values[6]));
						poreArea += area;
						viewArea += fieldArea;
						maxDiameter = ((maxDiameter >= viewMaxDiameter) ? maxDiameter : viewMaxDiameter);
						// The first view seeds the smallest diameter, so its starting value of 0
						// is never compared.
						if (count == 0)
						{
							minDiameter = viewMinDiameter;
						}
						else
						{
							minDiameter = ((minDiameter <= viewMinDiameter) ? minDiameter : viewMinDiameter);
						}
						count++;
					}
				}
				minDistance = Convert.ToInt32(porosityConfig.distanceFactor * minDiameter);
				// A total view area of 0 gives NaN or Infinity, which rounding turns into 0.
				double percent = rounding(Math.Round(poreArea * 100.0 / viewArea));
				// The percentage is capped: 7 with a maxPorosityPercent of 5 reports 5.
				double porosity = ((percent < porosityConfig.maxPorosityPercent) ? percent : porosityConfig.maxPorosityPercent);
				string text = (porosityConfig.diameter ? string.Format("/Ø{0}", Convert.ToInt32(maxDiameter)) : "");
				string text2 = (porosityConfig.minDistanceA ? string.Format("/A{0}", minDistance) : "");
				string text3 = (porosityConfig.minDiameterU ? string.Format("/U{0}", Math.Round(minDiameter, 1)) : "");
				string text4 = (porosityConfig.surfaceRz ? string.Format("/Rz{0}", porosityConfig.roughSurface) : "");
				string item = string.Format("PV6093-%{0}{1}{2}{3}{4}", porosity, text, text2, text3, text4);
				list.Add(item);
			}
			else
			{
				list.Add("");
			}
			return list;
		}

		public override List<string> getResultConclusionHead()
		{
			return new List<string> { "级别" };
		}

		/// <summary>
		/// Rounds by the first decimal digit only. A digit of 0–4 truncates (3.47 becomes 3), 6 or
		/// more rounds up (3.62 becomes 4), and exactly 5 leaves the value unchanged (3.55 stays
		/// 3.55). Negative values give a negative digit and are also returned unchanged.
		/// </summary>
		private double rounding(double num)
		{
			if (double.IsNaN(num) || double.IsInfinity(num))
			{
				return 0.0;
			}
			int num2 = (int)((num - (int)num) * 10.0);
			if (num2 >= 0 && num2 <= 4)
			{
				num = (int)num;
			}
			else if (num2 >= 6)
			{
				num = (int)num + 1;
			}
			return num;
		}
	}
}
