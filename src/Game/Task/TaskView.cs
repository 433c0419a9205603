/*
 * Scene component exposing the transform that flying items use and the task panel.
 */
using UnityEngine;

namespace Game.Task
{
    public class TaskView : MonoBehaviour
    {
        public Transform TaskParent;
        public TaskPanel TaskPanel;
    }
}
