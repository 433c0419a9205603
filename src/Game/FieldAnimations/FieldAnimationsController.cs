/*
 * Plays the level-intro sequence. Initialize first collapses the HUD transforms: zero scale,
 * windrose rotated -45°, score mask and bonuses moved off their end positions. AnimationCoroutine
 * then starts the task, score, windrose and bonus coroutines on the view 0.1 s apart without
 * waiting for them to finish. Next it makes the board cells appear in a randomly chosen pattern
 * and, when the level has bags, waits for their pop-in. The start values set in Initialize must
 * match what the tweens expect, since each tween only animates toward an end value.
 */
using DG.Tweening;
using Game.Extensions;
using Game.Field;
using Game.Game;
using Game.Generation;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Game.FieldAnimations
{
    public class FieldAnimationsController : IInitializable, IFieldAnimationsController
    {
        private readonly BaseFieldAnimationsView _view;
        private readonly IFieldModel _fieldModel;
        private readonly GameView _gameView;
        private readonly FieldGenerator _fieldGenerator;

        public FieldAnimationsController(BaseFieldAnimationsView view, IFieldModel fieldModel, GameView gameView, FieldGenerator fieldGenerator)
        {
            _view = view;
            _fieldModel = fieldModel;
            _gameView = gameView;
            _fieldGenerator = fieldGenerator;
        }

        /// <summary>
        /// Must run before AnimationCoroutine, because every tween there assumes the collapsed
        /// start state.
        /// </summary>
        public void Initialize()
        {
            InitializeTransforms();
        }

        /// <summary>
        /// The panel and field steps overlap. Only the 0.1 s gaps, the bag coroutine and the final
        /// 0.3 s are waited on, so the caller resumes about 0.8 s plus the bag time after starting.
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

            FieldAppearanceAnimation();
            yield return new WaitForSeconds(0.1f);

            // Bags are animated only when the level data flags at least one bag.
            if (_fieldGenerator.LevelData.Bags.Contains(true))
            {
                yield return _view.StartCoroutine(AnimationBagsCoroutine());
            }

            yield return new WaitForSeconds(0.3f);
        }

        /// <summary>
        /// Pops each bag to scale 1, starting them 0.02 s apart.
        /// </summary>
        private IEnumerator AnimationBagsCoroutine()
        {
            foreach (var bag in _fieldGenerator.Bags.Item)
            {
                bag.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(0.02f);
            }
        }

        /// <summary>
        /// Sets the start state the tweens below animate away from.
        /// </summary>
        private void InitializeTransforms()
        {
            _view.FirstTask.localScale = Vector3.zero;
            _view.FirstTaskCount.localScale = Vector3.zero;

            _view.SecondTask.localScale = Vector3.zero;
            _view.SecondTaskCount.localScale = Vector3.zero;

            _view.ThirdTask.localScale = Vector3.zero;
            _view.ThirdTaskCount.localScale = Vector3.zero;

            _view.ScorePane.localScale = Vector3.zero;
            // The mask starts at x 220 and ScorePanelAnimationCoroutine slides it to x 5.
            _view.MaskForScorePane.localPosition = new Vector3(220, 0, -4f);
            _view.ScoreText.localScale = Vector3.zero;
            // Stars are null-checked because the MetaworldV2 view returns null for all three.
            if (_view.FirstScoreStar != null)
            {
                _view.FirstScoreStar.localScale = Vector3.zero;
            }
            if (_view.SecondScoreStar != null)
            {
                _view.SecondScoreStar.localScale = Vector3.zero;
            }
            if (_view.ThirdScoreStar != null)
            {
                _view.ThirdScoreStar.localScale = Vector3.zero;
            }

            _view.WindroseMain.localScale = Vector3.zero;
            // Both windrose parts start tilted -45° and rotate back to zero as they grow.
            _view.WindroseMain.rotation = Quaternion.Euler(new Vector3(0, 0, -45));
            _view.WindroseBack.localScale = Vector3.zero;
            _view.WindroseBack.rotation = Quaternion.Euler(new Vector3(0, 0, -45));

            _view.MovesCount.localScale = Vector3.zero;

            // Bonuses start at y -115 and BonusesAnimationCoroutine moves them up to 42.8, keeping
            // their x and z.
            _view.FirstBonus.localPosition = _view.FirstBonus.localPosition.SetY(-115);
            _view.SecondBonus.localPosition = _view.SecondBonus.localPosition.SetY(-115);
            _view.ThirdBonus.localPosition = _view.ThirdBonus.localPosition.SetY(-115);
        }

        /// <summary>
        /// Pops the three task icons first and then the three counts, 0.04 s apart, so
        /// ThirdTaskCount starts 0.2 s after FirstTask.
        /// </summary>
        private IEnumerator TaskPanelAnimationCoroutine()
        {
            var pause = 0.04f;
            var duration = 0.4f;

            _view.FirstTask.DOScale(1, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);

            _view.SecondTask.DOScale(1, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);

            _view.ThirdTask.DOScale(1, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);

            _view.FirstTaskCount.DOScale(1, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);

            _view.SecondTaskCount.DOScale(1, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);

            _view.ThirdTaskCount.DOScale(1, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);
        }

        private IEnumerator ScorePanelAnimationCoroutine()
        {
            var pause = 0.04f;
            var duration = 0.4f;

            _view.ScorePane.DOScale(1, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);

            _view.ScoreText.DOScale(1, duration).SetEase(Ease.OutBack);
            // A double pause separates the score text from the first star.
            yield return new WaitForSeconds(pause * 2);

            if (_view.FirstScoreStar != null)
            {
                _view.FirstScoreStar.DOScale(1, duration).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(pause);
            }

            if (_view.SecondScoreStar != null)
            {
                _view.SecondScoreStar.DOScale(1, duration).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(pause);
            }

            if (_view.ThirdScoreStar != null)
            {
                _view.ThirdScoreStar.DOScale(1, duration).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(pause);
            }

            // The mask slides over twice the usual duration, 0.8 s.
            _view.MaskForScorePane.DOLocalMoveX(5, duration * 2).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);
        }

        private IEnumerator WindroseAnimationCoroutine()
        {
            var pause = 0.04f;
            var duration = 0.4f;

            _view.WindroseMain.DOScale(1, duration).SetEase(Ease.OutCubic);
            _view.WindroseMain.DORotate(Vector3.zero, duration).SetEase(Ease.OutCubic);

            _view.WindroseBack.DOScale(1, duration).SetEase(Ease.OutCubic);
            // Only the back part uses FastBeyond360; the main part rotates in the default mode.
            _view.WindroseBack.DORotate(Vector3.zero, duration, RotateMode.FastBeyond360).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);

            _view.MovesCount.DOScale(1, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);
        }

        private IEnumerator BonusesAnimationCoroutine()
        {
            var pause = 0.1f;
            var duration = 0.4f;

            _view.FirstBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);

            _view.SecondBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);

            _view.ThirdBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);
        }

        /// <summary>
        /// Picks one appearance pattern at random and gives each non-hole cell a delay based on the
        /// step counter. Holes are skipped and take no step.
        /// </summary>
        private void FieldAppearanceAnimation()
        {
            var cells = _fieldModel.Cells;
            // The random value is an index in the range of the enum's name count, cast back to the
            // enum, so this relies on its values being numbered consecutively from 0.
            var appearanceType = (FieldAppearanceType)GameRandom.Range(0, Enum.GetNames(typeof(FieldAppearanceType)).Length);
            var appearanceStep = 0.008f;
            var appearanceStepsCount = 0;

            switch (appearanceType)
            {
                case FieldAppearanceType.Vertical:
                    // Column by column. With no holes, the 81st cell waits 80 × 0.008 = 0.64 s.
                    for (var i = 0; i < 9; i++)
                    {
                        for (var j = 0; j < 9; j++)
                        {
                            if (cells[i, j].IsAnyHole())
                            {
                                continue;
                            }

                            AnimateAppearance(i, j, appearanceStepsCount * appearanceStep);
                            appearanceStepsCount++;
                        }
                    }
                    break;

                case FieldAppearanceType.Horizontal:
                    for (var j = 0; j < 9; j++)
                    {
                        for (var i = 0; i < 9; i++)
                        {
                            if (cells[i, j].IsAnyHole())
                            {
                                continue;
                            }

                            AnimateAppearance(i, j, appearanceStepsCount * appearanceStep);
                            appearanceStepsCount++;
                        }
                    }
                    break;

                // Collects every non-hole cell, shuffles them with GameRandom and gives each the
                // next step.
                case FieldAppearanceType.Random:
                    var emptyCells = new System.Collections.Generic.List<ItemCoords>();
                    for (var j = 0; j < 9; j++)
                    {
                        for (var i = 0; i < 9; i++)
                        {
                            if (cells[i, j].IsAnyHole())
                            {
                                continue;
                            }
                            emptyCells.Add(new ItemCoords(i, j));
                        }
                    }
                    emptyCells.ShuffleViaGameRandom();

                    foreach (var coords in emptyCells)
                    {
                        AnimateAppearance(coords.I, coords.J, appearanceStepsCount * appearanceStep);
                        appearanceStepsCount++;
                    }
                    break;

                // Groups cells into anti-diagonals of equal i + j. The first loop starts each one
                // at (i, 0), for sums 0 to 8. The second starts at (8, i), for sums 9 to 16,
                // giving 17 groups.
                case FieldAppearanceType.Diagonal:
                    var diagonalCells = new System.Collections.Generic.List<System.Collections.Generic.List<ItemCoords>>();
                    for (var i = 0; i < 9; i++)
                    {
                        diagonalCells.Add(new System.Collections.Generic.List<ItemCoords>());
                        for (int x = i, y = 0; x >= 0 && y < 9; x--, y++)
                        {
                            if (!cells[x, y].IsAnyHole())
                            {
                                diagonalCells[i].Add(new ItemCoords(x, y));
                            }
                        }
                    }
                    for (var i = 1; i < 9; i++)
                    {
                        diagonalCells.Add(new System.Collections.Generic.List<ItemCoords>());
                        for (int x = 8, y = i; y < 9 && x >= 0; x--, y++)
                        {
                            if (!cells[x, y].IsAnyHole())
                            {
                                diagonalCells[diagonalCells.Count - 1].Add(new ItemCoords(x, y));
                            }
                        }
                    }
                    foreach (var diagonal in diagonalCells)
                    {
                        foreach (var coords in diagonal)
                        {
                            // All cells on one diagonal share a delay of 0.024 s per step, so the
                            // last diagonal waits 16 × 0.024 = 0.384 s.
                            AnimateAppearance(coords.I, coords.J, appearanceStepsCount * appearanceStep * 3);
                        }
                        // The counter advances even when a diagonal has only holes, keeping the
                        // timing tied to the diagonal's position.
                        appearanceStepsCount++;
                    }
                    break;
            }
        }

        /// <summary>
        /// Scales the background tile up over 0.2 s after the delay; the background lines are
        /// indexed by row first, then column. The item and blockers run their own Appear with the
        /// same delay.
        /// </summary>
        private void AnimateAppearance(int i, int j, float delay)
        {
            _gameView.BackgroundLines[j].Cells[i].transform.DOScale(1, 0.2f).SetEase(Ease.OutCirc).SetDelay(delay);

            var cell = _fieldModel.Cells[i, j];
            // Substrates in a cell under a hiding blocker are left at their current scale. The
            // others grow 0.15 s after the background tile.
            if (!cell.IsUnderHidingBlocker())
            {
                foreach (var substrate in cell.Substrates.Values)
                {
                    substrate.transform.DOScale(1, 0.2f).SetEase(Ease.OutCirc).SetDelay(0.15f + delay);
                }
            }
            if (cell.Item != null)
            {
                cell.Item.Appear(delay);
            }
            foreach (var blocker in cell.Blockers)
            {
                blocker.Value.Appear(delay);
            }
        }
    }
}
