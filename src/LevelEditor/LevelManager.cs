/*
 * Holds the current level in a static property whose setter fires LevelChangedSignal on every
 * assignment. Any code that replaces the level therefore notifies listeners, even when it assigns
 * the same object. That signal is stored statically by the constructor, so Level can only be set
 * after the container has built this class. Initialize registers the FillLevel event handler and
 * subscribes to user field edits and to the all-modules-ready signal, and Dispose undoes all
 * three.
 */
using EventHanders = LevelEditor.EventHanders;
using Events = LevelEditor.Events;
using LevelEditor.Signals;
using System;
using JetBrains.Annotations;
using Match3.Models.Seasons.Levels;
using Zenject;
using Legacy.Common.PostInitialize;

namespace LevelEditor
{
    public class LevelManager: IInitializable, IDisposable
    {
        [PublicAPI]
        private static LevelChangedSignal _levelChangedTrigger;
        private UserChangedFieldSignal _userChangedFieldSignal;
        private AllSceneModulesInitialized _allSceneModulesInitialized;
        private readonly HistoryStepRequiredSignal _historyStepRequiredTrigger;

        /// <summary>
        /// Being static, the level outlives a single scene container, which is why
        /// OnAllSceneModulesInitialized handles both an empty and an existing level.
        /// </summary>
        private static LevelModel _level;
        public static LevelModel Level
        {
            get => _level;
            set
            {
                _level = value;

                _levelChangedTrigger.Fire();
            }
        }

        public LevelManager(
            LevelChangedSignal levelChangedTrigger, 
            UserChangedFieldSignal userChangedFieldSignal, 
            HistoryStepRequiredSignal historyStepRequiredTrigger,
            AllSceneModulesInitialized allSceneModulesInitialized)
        {
            _levelChangedTrigger = levelChangedTrigger;
            _userChangedFieldSignal = userChangedFieldSignal;
            _historyStepRequiredTrigger = historyStepRequiredTrigger;
            _allSceneModulesInitialized = allSceneModulesInitialized;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHanders.FillLevel>();

            _userChangedFieldSignal += OnUserChangedField;
            _allSceneModulesInitialized += OnAllSceneModulesInitialized;
        }

        public void OnAllSceneModulesInitialized()
        {
            // With no level yet, a new blank model is assigned, and the setter fires the change
            // signal. Otherwise the signal is fired directly, so listeners redraw the existing
            // level.
            if (Level == null)
            {
                Level = new LevelModel();
            }
            else
            {
                _levelChangedTrigger.Fire();
            }
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHanders.FillLevel>();

            _userChangedFieldSignal -= OnUserChangedField;
            _allSceneModulesInitialized -= OnAllSceneModulesInitialized;
        }

        /// <summary>
        /// Every user edit is published as a UserChangedField event. Only when the flag is true
        /// does the history signal fire, which makes HistoryManager append a snapshot.
        /// </summary>
        private void OnUserChangedField(bool addStepToHistory)
        {
            EventPublisher.Publish(new Events.UserChangedField());

            if (addStepToHistory)
                _historyStepRequiredTrigger.Fire();
        }
    }
}
