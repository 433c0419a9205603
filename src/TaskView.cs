/*
 * Scene holder for the parent transform of task markers and the task panel.
 */
using UnityEngine;

public class TaskView : MonoBehaviour
{
    public Transform TaskParent;
    public TaskPanel TaskPanel;

}
