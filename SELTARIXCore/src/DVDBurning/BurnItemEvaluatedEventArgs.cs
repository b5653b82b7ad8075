/*
 * Event arguments that carry one double, EveluatedLength, for a burn item.
 */
using System;

namespace SELTARIX.Core.DVDBurning
{
	public class BurnItemEvaluatedEventArgs : EventArgs
	{
		public double EveluatedLength { get; set; }
	}
}
