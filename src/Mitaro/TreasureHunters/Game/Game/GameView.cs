/*
 * Holds scene references: rows of background cells as a nested serializable array, and the exit
 * and settings buttons that GameController toggles.
 */
using Spine.Unity;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Game
{
  public class GameView : MonoBehaviour
  {
    public BackgroundCellLine[] BackgroundLines;
    public GameObject ExitButton;
    public GameObject SettingsButton;

    [System.Serializable]
    public class BackgroundCellLine
    {
      public GameObject[] Cells;
    }
  }
}
