/*
 * Attribute that attaches a height, which only its constructor can set.
 */
using System;

namespace SELTARIX.Core.Enums
{
	public class FrameSizeAttribute : Attribute
	{
		public int Height { get;private set; }
		public FrameSizeAttribute(int height) {
			Height = height;
		}
	}
}
