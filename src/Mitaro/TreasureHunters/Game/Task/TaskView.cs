/*
 * Gives scene references for where flying task items live and for the panel.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Task
{
    public class TaskView : MonoBehaviour
    {
        public Transform TaskParent;
        public TaskPanel TaskPanel;
    }
}
