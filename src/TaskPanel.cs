/*
 * Lays out the goal nodes on the task panel using preset position sets chosen by target count, and
 * finds the node that shows a given target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskPanel : MonoBehaviour
{
    [SerializeField]
    private List<TaskPanelNode> _nodes = new List<TaskPanelNode>();

    [SerializeField]
    private List<NodePositionsData> _nodePositionsData = new List<NodePositionsData>();

    #region Nested classes

    [System.Serializable]
    private class NodePositionsData
    {
        public int Count;
        public List<Vector3> Positions = new List<Vector3>();
    }

    #endregion

    /// <summary>
    /// Needs a layout whose Count equals the number of targets, at least that many positions, and
    /// at least three nodes. With 2 targets, nodes 0 and 1 are positioned and initialized and node
    /// 2 is hidden.
    /// </summary>
    public void Initialize(List<LevelTarget> targets)
    {
        var data = _nodePositionsData.FirstOrDefault(c => c.Count == targets.Count);
        
        int i = 0;
        for (i = 0; i < targets.Count; i++)
        {
            _nodes[i].transform.localPosition = data.Positions[i];
            _nodes[i].Initialize(targets[i]);
        }

        // Index i continues from the first loop, so only the unused slots up to index 2 are
        // deactivated.
        for (; i < 3; i++)
        {
            _nodes[i].gameObject.SetActive(false);
        }
    }

    public TaskPanelNode GetTaskNode(LevelTarget data)
    {
        // Matches by Type and Color only, so the first node with the same pair is returned. Null
        // comes back when none matches.
        return _nodes.FirstOrDefault(c => c.Data.Type == data.Type && c.Data.Color == data.Color);
    }

    private void Start()
    {
    }


}
