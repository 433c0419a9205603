/*
 * Plays the level's opening sequence, growing the HUD and the field in from their collapsed state.
 * Initialize puts every HUD transform into its hidden start state. AnimationCoroutine, which must
 * run after it, starts the task, score, windrose and bonus coroutines on the view 0.1 s apart. It
 * then staggers each non-hole cell of the field in one of four randomly chosen orders and finally
 * grows the bags. DOTween tweens run by themselves once started, so only the bag coroutine and the
 * fixed waits decide when AnimationCoroutine finishes.
 */
using System.Collections;
using System.Linq;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Game;
using Mitaro.TreasureHunters.Game.Generation;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.FieldAnimations
{
	public class FieldAnimationsController : IInitializable, IFieldAnimationsController
	{
	    /// <summary>
	    /// Picked by FieldAnimationsInstaller according to level type; it also hosts every
	    /// coroutine through StartCoroutine, since this class is not a MonoBehaviour.
	    /// </summary>
	    private readonly BaseFieldAnimationsView _view;
	    private readonly IFieldModel _fieldModel;
	    private readonly GameView _gameView;
	    private readonly FieldGenerator _fieldGenerator;

	    public FieldAnimationsController(
            BaseFieldAnimationsView view, 
            IFieldModel fieldModel,
            GameView gameView,
            FieldGenerator fieldGenerator)
	    {
	        _view = view;
	        _fieldModel = fieldModel;
	        _gameView = gameView;
	        _fieldGenerator = fieldGenerator;
	    }
        

	    public void Initialize()
	    {
	        InitializeTransforms();
	    }

	    /// <summary>
	    /// The panel coroutines are started without being awaited, so they overlap. The waits add
	    /// 0.5 s before the bags, then the bag coroutine runs, then 0.3 s more. With three bags
	    /// that is 0.5 + 3 × 0.02 + 0.3 = 0.86 s, not counting tween lengths; with no bags it is
	    /// 0.8 s.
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

            // Bags animate only when the level data has at least one true entry, and this is the
            // only sub-coroutine that is awaited.
            if (_fieldGenerator.LevelData.Bags.Contains(true))
            {
                yield return _view.StartCoroutine(AnimationBagsCoroutine());
            }

            yield return new WaitForSeconds(0.3f);
	    }

        private IEnumerator AnimationBagsCoroutine()
        {
            // Each bag's tween starts 0.02 s after the previous one; the loop only staggers the
            // starts, so the coroutine ends before the last tween does.
            foreach (GameObject bag in _fieldGenerator.Bags.Item)
            {
                bag.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(0.02f);
            }
        }

        /// <summary>
        /// Sets the start state the coroutines animate from: scale zero, the score mask shifted to
        /// x = 220, both windrose layers turned −45° about z, and the bonuses lowered to y = −115.
        /// Stars are null-checked because a view may not have them.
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
            _view.MaskForScorePane.localPosition = new Vector3(220f, 0f, -4f);
            _view.ScoreText.localScale = Vector3.zero;
            if(_view.FirstScoreStar != null) _view.FirstScoreStar.localScale = Vector3.zero;
            if(_view.SecondScoreStar != null) _view.SecondScoreStar.localScale = Vector3.zero;
            if(_view.ThirdScoreStar != null) _view.ThirdScoreStar.localScale = Vector3.zero;

            _view.WindroseMain.localScale = Vector3.zero;
            _view.WindroseMain.rotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
            _view.WindroseBack.localScale = Vector3.zero;
            _view.WindroseBack.rotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
            _view.MovesCount.localScale = Vector3.zero;

            _view.FirstBonus.localPosition = _view.FirstBonus.localPosition.SetY(-115f);
            _view.SecondBonus.localPosition = _view.SecondBonus.localPosition.SetY(-115f);
            _view.ThirdBonus.localPosition = _view.ThirdBonus.localPosition.SetY(-115f);
        }

	    /// <summary>
	    /// Grows the three task icons and then their three counts, each starting 0.04 s after the
	    /// previous one. The sixth starts 0.2 s in and ends at 0.6 s.
	    /// </summary>
	    private IEnumerator TaskPanelAnimationCoroutine()
        {
            const float pause = 0.04f;
            const float duration = 0.4f;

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
            const float pause = 0.04f;
            const float duration = 0.4f;

            _view.ScorePane.DOScale(1f, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);
            _view.ScoreText.DOScale(1f, duration).SetEase(Ease.OutBack);
            // Double pause, 0.08 s, before the first star.
            yield return new WaitForSeconds(pause * 2);
            // Stars are optional; the MetaworldV2 view returns null for all three, and the mask
            // then moves straight after the text.
            if (_view.FirstScoreStar != null)
            {
                _view.FirstScoreStar.DOScale(1f, duration).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(pause);
            }
            if (_view.SecondScoreStar != null)
            {
                _view.SecondScoreStar.DOScale(1f, duration).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(pause);
            }
            if (_view.ThirdScoreStar != null)
            {
                _view.ThirdScoreStar.DOScale(1f, duration).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(pause);
            }
            // Slides the mask from x = 220 to x = 5 over 0.8 s, twice the grow duration.
            _view.MaskForScorePane.DOLocalMoveX(5f, duration * 2f).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);
        }

        private IEnumerator WindroseAnimationCoroutine()
        {
            const float pause = 0.04f;
            const float duration = 0.4f;

            // Both windrose layers grow and turn from −45° back to 0° together; the back layer
            // uses RotateMode.FastBeyond360, and the main layer uses the default mode.
            _view.WindroseMain.DOScale(1f, duration).SetEase(Ease.OutCubic);
            _view.WindroseMain.DORotate(Vector3.zero, duration).SetEase(Ease.OutCubic);
            _view.WindroseBack.DOScale(1f, duration).SetEase(Ease.OutCubic);
            _view.WindroseBack.DORotate(Vector3.zero, duration, RotateMode.FastBeyond360).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);

            _view.MovesCount.DOScale(1f, duration).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(pause);
        }

        /// <summary>
        /// Raises the three bonuses from y = −115 to 42.8, each 0.1 s after the previous one.
        /// </summary>
        private IEnumerator BonusesAnimationCoroutine()
        {
            const float pause = 0.1f;
            const float duration = 0.4f;

            _view.FirstBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);
            _view.SecondBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);
            _view.ThirdBonus.DOLocalMoveY(42.8f, duration).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(pause);
        }

        private void FieldAppearanceAnimation()
        {
            const float pause = 0.008f;
            Cell[,] cells = _fieldModel.Cells;
            // The cast assumes the enum's values run from 0 to count − 1 in declaration order; a
            // value that matched no case would leave the field unanimated.
            FieldAppearanceType appearanceType = (FieldAppearanceType)GameRandom.Range(
                0,
                System.Enum.GetNames(typeof(FieldAppearanceType)).Length);
            // Counts only cells actually animated, so holes add no delay; each step adds 0.008 s.
            int count = 0;

            switch (appearanceType)
            {
                case FieldAppearanceType.Vertical:
                    for (int i = 0; i < 9; i++)
                    {
                        for (int j = 0; j < 9; j++)
                        {
                            if (cells[i, j].IsAnyHole()) continue;

                            AnimateAppearance(i, j, count * pause);
                            count++;
                        }
                    }
                    break;

                case FieldAppearanceType.Horizontal:
                    for (int j = 0; j < 9; j++)
                    {
                        for (int i = 0; i < 9; i++)
                        {
                            if (cells[i, j].IsAnyHole()) continue;

                            AnimateAppearance(i, j, count * pause);
                            count++;
                        }
                    }
                    break;

                // Collects every non-hole cell, shuffles them with the game's random source, and
                // gives each cell the next delay step in shuffled order.
                case FieldAppearanceType.Random:
                    var list = new System.Collections.Generic.List<ItemCoords>();
                    for (int j = 0; j < 9; j++)
                    {
                        for (int i = 0; i < 9; i++)
                        {
                            if (cells[i, j].IsAnyHole()) continue;
                            
                            list.Add(new ItemCoords(i,j));
                        }
                    }

                    list.ShuffleViaGameRandom();
                    foreach (ItemCoords coords in list)
                    {
                        AnimateAppearance(coords.I, coords.J, count*pause);
                        count++;
                    }
                    break;

                // Groups cells by anti-diagonal, where I + J is constant. The first loop builds
                // the 9 diagonals starting at (offset, 0), with sums 0 to 8; the second builds the
                // 8 starting at (8, offset), with sums 9 to 16. For example, offset 2 gives (2,0),
                // (1,1), (0,2).
                case FieldAppearanceType.Diagonal:
                    var anglesList = new System.Collections.Generic.List<System.Collections.Generic.List<ItemCoords>>();

                    for (int offset = 0; offset < 9; offset++)
                    {
                        anglesList.Add(new System.Collections.Generic.List<ItemCoords>());
                        for (int i = offset, j = 0; i >= 0 && j < 9; i--, j++)
                        {
                            if (cells[i, j].IsAnyHole()) continue;
                            
                            anglesList[offset].Add(new ItemCoords(i, j));
                        }
                    }

                    for (int offset = 1; offset < 9; offset++)
                    {
                        anglesList.Add(new System.Collections.Generic.List<ItemCoords>());
                        for (int i = 8, j = offset; j < 9 && i >= 0; i--, j++)
                        {
                            if(cells[i,j].IsAnyHole()) continue;
                            
                            anglesList[anglesList.Count - 1].Add(new ItemCoords(i, j));
                        }
                    }

                    // Cells on one diagonal share a delay, and count rises once per diagonal even
                    // when all of its cells are holes, at 0.024 s per step. The 17th diagonal, the
                    // single cell (8,8), starts 16 × 0.024 = 0.384 s in.
                    foreach (System.Collections.Generic.List<ItemCoords> angleList in anglesList)
                    {
                        foreach (ItemCoords coords in angleList)
                            AnimateAppearance(coords.I, coords.J, count*pause*3f);
                        count++;
                    }

                    break;
            }
        }

        private void AnimateAppearance(int i, int j, float delay)
        {
            // Background lines are indexed by J and their cells by I, matching the model's row and
            // column.
            _gameView.BackgroundLines[j].Cells[i].transform.DOScale(1f, 0.2f).SetEase(Ease.OutCirc).SetDelay(delay);

            Cell cell = _fieldModel.Cells[i, j];

            // Substrates under a hiding blocker are not grown; otherwise they start 0.15 s after
            // the background cell. The main item and every blocker are told to appear with the
            // cell's own delay either way.
            if (!cell.IsUnderHidingBlocker())
            {
                foreach (BaseItem substrate in cell.Substrates.Values)
                {
                    substrate.transform.DOScale(1f, 0.2f).SetEase(Ease.OutCirc).SetDelay(0.15f + delay);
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
