/*
 * Score progress bar initialized from GameParams and a StarsModel, exposing its Transform.
 */
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Stars;
using UnityEngine;

namespace Game_Legacy.Score
{
    public interface IProgressBar
    {
        Transform Transform { get; }
        void Initialize(GameParams gameParams, StarsModel stars);
    }
}
