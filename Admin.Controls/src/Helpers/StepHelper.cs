using System;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
	/// <summary>
	/// Implements static methods to calculate steps.
	/// </summary>
	public static class StepHelper
	{
		private static readonly List<double> _numericSteps = new List<double>() {1.0, 2.0, 5.0, 10.0};

		/// <summary>
		/// Calculates the step width.
		/// </summary>
	 /// <param name="initialStep">The initial steps</param>
		/// <returns></returns>
		public static double CalcStep(double initialStep)
		{
			//Find Multiplicator for normalisation
			double multiplicator = Math.Floor(Math.Log10(initialStep)); //Log10 for decimal
			//Normalise to 1..10
			initialStep = initialStep * Math.Pow(10, -multiplicator);
			// Example: 37 gives multiplicator 1 and normalizes to 3.7; the list step is 5, which
			// becomes 50 and then 50 / 20 = 2.5, truncated to 2.
			double step = FindStepInList(initialStep, _numericSteps);
			//De-Normalise Step
			step = step * Math.Pow(10, multiplicator);
			// Truncation can give 0, so the result is never less than 1.
			return Math.Max(1, (int)((step == 0 ? 1 : step) / 20.0));
		}

		private static double FindStepInList(double initialStep, List<double> numericSteps)
		{
			double step = 1.0;
			foreach (double tick in numericSteps)
			{
				// Takes the first tick not below the value. A normalized value lies in [1, 10), so
				// a tick is always found.
				if (initialStep > tick)
					continue;

				step = tick;
				break;
			}
			return step;
		}
	}
}
