/*
 * Attaches a fixed lower-bound value to a field, through Unity's property attribute base.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
	public sealed class MinAttribute : PropertyAttribute
	{
		public readonly float min;

		public MinAttribute (float min)
		{
			this.min = min;
		}
	}
}
