/*
 * Scene component holding the game screen's exit and settings buttons and the background cell
 * objects grouped by line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Game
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
