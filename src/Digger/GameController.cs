/*
 * Sets up and tears down a digger game session. Initialize first registers the session's event
 * handlers. It then prepares the world mover, fills the ground model, generates the ground views,
 * initializes TerraIncognita and prewarms the object pools. Next it publishes
 * DiggerGameInitialized. One second later it publishes SceneInitialized and sends the start
 * analytics event. Dispose removes the same five handlers. IsEnded is written by HandleMovesEnding
 * when the game runs out of options.
 */
using System;
using Analytics.Main;
using Digger.EventHandlers;
using Digger.Events;
using Digger.Generation;
using Scenes;
using Scenes.Events;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Digger
{
    public class GameController : IInitializable, IDisposable
    {
        private readonly GroundViewGenerator _groundViewGenerator;
        private readonly WorldMover _worldMover;
        private readonly TerraIncognita _terraIncognita;
        private readonly GroundModelGenerator _groundModelGenerator;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly CellsPool _cellsPool;
        private readonly ObjectsPool _objectsPool;

        public GameController(GroundViewGenerator groundViewGenerator, WorldMover worldMover, TerraIncognita terraIncognita, GroundModelGenerator groundModelGenerator, IMainAnalyticsController mainAnalyticsController, CellsPool cellsPool, ObjectsPool objectsPool)
        {
            _groundViewGenerator = groundViewGenerator;
            _worldMover = worldMover;
            _terraIncognita = terraIncognita;
            _groundModelGenerator = groundModelGenerator;
            _mainAnalyticsController = mainAnalyticsController;
            _cellsPool = cellsPool;
            _objectsPool = objectsPool;
        }

		/// <summary>
		/// HandleMovesEnding sets this to true. Nothing in this class resets it.
		/// </summary>
		public bool IsEnded {
			get;
			set;
		}

        public void Initialize()
        {
            // Handlers are registered before DiggerGameInitialized is published, so
            // CreateInactiveWindows receives that event.
            EventSubscriptions.Add<ReleaseItem>();
            EventSubscriptions.Add<RemoveObjectFromCell>();
            EventSubscriptions.Add<HandleMovesEnding>();
            EventSubscriptions.Add<CreateInactiveWindows>();
            EventSubscriptions.Add<SendAnalytics>();
            _worldMover.Initialize();
            _groundModelGenerator.FillGroundModel();
            _groundViewGenerator.Generate();
            _terraIncognita.Initialize();
            CreatePoolInstances();

            EventPublisher.Publish(new DiggerGameInitialized());
            // The coroutine delays the scene-ready event by one second of scaled game time.
            CoroutineExtensions.Execute(CoSceneInitialized());
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<ReleaseItem>();
            EventSubscriptions.Remove<RemoveObjectFromCell>();
            EventSubscriptions.Remove<HandleMovesEnding>();
            EventSubscriptions.Remove<CreateInactiveWindows>();
            EventSubscriptions.Remove<SendAnalytics>();
        }

        IEnumerator CoSceneInitialized()
        {
            yield return new WaitForSeconds(1);
            EventPublisher.Publish(new SceneInitialized(SceneId.Digger));
            _mainAnalyticsController.SendDiggerStartMetaEvent();
		}

        private void CreatePoolInstances()
        {
            // Prewarms the cells pool for 112 rows. It also creates one Block instance per row and
            // 56 instances each of Booster, Treasure and InvulnerableBlock, which is half the row
            // count.
            var rowsOnScreen = 112;
            _cellsPool.CreatePool(rowsOnScreen);
            for (var i = 0; i < rowsOnScreen; i++)
            {
                _objectsPool.CreateInstance(ObjectType.Block);
            }
            for (var i = 0; i < rowsOnScreen / 2; i++)
            {
                _objectsPool.CreateInstance(ObjectType.Booster);
            }
            for (var i = 0; i < rowsOnScreen / 2; i++)
            {
                _objectsPool.CreateInstance(ObjectType.Treasure);
            }
            for (var i = 0; i < rowsOnScreen / 2; i++)
            {
                _objectsPool.CreateInstance(ObjectType.InvulnerableBlock);
            }
        }
    }
}
