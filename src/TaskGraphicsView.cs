/*
 * Holds the inspector-set table that maps item colors to the name fragments used in task sprite
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskGraphicsView : MonoBehaviour
{
    public List<TaskColorData> TaskColorsData = new List<TaskColorData>();

    /// <summary>
    /// Every color passed here needs an entry in TaskColorsData. With no match, FirstOrDefault
    /// yields null and reading Name throws.
    /// </summary>
    public string GetColorName(ItemColor color)
    {
        return TaskColorsData.FirstOrDefault(c => c.Color == color).Name;
    }

    [System.Serializable]
    public class TaskColorData
    {
        public ItemColor Color;

        public string Name;
    }
}
