/*
 * Dims the 9x9 game field with a grid of mask cells and opens holes in it for each tutorial step.
 * Initialize stores the model and builds the grid. After that, StartNextStep and FinishStep
 * alternate. StartNextStep shows the message, mask, hand and bonus focus for the step at
 * _currentStepNumber and subscribes the step-finishing handler. FinishStep undoes those and
 * advances the counter. Once the counter passes the last step, StartNextStep publishes
 * TutorialFinished instead, and all talk with the rest of the game goes through EventPublisher and
 * EventSubscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game_Legacy.GameField;
using Game_Legacy.Tutorials.Events;
using Scenes.Match3.Fields;
using UnityEngine;
using Utils;
using Match3.Models.Seasons.Levels.Tutorials;
using Match3.Models.Seasons.Levels.Tutorials.Steps;
using Scenes.Match3.Bonuses;
using Game_Legacy;
using Utils.Extensions;
using Scenes.Lobby.Scripts.ScreensManagement;
using Legacy;
using Scenes_Legacy;
using Game.AI.BugBot;
using Game.Objects.Supers;
using Zenject;

namespace Game_Legacy.Tutorials
{
    public class TutorialScreen : MonoBehaviour
    {
        [Inject]
        private readonly IField _field = default;
        [SerializeField]
        private Renderer _backgroundRenderer = default;
        [SerializeField]
        private GameObject _content = default;
        [SerializeField]
        private Transform _cellsParent = default;
        [SerializeField]
        private TutorialMessage _tutorialMessage = default;
        [SerializeField]
        private GameObject _verticalHand = default;
        [SerializeField]
        private GameObject _horizontalHand = default;

        private const float MAX_ALPHA = 0.275f;

        private TutorialModel _tutorialModel;
        /// <summary>
        /// Index of the step being shown or the next one to show; only FinishStep advances it.
        /// </summary>
        private int _currentStepNumber;

        /// <summary>
        /// Both arrays are indexed [column, row] over a 9x9 grid and are filled by CreateMask
        /// before any step runs.
        /// </summary>
        private Renderer[,] _renderers;
        private MeshCollider[,] _colliders;

        public Color BackgroundColor
        {
            // Renderer.material gives this renderer its own material instance, so the tint changes
            // only the background.
            get { return _backgroundRenderer.material.GetColor("_TintColor"); }
            set { _backgroundRenderer.material.SetColor("_TintColor", value); }
        }

        public void Initialize(TutorialModel tutorialModel)
        {
            _tutorialModel = tutorialModel;

            CreateMask();
        }

        public void StartNextStep()
        {
            // With 3 steps, the fourth call finds the counter at 3, publishes TutorialFinished and
            // shows nothing.
            if (_currentStepNumber >= _tutorialModel.Steps.Count)
            {
                EventPublisher.Publish(new TutorialFinished());

                return;
            }

            _content.SetActive(true);

            TutorialStepModel stepModel = _tutorialModel.Steps[_currentStepNumber];

            _tutorialMessage.Show(stepModel);

            UpdateMask(stepModel);
            UpdateHand(stepModel);

            switch (stepModel.Operation.StepType)
            {
                case TutorialStepType.SingleBonus: EventPublisher.Publish(new FocusBonus(BonusId.Single)); break;
                case TutorialStepType.LineBonus: EventPublisher.Publish(new FocusBonus(BonusId.Line)); break;
                case TutorialStepType.MixerBonus: EventPublisher.Publish(new FocusBonus(BonusId.Mixer)); break;
            }

            // FinishStep removes this subscription, so each StartNextStep that gets this far
            // should be matched by one FinishStep.
            EventSubscriptions.Add<EventHandlers.FinishTutorialStep>();

            switch (stepModel.Operation.StepType)
            {
                case TutorialStepType.Swap:
                    // Swap steps also publish a hint for the cells the player must swap.
                    EventPublisher.Publish(new RequiredItemsHint(stepModel.Operation.Cells.Coords,0));
                    break;
            }
        }

        /// <summary>
        /// Works on the step StartNextStep showed, so it must follow StartNextStep for the same
        /// index; after the last step the index would be past the end of Steps.
        /// </summary>
        public void FinishStep()
        {
            TutorialStepModel stepModel = _tutorialModel.Steps[_currentStepNumber];

            switch (stepModel.Operation.StepType)
            {
                case TutorialStepType.SingleBonus:
                case TutorialStepType.LineBonus:
                case TutorialStepType.MixerBonus:
                    // Clears the focus that StartNextStep set for the three bonus step types.
                    EventPublisher.Publish(new FocusBonus(BonusId.None));
                    break;
            }

            EventSubscriptions.Remove<EventHandlers.FinishTutorialStep>();

            _content.SetActive(false);

            _tutorialMessage.Hide();

            // Because only this line advances the step, calling StartNextStep twice without
            // FinishStep shows the same step again.
            _currentStepNumber++;
        }

        /// <summary>
        /// Every mask cell is first switched back on so the previous step's holes close. Renderers
        /// over VisibleCells are then hidden, so those cells show but their colliders still block
        /// input. Both renderer and collider are turned off over the operation cells, so input
        /// reaches only them.
        /// </summary>
        private void UpdateMask(TutorialStepModel step)
        {
            foreach (Renderer cellRenderer in _renderers)
            {
                cellRenderer.enabled = true;
            }

            foreach (MeshCollider cellCollider in _colliders)
            {
                cellCollider.enabled = true;
            }

            List<Coords> visibleCells = step.VisibleCells.Coords;
            foreach (Coords cellCoords in visibleCells)
            {
                _renderers[cellCoords.Column, cellCoords.Row].enabled = false;
            }

            List<Coords> openCells = step.Operation.Cells.Coords;
            foreach (Coords cellCoords in openCells)
            {
                // Operation coordinates outside 0..8 in either axis are skipped without error.
                if (cellCoords.Column >= 0 && cellCoords.Column < 9
                                        && cellCoords.Row >= 0 && cellCoords.Row < 9)
                {
                    _colliders[cellCoords.Column, cellCoords.Row].enabled = false;
                    _renderers[cellCoords.Column, cellCoords.Row].enabled = false;
                }
            }
        }

        /// <summary>
        /// Must run before UpdateMask, which is why Initialize calls it; builds 81 cells from the
        /// resource prefab with i as column and j as row.
        /// </summary>
        private void CreateMask()
        {
            _renderers = new Renderer[9, 9];
            _colliders = new MeshCollider[9, 9];

            GameObject prefab = Resources.Load<GameObject>("Game/Tutorials/TutorialMaskCell");
            for (int i = 0; i < 9; ++i)
            {
                for (int j = 0; j < 9; ++j)
                {
                    GameObject cell = Instantiate(prefab);
                    cell.transform.parent = _cellsParent;
                    // Cells sit 0.7 units apart with rows going down; cell [2,3] lands at (1.4,
                    // -2.1, 0) under _cellsParent.
                    cell.transform.localPosition = new Vector3(i * 0.7f, -j * 0.7f, 0);

                    // The prefab must carry a Renderer and a MeshCollider, because UpdateMask
                    // toggles both for every cell.
                    _renderers[i, j] = cell.GetComponent<Renderer>();
                    _colliders[i, j] = cell.GetComponent<MeshCollider>();
                }
            }
        }

        /// <summary>
        /// Both hands are hidden, then one is shown only for a Swap of exactly two cells. The
        /// vertical hand is used when the cells share a column, the horizontal one when they share
        /// a row, and the hand goes at the item of the upper or left cell. For example, swapping
        /// (4,2) and (4,3) puts the vertical hand on (4,2); cells in neither the same row nor the
        /// same column leave both hands hidden.
        /// </summary>
        private void UpdateHand(TutorialStepModel stepModel)
        {
            _horizontalHand.SetActive(false);
            _verticalHand.SetActive(false);

            if (stepModel.Operation.StepType != TutorialStepType.Swap || stepModel.Operation.Cells.Coords.Count != 2)
            {
                return;
            }

            GameObject hand = null;
            Coords minCoords = new Coords();
            List<Coords> coordsList = stepModel.Operation.Cells.Coords;
            if (coordsList[0].Column == coordsList[1].Column)
            {
                hand = _verticalHand;
                minCoords = coordsList.MinBy(c => c.Row);
            }
            else if (coordsList[0].Row == coordsList[1].Row)
            {
                hand = _horizontalHand;
                minCoords = coordsList.MinBy(c => c.Column);
            }

            if (hand == null)
            {
                return;
            }
            hand.SetActive(true);
            BaseItem item = _field.GetCell(minCoords).Item;
            // The item's position is mapped from the SceneContent camera to the SceneUi camera,
            // and the hand's own z is then put back.
            float z = hand.transform.position.z;
            hand.transform.position = TaggedCameras.TransfromPointFromCameraToAnother(item.transform.position, TaggedCameraId.SceneContent, TaggedCameraId.SceneUi);
            hand.transform.SetZ(z);
        }
    }
}
