/*
 * Base for clickable groups in the free-moves section. It routes its button to the subclass's
 * OnClick between Initialize and Dispose. UseFreeMoves grants three moves and records the use on
 * the free moves model.
 */
namespace Windows.Match3Moves.Sections.WithFree.Groups
{
    using Analytics;
    using Models.Roots.Players.Scenes.Match3.Moves.FreeMoves;
    using Rewards;
    using UnityEngine;
    using Utils;
    using Zenject;
    
    public abstract class Group : MonoBeh
    {
        [Inject] private readonly Rewarder _rewarder;
        [Inject] private readonly FreeMovesModel _freeMovesModel;
        [Inject] protected readonly IAnalyticsSender _analyticsSender;
        
        [SerializeField] private tk2dUIItem _uiItem;
        
        protected abstract void OnClick();


        protected override void Initialize()
        {
            base.Initialize();
            
            _uiItem.OnClick += OnClick;
        }
        
        
        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnClick;
        }
        
        
        protected void UseFreeMoves()
        {
            _rewarder.GiveReward(new CountableReward(RewardId.Moves, 3));
            _freeMovesModel.UsingCount++;
            _freeMovesModel.DoesUserUseFreeMovesInCurrentGame = true;
            // Marks the model changed after both the use count and the current-game flag are
            // updated.
            _freeMovesModel.SetDirty();
        }
    }
}
