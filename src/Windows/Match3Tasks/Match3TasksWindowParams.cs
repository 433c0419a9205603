/*
 * Holds the level model whose tasks the tasks window lists, plus the callback it invokes once the
 * window has closed.
 */
using System;
using Match3.Models.Seasons.Levels;

namespace Windows.Match3Tasks
{
    public class Match3TasksWindowParams : IWindowParams
    {
        public readonly Action OnClose;
        public readonly LevelModel LevelModel;

        public Match3TasksWindowParams(LevelModel levelModel, Action onClose)
        {
            OnClose = onClose;
            LevelModel = levelModel;
        }
    }
}
