/*
 * Plays the level intro animation with DOTween. On Zenject initialization it shrinks the task,
 * score, windrose and bonus elements to zero scale or moves them to offset start positions.
 * AnimationCoroutine later tweens them back in a staggered sequence, hosting every coroutine on
 * the view. The four panel coroutines are started 0.1 s apart and never awaited; only the
 * field-cell appearance and the optional bag pop-in are yielded on. Initialize must run before
 * AnimationCoroutine, because the tweens assume that collapsed starting state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;

using Zenject;

public class FieldAnimationsController : IFieldAnimationsController, IInitializable
{
    /// <summary>
    /// Supplies the transforms being animated and is the MonoBehaviour that runs every coroutine
    /// started here.
    /// </summary>
    private readonly FieldAnimationsView _view;
    /// <summary>
    /// Its Cells grid is read at indices 0..8 in both dimensions, so the field must be at least
    /// 9x9.
    /// </summary>
    private readonly Field _field;
    private readonly GameView _gameView;
    /// <summary>
    /// Provides the LevelData.Bags flags and the bag objects that pop in after the field.
    /// </summary>
    private readonly FieldGenerator _fieldGenerator;

    public FieldAnimationsController(FieldAnimationsView view, Field field, GameView gameView, FieldGenerator fieldGenerator)
    {
        _view = view;
        _field = field;
        _gameView = gameView;
        _fieldGenerator = fieldGenerator;
    }

    /// <summary>
    /// Zenject calls this at startup, so the panels are already collapsed before AnimationCoroutine
    /// is yielded on.
    /// </summary>
    public void Initialize()
    {
        InitializeTransforms();
    }

    /// <summary>
    /// Panel coroutines are fired with 0.1 s gaps and keep running in parallel. After the field
    /// stage and optional bags, a final 0.3 s wait ends the sequence.
    /// </summary>
    public IEnumerator AnimationCoroutine()
    {
        _view.StartCoroutine(TaskPanelAnimationCoroutine());
        yield return new WaitForSeconds(0.1f);
        _view.StartCoroutine(ScorePanelAnimationCoroutine());
        yield return new WaitForSeconds(0.1f);
        _view.StartCoroutine(WindroseAnimationCoroutine());
        yield return new WaitForSeconds(0.1f);
        _view.StartCoroutine(BonusesAnimationCoroutine());
        yield return new WaitForSeconds(0.1f);
        // The field coroutine only schedules delayed tweens and finishes at once, so cells are
        // still appearing when this yield returns.
        yield return _view.StartCoroutine(FieldAppearanceAnimationCoroutine());
        yield return new WaitForSeconds(0.1f);
        // Bags animate only when at least one entry in LevelData.Bags is true.
        if (_fieldGenerator.LevelData.Bags.Contains(true))
        {
            yield return _view.StartCoroutine(AnimationBagsCoroutine());
        }
        yield return new WaitForSeconds(0.3f);
    }

    private IEnumerator AnimationBagsCoroutine()
    {
        // Bag starts are 0.02 s apart. InitializeTransforms does not zero the bags' scale, so this
        // tween grows them only if they begin smaller.
        foreach (GameObject bag in _fieldGenerator.Bags.Item)
        {
            bag.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.02f);
        }
    }

    private void InitializeTransforms()
    {
        //task panel
        _view.FirstTask.localScale = Vector3.zero;
        _view.FirstTaskCount.localScale = Vector3.zero;
        _view.SecondTask.localScale = Vector3.zero;
        _view.SecondTaskCount.localScale = Vector3.zero;
        _view.ThirdTask.localScale = Vector3.zero;
        _view.ThirdTaskCount.localScale = Vector3.zero;

        //score panel
        _view.ScorePane.localScale = Vector3.zero;
        // The mask starts at local X 220; ScorePanelAnimationCoroutine slides it to 5.
        _view.MaskForScorePane.localPosition = new Vector3(220f, 0f, -4f);
        _view.ScoreText.localScale = Vector3.zero;
        _view.FirstScoreStar.localScale = Vector3.zero;
        _view.SecondScoreStar.localScale = Vector3.zero;
        _view.ThirdScoreStar.localScale = Vector3.zero;

        //windrose
        _view.WindroseMain.localScale = Vector3.zero;
        // Both windrose layers start turned -45 degrees so that tweening them back to zero
        // rotation spins them while they grow.
        _view.WindroseMain.rotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
        _view.WindroseBack.localScale = Vector3.zero;
        _view.WindroseBack.rotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
        _view.MovesCount.localScale = Vector3.zero;
        
        //bonuses
        _view.FirstBonus.localPosition = _view.FirstBonus.localPosition.SetY(-115f);
        _view.SecondBonus.localPosition = _view.SecondBonus.localPosition.SetY(-115f);
        _view.ThirdBonus.localPosition = _view.ThirdBonus.localPosition.SetY(-115f);
    }

    /// <summary>
    /// Icons pop first, then counts, 0.04 s apart, so the sixth tween starts at 0.2 s. OutBack
    /// overshoots scale 1 slightly before settling.
    /// </summary>
    private IEnumerator TaskPanelAnimationCoroutine()
    {
        var pause = 0.04f;
        var duration = 0.4f;
        _view.FirstTask.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        _view.SecondTask.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        _view.ThirdTask.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        _view.FirstTaskCount.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        _view.SecondTaskCount.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        _view.ThirdTaskCount.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
    }

    private IEnumerator ScorePanelAnimationCoroutine()
    {
        var pause = 0.04f;
        var duration = 0.4f;
        _view.ScorePane.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        _view.ScoreText.DOScale(1f, duration).SetEase(Ease.OutBack);
        // The doubled pause leaves a 0.08 s gap between the score text and the first star.
        yield return new WaitForSeconds(pause * 2f);
        _view.FirstScoreStar.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        _view.SecondScoreStar.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        _view.ThirdScoreStar.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
        // The mask moves from X 220 to 5 over 0.8 s, twice the panel's usual duration.
        _view.MaskForScorePane.DOLocalMoveX(5f, duration * 2f).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(pause);
    }

    private IEnumerator WindroseAnimationCoroutine()
    {
        var pause = 0.04f;
        var duration = 0.4f;
        _view.WindroseMain.DOScale(1f, duration).SetEase(Ease.OutCubic);
        _view.WindroseMain.DORotate(Vector3.zero, duration).SetEase(Ease.OutCubic);
        _view.WindroseBack.DOScale(1f, duration).SetEase(Ease.OutCubic);
        // Unlike the main layer's default rotate mode, FastBeyond360 lets this tween travel past a
        // half turn, so the two layers need not take the same path to zero.
        _view.WindroseBack.DORotate(Vector3.zero, duration, RotateMode.FastBeyond360).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(pause);
        _view.MovesCount.DOScale(1f, duration).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(pause);
    }

    private IEnumerator BonusesAnimationCoroutine()
    {
        // The bonuses use a longer 0.1 s stagger than the other panels.
        var pause = 0.1f;
        var duration = 0.4f;
        _view.FirstBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(pause);
        _view.SecondBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(pause);
        _view.ThirdBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(pause);
    }

    private IEnumerator FieldAppearanceAnimationCoroutine()
    {
        var field = _field.Cells;
        // Random.Range with int bounds excludes the maximum, so the index covers every enum name.
        // A value matching none of the four cases schedules no cell tweens.
        var fieldAppearanceType = (FieldAppearanceType)UnityEngine.Random.Range(0, Enum.GetNames(typeof(FieldAppearanceType)).Length);
        var pauseBetweenCells = 0.008f;
        int counter = 0;
        switch (fieldAppearanceType)
        {
            // Runs through every j for i = 0, then i = 1, and so on. Holes are skipped without
            // advancing counter, so the timing has no gaps; 81 solid cells give a last delay of 80
            // × 0.008 = 0.64 s.
            case FieldAppearanceType.Vertical:
                for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 9; j++)
                    {
                        if (field[i, j].IsAnyHole())
                        {
                            continue;
                        }
                        AnimateAppearance(i, j, counter * pauseBetweenCells);
                        counter++;
                    }
                }
                break;
            // Same timing as Vertical, but with i varying fastest.
            case FieldAppearanceType.Horizontal:
                for (int j = 0; j < 9; j++)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        if (field[i, j].IsAnyHole())
                        {
                            continue;
                        }
                        AnimateAppearance(i, j, counter * pauseBetweenCells);
                        counter++;
                    }
                }
                break;
            case FieldAppearanceType.Random:
                var coords = new List<ItemCoords>();
                for (int j = 0; j < 9; j++)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        if (field[i, j].IsAnyHole())
                        {
                            continue;
                        }
                        coords.Add(new ItemCoords(i, j));
                    }
                }
                // Sorting by fresh Guid keys shuffles the collected coordinates before delays are
                // assigned.
                coords = coords.OrderBy(a => Guid.NewGuid()).ToList();
                foreach (var coord in coords)
                {
                    AnimateAppearance(coord.I, coord.J, counter * pauseBetweenCells);
                    counter++;
                }
                break;
            // Groups cells by anti-diagonals where i + j is constant, 17 lines in all. For
            // example, the line with sum 2 holds (2,0), (1,1) and (0,2).
            case FieldAppearanceType.Diagonal:
                var lines = new List<List<ItemCoords>>();
                for (int i = 0; i < 9; i++)
                {
                    lines.Add(new List<ItemCoords>());
                    for (int currentI = i, currentJ = 0; currentI >= 0 && currentJ < 9; currentI--, currentJ++)
                    {
                        if (!field[currentI, currentJ].IsAnyHole())
                        {
                            lines[i].Add(new ItemCoords(currentI, currentJ));
                        }
                    }
                }
                // Starting at i = 8 with j = 1..8 covers sums 9..16, the diagonals the first loop
                // could not reach.
                for (int j = 1; j < 9; j++)
                {
                    lines.Add(new List<ItemCoords>());
                    for (int currentI = 8, currentJ = j; currentJ < 9 && currentI >= 0; currentI--, currentJ++)
                    {
                        if (!field[currentI, currentJ].IsAnyHole())
                        {
                            lines[lines.Count - 1].Add(new ItemCoords(currentI, currentJ));
                        }
                    }
                }
                foreach (var line in lines)
                {
                    foreach (var coord in line)
                    {
                        AnimateAppearance(coord.I, coord.J, counter * pauseBetweenCells * 3f);
                    }
                    // Counter advances once per line, even for a line made only of holes. Every
                    // cell on a line shares one delay of counter × 0.024 s, so the last line
                    // starts at 0.384 s.
                    counter++;
                }
                break;
        }
        // Finishes immediately; the visible timing comes entirely from the tween delays set above.
        yield break;
    }

    private void AnimateAppearance(int i, int j, float delay)
    {
        // Background cells are indexed line j, then cell i, the reverse of the Cells[i, j] order.
        _gameView.BackgroundLines[j].Cells[i].transform.DOScale(1f, 0.2f).SetEase(Ease.OutCirc).SetDelay(delay);
        var cell = _field.Cells[i, j];
        if (cell.Substrate != null && !cell.IsUnderHidingBlocker())
        {
            // The substrate appears 0.15 s after its background and is skipped for cells under a
            // hiding blocker.
            cell.Substrate.transform.DOScale(1f, 0.2f).SetEase(Ease.OutCirc).SetDelay(0.15f + delay);
        }
        if (cell.Item != null)
        {
            cell.Item.AnimateAppearance(delay);
        }
        foreach (var blocker in cell.Blockers)
        {
            // Each blocker entry's Value receives the same delay as the cell's item.
            blocker.Value.AnimateAppearance(delay);
        }
    }
}
