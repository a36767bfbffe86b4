/*
 * One second after start, fades this object's CanvasGroup from its current alpha up to 1, taking
 * at most two seconds, and then makes it interactable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeUI: MonoBehaviour
{
	private void Start()
	{
		Invoke("Fade", 1f);
	}

	public void Fade()
	{
		StartCoroutine(this.DoFade());
	}

	private IEnumerator DoFade()
	{
		CanvasGroup group = GetComponent<CanvasGroup>();
		while (group.alpha < 1f)
		{
			group.alpha += Time.deltaTime / 2f;
			yield return null;
		}
		group.interactable = true;
		yield return null;
	}

	private void Update()
	{
		
	}
}
