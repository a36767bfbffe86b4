using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeUI: MonoBehaviour
{
	private void Start()
	{
		// Waits 1 s, then raises alpha to 1 over 2 s. A CanvasGroup is required.
		base.Invoke("Fade", 1f);
	}

	public void Fade()
	{
		base.StartCoroutine(this.DoFade());
	}

	private IEnumerator DoFade()
	{
		CanvasGroup CG = base.GetComponent<CanvasGroup>();
		while (CG.alpha < 1f)
		{
			CG.alpha += Time.deltaTime / 2f;
			yield return null;
		}
		// Input is enabled only once fully visible.
		CG.interactable = true;
		yield return null;
		yield break;
	}

	private void Update()
	{
		
	}
}
