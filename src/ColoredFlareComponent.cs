/*
 * Plays a one-shot flare whose clip is chosen by the item's current color, read from its
 * IColorComponent. Flare does nothing for colors outside the available list. Otherwise the
 * animator is shown, restarted, and hidden again when its clip completes. Initialize must run
 * before Flare.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ColoredFlareComponent : MonoBehaviour, IFlareComponent
{
    [SerializeField] private tk2dSpriteAnimator _animator;

    [SerializeField] private List<ColorAnimationData> _colorAnimationsData = new List<ColorAnimationData>();
    [SerializeField] private List<ItemColor> _availableColors = new List<ItemColor>();

    private IColorComponent _colorComponent;
    private bool _isFlare;

    #region Public Methods

    public void Flare()
    {
        if (_isFlare || !_availableColors.Contains(_colorComponent.Color))
        {
            return;
        }

        _isFlare = false;
        _animator.gameObject.SetActive(true);
        var animationName = GetColoredAnimationName();
        // Stopping first restarts the clip from its beginning.
        _animator.Stop();
        _animator.Play(animationName);
    }

    public void Initialize()
    {
        _colorComponent = gameObject.GetInterface<IColorComponent>();
        _animator.AnimationCompleted = OnAnimationCompleted;
    }

    #endregion

    #region Non-public Methods

    private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        OnDisable();
    }

    private string GetColoredAnimationName()
    {
        // Throws if an available color has no entry in this table, because FirstOrDefault returns
        // null.
        return _colorAnimationsData.FirstOrDefault(c => c.Color == _colorComponent.Color).AnimationName;
    }

    private void OnDisable()
    {
        _isFlare = false;
        _animator.gameObject.SetActive(false);
    }

    #endregion

    #region Inner classes

    [Serializable]
    private class ColorAnimationData
    {
        public ItemColor Color;
        public string AnimationName;
    }

    #endregion
}
