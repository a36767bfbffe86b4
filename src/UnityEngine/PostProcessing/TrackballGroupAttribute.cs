using UnityEngine;

namespace UnityEngine.PostProcessing
{
	/// <summary>
	/// Marker property attribute that holds no data, so only its presence counts.
	/// </summary>
	public sealed class TrackballGroupAttribute : PropertyAttribute
	{
	}
}
