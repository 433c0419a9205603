/*
 * Fills the panel's nodes from the level targets, hides the unused ones, and centres the visible
 * ones with the aligner.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mitaro.GUI;

namespace Game
{
    public class TaskPanel : MonoBehaviour
    {
        [SerializeField]
        private List<TaskPanelNode> _nodes = new List<TaskPanelNode>();

        [SerializeField]
        private CenterAligner _aligner;

        public void Initialize(List<LevelTarget> targets)
        {
            var itemIndex = 0;
            for (itemIndex = 0; itemIndex < targets.Count; itemIndex++)
            {
                _nodes[itemIndex].Initialize(targets[itemIndex]);
                _nodes[itemIndex].gameObject.SetActive(true);
            }

            // itemIndex carries over from the first loop, so this hides the nodes from
            // targets.Count up to index 2. For example, two targets fill nodes 0 and 1 and hide
            // node 2.
            for (; itemIndex < 3; itemIndex++)
            {
                _nodes[itemIndex].gameObject.SetActive(false);
            }

            // Only active nodes go to the aligner, so centring is based on the visible nodes
            // alone.
            var list = _nodes
                .Where(node => node.gameObject.activeSelf)
                .Select(node => node.transform)
                .ToList();
            
            _aligner.SetObjects(list);
            _aligner.Align();
        }

        /// <summary>
        /// Matches by Type and SubType rather than by reference, and returns null when no node
        /// matches.
        /// </summary>
        public TaskPanelNode GetTaskNode(LevelTarget data)
        {
            return _nodes.FirstOrDefault(c => c.Data.Type == data.Type && c.Data.SubType == data.SubType);
        }
    }
}
