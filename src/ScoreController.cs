/*
 * Keeps the level score and drives the score text, the progress bar, the star animations and the
 * floating point popups. Initialize must run first: it loads the game parameters and task
 * thresholds that the Score setter reads, then resets the score to zero. Each change of Score
 * checks for star thresholds crossed, tweens the displayed number and, for positive values,
 * advances the progress bar. Points from items scored at nearly the same spot are merged into one
 * popup taken from the digits pool and returned to it when the popup ends.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using Zenject;

using UnityEngine;

public class ScoreController : IScoreController, IInitializable {

    private readonly ScoreView _view;
    private readonly ScoreDigitsPool _digitsFactory;
    private readonly FieldGenerator _fieldGenerator;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private int _score;
    private TaskData _task;
    private bool _isMaxProgressBar;
    private GameParams _gameParams;

    private List<ValueData> _valuesData = new List<ValueData>();

    public ScoreController(ScoreView view, ScoreDigitsPool digitsFactory, FieldGenerator fieldGenerator, SceneParamsRepository sceneParamsRepository)
    {
        _view = view;
        _digitsFactory = digitsFactory;
        _fieldGenerator = fieldGenerator;
        _sceneParamsRepository = sceneParamsRepository;
    }

    public void Initialize()
    {
        _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        _view.NormalLevelGroup.SetActive(_gameParams.LevelType == LevelType.Normal);
        _task = _fieldGenerator.LevelData.Task;
        Score = 0;
    }

    public int Score
    {
        get { return _score; }
        set {
            // This runs before _score is assigned, because it compares the old score with the new
            // one to detect a threshold being crossed.
            TryToAnimateStars(value);
            _score = value;
            // The tween starts from the number currently shown in the text, so a change made
            // mid-animation continues from the visible value.
            DOTween.To(()=> ScoreView, x=> ScoreView = x, _score, 0.3f).SetEase(Ease.OutCubic);
            if (value > 0) {
                AnimateProgressBar();
            }
        }
    }

    public void AddPointsForItem(BaseItem item)
    {
        int data = GetPointsForItem(item);
        Score += data;
        // Zero-point items still update the score, but they show no popup.
        if (data == 0)
        {
            return;
        }
        SavePointsForPositionAndStartAnimation(data, item);
    }

    public void AddPointsForMove()
    {
        // Each leftover move is worth 5000 points.
        int data = 5000;
        Score += data;
    }

    private int ScoreView
    {
        get { return int.Parse(_view.ScoreText.Text); }
        set { _view.ScoreText.SetText(value.ToString()); }
    }

    #region digits animation

    private void SavePointsForPositionAndStartAnimation(int points, BaseItem item)
    {
        // Positions within 5 units on both x and y share one pending entry. Example: two tiles
        // worth 10 each at the same spot show a single +20.
        ValueData valueData = _valuesData.FirstOrDefault(c => IsCombine(item.transform.position, c.Position));
        if (valueData != null)
        {
            valueData.Value += points;
        }
        else
        {
            _valuesData.Add(new ValueData {Position = item.transform.position, Value = points});
            _view.StartCoroutine(WaitAndStartDigitsAnimation(_valuesData[_valuesData.Count - 1]));
        }
    }

    private IEnumerator WaitAndStartDigitsAnimation(ValueData valueData)
    {
        // The short wait lets items scored in the same burst add into this entry before the popup
        // reads its value.
        yield return new WaitForSeconds(0.01f);
        ScoreDigits digits = _digitsFactory.GetInstance();
        digits.transform.position = valueData.Position.AddZ(-70);
        digits.SetDataAndAnimate(valueData.Value, OnDigitsAnimationFinished);
        // The entry is removed once shown, so later points at that spot start a new popup.
        _valuesData.Remove(valueData);
    }

    private bool IsCombine(Vector3 itemPosition, Vector3 position)
    {
        Vector3 itemCombine = itemPosition - position;
        return Mathf.Abs(itemCombine.x) < 5 && Mathf.Abs(itemCombine.y) < 5;
    }

    [Serializable]
    private class ValueData
    {
        public Vector3 Position;
        public int Value;
    }

    #endregion

    #region progress bar

    /// <summary>
    /// In normal levels the bar fills across three segments, each scaled against its own threshold.
    /// Example: with Bronze at 1000, a score of 500 gives half of BronzeProgressBarLength. Other
    /// level types use only the bronze threshold, scaled to the gold length. Once the top is
    /// reached, _isMaxProgressBar latches and later calls do nothing.
    /// </summary>
    private void AnimateProgressBar()
    {
        if (_isMaxProgressBar)
        {
            return;
        }

        float progressBarValue = 0;
        if (_gameParams.LevelType == LevelType.Normal)
        {
            if (_score < _task.Bronze)
            {
                progressBarValue = ((float) _score / _task.Bronze) * _view.BronzeProgressBarLength;
            } else if (_score < _task.Silver)
            {
                progressBarValue = ((float) _score / _task.Silver) * _view.SilverProgressBarLength;
            } else if (_score < _task.Gold)
            {
                progressBarValue = ((float) _score / _task.Gold) * _view.GoldProgressBarLength;
            } else if (Score >= _task.Gold)
            {
                progressBarValue = _view.GoldProgressBarLength;
                _isMaxProgressBar = true;
            }
        }
        else
        {
            if (_score < _task.Bronze)
            {
                progressBarValue = ((float)_score / _task.Bronze) * _view.GoldProgressBarLength;
            }
            else
            {
                progressBarValue = _view.GoldProgressBarLength;
                _isMaxProgressBar = true;
            }
        }
        // The bar never moves below the empty position of the mask.
        progressBarValue = Mathf.Max(progressBarValue, _view.MaskXEmpty);
        _view.Mask.transform.DOLocalMoveX(progressBarValue, 0.3f).SetEase(Ease.InOutCubic);
    }

    #endregion

    #region stars animation

    /// <summary>
    /// A single jump in score can cross several thresholds, which plays several stars at once.
    /// Non-normal levels only play the gold star, at the bronze threshold.
    /// </summary>
    private void TryToAnimateStars(int newScore)
    {
        if (_gameParams.LevelType == LevelType.Normal)
        {
            if (_score < _task.Bronze && newScore >= _task.Bronze)
            {
                _view.BronzeStarAnimator.Play("ScoreStar");
            }
            if (_score < _task.Silver && newScore >= _task.Silver)
            {
                _view.SilverStarAnimator.Play("ScoreStar");
            }
            if (_score < _task.Gold && newScore >= _task.Gold)
            {
                _view.GoldStarAnimator.Play("ScoreStar");
            }
        }
        else
        {
            if (_score < _task.Bronze && newScore >= _task.Bronze)
            {
                _view.GoldStarAnimator.Play("ScoreStar");
            }
        }
    }

    #endregion

    #region digits factory

    private void OnDigitsAnimationFinished(ScoreDigits digits)
    {
        _digitsFactory.ReleaseInstance(digits);
    }

    #endregion

    #region get score by item type

    /// <summary>
    /// Example: a Simple tile gives 10, while a LongHorizontal tile gives 100. A cat that is
    /// neither Silver nor Gold, and any unlisted type, falls through to 0; only the unlisted type
    /// logs an error.
    /// </summary>
    private int GetPointsForItem(BaseItem item)
    {
        switch (item.ItemType)
        {
            case ItemType.Tile:
                ISuperable superable = item.GetSuperableProperty();
                return GetPointsForSuperType(superable.SuperType, 10);
            case ItemType.Cat:
                Cat cat = item as Cat;
                switch (cat.CatData.CatType)
                {
                    case CatType.Silver:
                        return 500;
                    case CatType.Gold:
                        return 1000;
                }

                break;
            case ItemType.Chest:
                return 0;
            case ItemType.Plate:
                return 1000;
            case ItemType.Owl:
                superable = item.GetSuperableProperty();
                return GetPointsForSuperType(superable.SuperType, 1000);
            case ItemType.DownItem:
                return 5000;
            case ItemType.Totem:
                return 5000;
            case ItemType.Bug:
                return 2000;
            case ItemType.Rune:
                return 1000;
            case ItemType.Bomb:
                superable = item.GetSuperableProperty();
                return GetPointsForSuperType(superable.SuperType, 500);
            case ItemType.Spirit:
                return 3000;
            case ItemType.Medallion:
                return 200;
            case ItemType.Sand:
                return 200;
            case ItemType.Clover:
                return 100;
            case ItemType.Parrot:
                return 2000;
            default:
                Debug.LogError("No implementation for "+ item.ItemType);
                break;
        }
        return 0;
    }

    /// <summary>
    /// Long and cross types share a flat 100, SuperLong gives 500, and any other super type gives
    /// 0.
    /// </summary>
    private int GetPointsForSuperType(SuperType superType, int pointsForSimpleSuperType)
    {
        switch (superType)
        {
            case SuperType.Simple:
                return pointsForSimpleSuperType;
            case SuperType.LongHorizontal:
            case SuperType.LongVertical:
            case SuperType.Cross:
                return 100;
            case SuperType.SuperLong:
                return 500;
        }
        return 0;
    }

    #endregion
}
