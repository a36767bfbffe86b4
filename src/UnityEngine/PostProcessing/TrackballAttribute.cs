/*
 * Tags a field with a method name string, kept read-only after construction.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
	public sealed class TrackballAttribute : PropertyAttribute
	{
		public readonly string method;

		public TrackballAttribute (string method)
		{
			this.method = method;
		}
	}
}
