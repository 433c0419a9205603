/*
 * Base for map level views. It hooks a UI item's click to the subclass OnClick during Initialize
 * and unhooks it in Dispose. It also gives subclasses the injected level-clicked signal to fire.
 * Subclasses get their data only through Setup.
 */
using Map.Levels.Signals;
using UnityEngine;
using Utils;
using Zenject;

namespace Map.Levels
{
    public abstract class Level : MonoBeh
    {
        #region Fields

        [Inject] protected readonly LevelHasBeenClicked _levelHasBeenClicked;
        [SerializeField] private tk2dUIItem _uiItem;

        #endregion


        #region Methods

        public abstract void Setup(ILevelParams levelParams = null);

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

        protected abstract void OnClick();

        #endregion
    }
}
