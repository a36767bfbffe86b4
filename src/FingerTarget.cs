/*
 * Declares Start, Update and OnMouseDrag handlers with empty bodies.
 */
using UnityEngine;

public class FingerTarget: MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnMouseDrag()
	{
		
	}
}
