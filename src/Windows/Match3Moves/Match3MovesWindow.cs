/*
 * Offer window shown when the moves run out. Setup first builds a tasks panel from the current
 * tasks, then a section chosen by free-move availability, and stacks both under one parent in that
 * order. It also sends a view analytics event and skins the header. Closing without buying closes
 * the window and then reports an EndMoves defeat through the params callback.
 */
namespace Windows.Match3Moves
{
    using Analytics;
    using Analytics.Main.Events.Match3.Moves;
    using Localizations;
    using Match3Moves.Sections;
    using Models.Roots.Players.Scenes.Match3;
    using Models.Roots.Players.Scenes.Match3.Moves;
    using Scenes;
    using Scenes.Match3.Tasks;
    using Scenes.Modules.TasksPanels;
    using TMPro;
    using UnityEngine;
    using Utils.Extensions;
    using Utils.Factories;
    using Zenject;
    
    public class Match3MovesWindow : ParameterizedWindow<Match3MovesWindowParams>
    {
        [Inject] private readonly SectionsFactory _sectionsFactory;
        [Inject] private readonly MovesModel _movesModel;
        [Inject] private readonly TasksModel _tasksModel;
        [Inject] private readonly IAnalyticsSender _analyticsSender;
        
        [SerializeField] private Transform _sectionsParentTransform;
        [SerializeField] private MonoFactory _tasksPanelsFactory;
        
        [SerializeField] private SkinnedHeader _skinnedHeader;
        
        
        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            
            var tasksPanel = _tasksPanelsFactory.Create<TasksPanel>();
            // SetAsLastSibling on both the panel and the section keeps the tasks panel ahead of
            // the section in the parent.
            tasksPanel.transform.UnderTransform(_sectionsParentTransform).ToLocalZero().ToOneScale().SetAsLastSibling();
            tasksPanel.Setup(_tasksModel.CurrentTasks, TaskPanelType.RemainingCount);
            
            var section = _sectionsFactory.Create(new SectionsFactoryParams(CalculateSectionId()));
            section.transform.UnderTransform(_sectionsParentTransform).ToLocalZero().ToOneScale().SetAsLastSibling();
            section.Setup(_params);

            _analyticsSender.SendEventAsync(() => new ViewMoveStoreEvent());
            
            _skinnedHeader.SetSkin(_params.LevelModel.IsHard);
        }
        
        
        protected override void OnCloseButtonClick()
        {
            // Defeat is invoked without a null check, so the params must supply it.
            CloseThisWindow().Then(() => _params.Defeat.Invoke(LevelDefeatReason.EndMoves));
        }


        private SectionId CalculateSectionId()
        {
            // WithFree when the moves model reports free moves available, otherwise WithoutFree;
            // the id also names the section prefab path.
            return _movesModel.AreFreeMovesAvailable ? SectionId.WithFree : SectionId.WithoutFree;
        }
    }
}
