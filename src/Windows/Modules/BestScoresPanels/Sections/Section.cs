/*
 * Abstract base for panel sections. Each subclass reports its SectionId, which the panel checks
 * and the factory uses to name the prefab, and Setup stores the level for subclasses to read.
 */
using System;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Utils;
using Windows.Modules.BestScoresPanels.Sections.Factory;
using Zenject;
using Object = UnityEngine.Object;

namespace Windows.Modules.BestScoresPanels.Sections
{
    public abstract class Section : MonoBeh
    {
        public abstract SectionId SectionId { get; }

        protected ClassicLevelInfo _levelInfo;

        public virtual void Setup(ClassicLevelInfo levelInfo)
        {
            _levelInfo = levelInfo;
        }
    }
}
