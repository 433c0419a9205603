using System.Collections.Generic;
using Match3.Models.Seasons.Levels.Drops;
using UnityEngine;

namespace LevelEditor.Windows
{
    /// <summary>
    /// A window with a chances panel: the panel is filled by InitializeChancesPanel when the window
    /// opens, and Chances reads what the user set there.
    /// </summary>
    public abstract class WindowWithChancesPanel : Window
    {
        [SerializeField]
        protected ChancesPanel _chancesPanel;

        public List<ChanceData> Chances => _chancesPanel.Chances;

        public override void Initialize(WindowParams @params = null)
        {
            base.Initialize(@params);

            InitializeChancesPanel();
        }

        protected abstract void InitializeChancesPanel();
    }
}
