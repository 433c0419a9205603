/*
 * Plays a level's tutorial one step at a time over the field. Setup builds a blackout over the
 * field on the tutorial layer. Each ShowNextStep shows the step's message, opens blackout cells,
 * points a hand at a two-cell swap, and either lifts a bonus node to the tutorial layer or asks
 * the adviser to highlight the swap items. A player move or bonus use hides the screen, while the
 * next button or a bonus node selection hides it and advances. After the last step it shows the
 * end message and returns false.
 */
using System.Collections.Generic;
using System.Linq;
using Match3.Advising;
using Match3.Bonuses.Panels;
using Match3.Fields.Cells.Main;
using Match3.GameLoops.Signals;
using Match3.Items;
using Match3.Items.Main;
using Match3.Models.Seasons.Levels.Items.Types;
using Match3.Models.Seasons.Levels.Tutorials;
using Match3.Models.Seasons.Levels.Tutorials.Steps;
using Scenes.Match3.Bonuses;
using Scenes.Match3.Bonuses.Signals;
using Scenes.Match3.Fields;
using Scenes.Match3.Fields.Blackouts;
using Scenes.Match3.Fields.Blackouts.Cells;
using Scenes.Match3.Tutorials.Screens.Messages;
using Scenes.Match3.Tutorials.Screens.Messages.Signals;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Utils.Factories;
using Utils.Layers;
using Zenject;

namespace Scenes.Match3.Tutorials.Screens
{
    public class TutorialScreen : MonoBeh
    {
        [Inject] private readonly global::Match3.Fields.Field _field;
        [Inject] private readonly TutorialMessage _tutorialMessage;
        [Inject] private readonly BonusesPanel _bonusesPanel;
        [Inject] private readonly Adviser _adviser;
        /// <summary>
        /// Not readonly because += and -= in Initialize and Dispose assign back to these fields.
        /// </summary>
        [Inject] private PlayerMadeMove _playerMadeMove;
        [Inject] private TutorialMessageNextButtonHasBeenClicked _tutorialMessageNextButtonHasBeenClicked;
        [Inject] private BonusNodeHasBeenSelected _bonusNodeHasBeenSelected;
        [Inject] private BonusStartedBeingUsed _bonusStartedBeingUsed;
        [SerializeField] private MonoFactory _fieldBlackoutFactory;
        [SerializeField] private Transform _fieldBlackoutTransformParent;
        [SerializeField] private GameObject _verticalHand;
        [SerializeField] private GameObject _horizontalHand;

        private TutorialModel _tutorialModel;
        private FieldBlackout _fieldBlackout;
        /// <summary>
        /// Index of the next step to show; it starts at 0 and advances by one per shown step.
        /// </summary>
        private int _currentStepNumber; 
        /// <summary>
        /// The last step shown. The bonus selection handler reads it, so a step must have been
        /// shown first.
        /// </summary>
        private TutorialStepModel _currentStep;

        public void Setup(TutorialModel tutorialModel)
        {
            _tutorialModel = tutorialModel;

            _fieldBlackout = _fieldBlackoutFactory.Create<FieldBlackout>();
            _fieldBlackout.transform
                .UnderTransform(_fieldBlackoutTransformParent)
                .ToLocalZero()
                .ToOneScale();
            _fieldBlackout.CreateCells();
            // The layer is set after CreateCells so that the new cells get it too.
            _fieldBlackout.gameObject.SetLayerRecursively(LayerId.Tutorial);
        }

        public bool ShowNextStep()
        {
            // Example: with 3 steps, the first three calls show indices 0, 1 and 2. The fourth
            // call finds the counter at 3, plays the end message and returns false without
            // advancing.
            if (_currentStepNumber >= _tutorialModel.Steps.Count)
            {
                _tutorialMessage.CoShowFull(LocalizationStringId.GameFieldTutorialEnd).Execute(ExecutingSpace.Local);
                return false;
            }

            SetActive(true);

            _currentStep = _tutorialModel.Steps[_currentStepNumber++];
            _tutorialMessage.Show(_currentStep);
            UpdateBlackout(_currentStep);
            UpdateHand(_currentStep);
            // Bonus steps move the matching bonus node to the tutorial layer, the blackout's
            // layer, and OnBonusNodeHasBeenSelected moves it back. Swap steps pass the items at
            // the operation's cells to the adviser. Other step types add nothing here.
            switch (_currentStep.Operation.StepType)
            {
                case TutorialStepType.SingleBonus:
                    _bonusesPanel.SetLayerToNode(BonusId.Single, LayerId.Tutorial);
                    break;
                case TutorialStepType.LineBonus:
                    _bonusesPanel.SetLayerToNode(BonusId.Line, LayerId.Tutorial);
                    break;
                case TutorialStepType.MixerBonus:
                    _bonusesPanel.SetLayerToNode(BonusId.Mixer, LayerId.Tutorial);
                    break;
                case TutorialStepType.Swap:
                    var items = new List<IItem>();
                    foreach (var coord in _currentStep.Operation.Cells.Coords)
                    {
                        items.Add(_field.GetCell(coord).Item);
                    }
                    _adviser.GiveAdvice(items);
                    break;
            }
            return true;
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _playerMadeMove += OnPlayerMakeMove;
            _tutorialMessageNextButtonHasBeenClicked += OnTutorialMessageNextButtonHasBeenClicked;
            _bonusStartedBeingUsed += OnBonusStartedBeingUsed;
            _bonusNodeHasBeenSelected += OnBonusNodeHasBeenSelected;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _playerMadeMove -= OnPlayerMakeMove;
            _tutorialMessageNextButtonHasBeenClicked -= OnTutorialMessageNextButtonHasBeenClicked;
            _bonusStartedBeingUsed -= OnBonusStartedBeingUsed;
            _bonusNodeHasBeenSelected -= OnBonusNodeHasBeenSelected;
        }

        private void Hide()
        {
            SetActive(false);
            _tutorialMessage.Hide();
        }

        private void UpdateBlackout(TutorialStepModel step)
        {
            // Cells are indexed [column, row]. Every cell is reset first so that openings from the
            // previous step do not carry over.
            var blackoutCells = _fieldBlackout.Cells;
            var collumns = blackoutCells.GetLength(0);
            var rows = blackoutCells.GetLength(1);
            BlackoutCell blackoutCell;
            for (int c = 0; c < collumns; c++)
            {
                for (int r = 0; r < rows; r++)
                {
                    blackoutCell = blackoutCells[c, r];
                    blackoutCell.SwitchCollider(false);
                    blackoutCell.SwitchMask(false);
                }
            }

            // Visible cells get only their mask switched on.
            if (step.VisibleCells != null)
            {
                foreach (var coords in step.VisibleCells.Coords)
                {
                    _fieldBlackout.Cells[coords.Column, coords.Row].SwitchMask(true);
                }
            }

            if (step.Operation != null && step.Operation.Cells != null)
            {
                // Operation cells get both collider and mask; coordinates outside the field's
                // columns and rows are skipped.
                foreach (var coords in step.Operation.Cells.Coords)
                {
                    if (coords.Column < 0 || coords.Column >= _field.ColumnsCount ||
                        coords.Row < 0 || coords.Row >= _field.RowsCount)
                    {
                        continue;
                    }
                    
                    _fieldBlackout.Cells[coords.Column, coords.Row].SwitchCollider(true);
                    _fieldBlackout.Cells[coords.Column, coords.Row].SwitchMask(true);
                }
            }
        }

        private void UpdateHand(TutorialStepModel stepModel)
        {
            _horizontalHand.SetActive(false);
            _verticalHand.SetActive(false);
            // Both hands are hidden first, and one is shown only for a swap of exactly two cells
            // that share a column or a row.
            if (stepModel.Operation.StepType != TutorialStepType.Swap || stepModel.Operation.Cells.Coords.Count != 2) { return; }
            GameObject obj = null;
            Coords coords = new Coords();
            var cells = stepModel.Operation.Cells.Coords;
            // Example: cells (2,5) and (2,4) share column 2, so the vertical hand goes to (2,4),
            // the smaller row. Cells that share neither a column nor a row get no hand.
            if (cells[0].Column == cells[1].Column)
            {
                obj = _verticalHand;
                coords = cells.MinBy(c => c.Row);
            }
            else if (cells[0].Row == cells[1].Row)
            {
                obj = _horizontalHand;
                coords = cells.MinBy(c => c.Column);
            }

            if (obj == null) { return; }

            obj.SetActive(true);
            var item = _field.GetCell(coords).Item;
            // The hand takes the item's position but keeps its own z.
            obj.transform.position = item.Position.SetZ(obj.transform.position.z);
        }

        private void OnPlayerMakeMove()
        {
            // Hides without advancing to the next step.
            Hide();
        }

        private void OnTutorialMessageNextButtonHasBeenClicked()
        {
            // Hide starts the message's slide-out; when the next step has a message, its slide-in
            // is queued after that.
            Hide();
            ShowNextStep();
        }

        private void OnBonusNodeHasBeenSelected(BonusId bonusId)
        {
            // The node to restore is chosen from the current step's type, not from bonusId.
            switch (_currentStep.Operation.StepType)
            {
                case TutorialStepType.SingleBonus:
                    _bonusesPanel.SetLayerToNode(BonusId.Single, LayerId.SceneContent);
                    break;
                case TutorialStepType.LineBonus:
                    _bonusesPanel.SetLayerToNode(BonusId.Line, LayerId.SceneContent);
                    break;
                case TutorialStepType.MixerBonus:
                    _bonusesPanel.SetLayerToNode(BonusId.Mixer, LayerId.SceneContent);
                    break;
            }

            Hide();
            ShowNextStep();
        }

        private void OnBonusStartedBeingUsed()
        {
            // Hides without advancing, like a player move.
            Hide();
        }
    }
}
