/*
 * Plays a staggered loading animation across a list of Animation components, and can stop and
 * reset them. Show(true) also activates the object. Show(false) deactivates it and returns every
 * animated object to its local origin.
 */
using UnityEngine;
using System.Collections.Generic;
using Language;

public class LoadingAnimator : MonoBehaviour 
{
	[SerializeField]
	private Color _fontOutlineColor;

	[SerializeField]
	private List<Animation> _animations = new List<Animation> ();

	public void Show(bool value)
	{
		gameObject.SetActive(value);

		if (false == value)
		{
			StopAllCoroutines();

			foreach (Animation animation in _animations)
			{
				animation.Stop();
				animation.gameObject.transform.localPosition = Vector3.zero;
			}
			return;
		}

		float time = 0f;
		foreach ( Animation animation in _animations )
		{
			// Each clip starts 0.05 s further into "LoadingAnimation" than the previous one: the
			// first at 0, the third at 0.10, giving a wave.
			animation["LoadingAnimation"].time = time;
			animation.Play("LoadingAnimation");
			time += 0.05f;
		}
	}

	[ContextMenu("Set outline color")]
	void SetOutlineColor()
	{
		foreach ( Animation animation in _animations )
		{
			// Assumes every animated object carries a TextMeshController.
			TextMeshController tmpController = animation.GetComponent<TextMeshController>();
			tmpController.EffectColor = _fontOutlineColor;
			tmpController.RefreshEffectColor();
		}
	}
}
