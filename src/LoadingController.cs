/*
 * While enabled, shows only the loading animator whose language matches the current one and hides
 * the rest. It hides all of them when disabled, and re-applies the choice on language change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Language;

public class LoadingController : MonoBehaviour
{
	[Serializable]
	private class AnimatorData
	{
		public LangType Lang;
		public LoadingAnimator Animator;
	}

	[SerializeField]
	private List<AnimatorData> _animatorsData = new List<AnimatorData>();

	/// <summary>
	/// Guards OnLanguageChanged so a language switch while disabled does not show an animator.
	/// </summary>
	private bool _isEnabled;

	void Start()
	{
		LanguageController.OnLanguageChanged += OnLanguageChanged;
	}

	void OnEnable()
	{
		_isEnabled = true;

		_animatorsData.ForEach(c => c.Animator.Show(c.Lang == LanguageController.GetCurrentLanguage()));
	}

	void OnDisable()
	{
		_isEnabled = false;

		_animatorsData.ForEach(c => c.Animator.Show(false));
	}

	void OnLanguageChanged()
	{
		if (_isEnabled)
			OnEnable();
	}
}
