/*
 * DOTween extension methods that fade objects: tint fades tween the _TintColor property of the
 * object's Renderer material and need a Renderer on the object, while FadeIn tweens only a tk2d
 * sprite's alpha. Tint fade-in activates an inactive object; fade-out leaves it active and hands
 * completion to the optional callback.
 */
using DG.Tweening;
using UnityEngine;

public static class FadeController
{
	public static void TintColorFadeIn(this GameObject obj, float duration)
	{
		obj.TintColorFadeIn(duration, new Color(0f, 0f, 0f, 0.3f));
	}

	public static void TintColorFadeIn(this GameObject obj, float duration, Color targetColor, Ease ease = Ease.Linear)
	{
		if (!obj.activeSelf)
			obj.SetActive(true);
		Renderer renderer = obj.GetComponent<Renderer>();
		renderer.material.DOColor(targetColor, "_TintColor", duration).SetEase(ease);
	}

	public static void TintColorFadeOut(this GameObject obj, float duration, TweenCallback callback = null)
	{
		Renderer renderer = obj.GetComponent<Renderer>();
		renderer.material.DOColor(new Color(0f, 0f, 0f, 0f), "_TintColor", duration).SetEase(Ease.Linear).OnComplete(callback);
	}

	public static void FadeIn(this tk2dSprite obj, float duration, float alpha, Ease ease = Ease.Linear)
	{
		DOTween.ToAlpha(() => obj.color,
			delegate(Color c) { obj.color = c; },
			alpha, duration).SetEase(ease);
	}
}
