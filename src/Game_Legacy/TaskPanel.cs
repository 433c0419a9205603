/*
 * Fills up to three task nodes: each task initializes the node at its index, leftover nodes are
 * hidden, and an optional aligner lays out only the visible ones.
 */
using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Tasks;
using UnityEngine;
using Input = UnityEngine.Input;

namespace Game_Legacy
{
    public class TaskPanel : MonoBehaviour
    {
        [SerializeField] private List<TaskPanelNode> _nodes = new List<TaskPanelNode>();
        [SerializeField] private CenterAligner _aligner;

        public void Initialize(List<Task> tasks)
        {
            int i = 0;
            for (i = 0; i < tasks.Count; i++)
            {
                _nodes[i].Initialize(tasks[i]);
                _nodes[i].gameObject.SetActive(true);
            }

            // This loop continues from the task count up to index 2, so _nodes needs at least
            // three entries and at most three tasks fit.
            for (; i < 3; i++)
            {
                _nodes[i].gameObject.SetActive(false);
            }

            if (_aligner == null)
            {
                return;
            }
            
            var activeNodes = _nodes.Where(node => node.gameObject.activeSelf).Select(node => node.transform).ToList();
            _aligner.SetObjects(activeNodes);
            _aligner.Align();
        }

        public void Initialize(List<LevelTask> tasks)
        {
            // Wrapping creates fresh Task objects, so every RemainingCount starts at the level
            // task's Count.
            Initialize(tasks.Select(t => new Task(t)).ToList());
        }

        public TaskPanelNode GetTaskNode(LevelTask data)
        {
            // Checks nodes in list order, hidden ones included, and returns the first whose id and
            // subtype match, or null.
            return _nodes.FirstOrDefault(c => c.Data.TaskId == data.TaskId && c.Data.SubType == data.SubType);
        }
    }
}
