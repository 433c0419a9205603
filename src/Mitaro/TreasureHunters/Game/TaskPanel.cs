/*
 * Fills the task panel's nodes from the level targets, hides the unused ones and re-centres the
 * visible ones.
 */
using Mitaro.GUI;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Mitaro.TreasureHunters.Game
{
    public class TaskPanel : MonoBehaviour
    {
        [SerializeField] private CenterAligner _aligner;

        [SerializeField] private List<TaskPanelNode> _nodes = new List<TaskPanelNode>();

        /// <summary>
        /// Target i goes to node i. If there are more targets than nodes, the indexing throws.
        /// </summary>
        public void Initialize(List<LevelTarget> targets)
        {
            int i = 0;
            for (i = 0; i < targets.Count; i++)
            {
                _nodes[i].Initialize(targets[i]);
                _nodes[i].gameObject.SetActive(true);
            }

            // The loop continues from the index where the first loop stopped. It hides slots up to
            // index 2, so the list needs at least three nodes. For example, 2 targets hide only
            // node 2.
            for (; i < 3; i++)
                _nodes[i].gameObject.SetActive(false);

            // Only active nodes are passed to the aligner, so 2 targets are centred as a pair.
            var objectsToAlign = _nodes
                .Where(node => node.gameObject.activeSelf)
                .Select(node => node.transform)
                .ToList();
            _aligner.SetObjects(objectsToAlign);
            _aligner.Align();
        }

        /// <summary>
        /// Matches on Type and SubType only and returns null when no node matches.
        /// </summary>
        public TaskPanelNode GetTaskNode(LevelTarget data)
        {
            return _nodes.FirstOrDefault(c => c.Data.Type == data.Type && c.Data.SubType == data.SubType);
        }
    }
}
