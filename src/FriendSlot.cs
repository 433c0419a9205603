/*
 * Fills one ranking slot with a one-based position, a score and a name, and picks its border
 * sprite from an inspector list by whether the entry is the player. The stored index is exposed so
 * other code can tell which data row the slot shows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Windows;

public class FriendSlot : MonoBehaviour
{
    [SerializeField]
    private TextMeshController _score;
    [SerializeField]
    private TextMeshController _name;
    [SerializeField]
    private TextMeshController _position;
    [SerializeField]
    private tk2dSprite _border;
    [SerializeField]
    private tk2dSprite _dummy;
    [SerializeField]
    private List<SlotGraphicsData> _graphicsData = new List<SlotGraphicsData>();

    private int _index;

    public int Index
    {
        get { return _index; }
    }

    public void Initialize(int index, TopPersonData data)
    {
        _index = index;
        _score.SetText(data.Score.ToString());
        // Position is one-based: index 0 shows "1".
        _position.SetText((index + 1).ToString());
        _name.SetText(data.Name);
        var graphics = GetGraphicsData(data.PersonType == TopPersonType.Player);
        _border.SetSprite(graphics.BorderSpriteName);
    }

    /// <summary>
    /// Returns the first entry whose IsPlayer matches, or null if none does, so the list needs one
    /// entry for each case because Initialize uses the result without a check.
    /// </summary>
    private SlotGraphicsData GetGraphicsData(bool isPlayer)
    {
        return _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);
    }

    /// <summary>
    /// Serializable so the list can be edited in the inspector; Initialize reads only IsPlayer and
    /// BorderSpriteName from it.
    /// </summary>
    [System.Serializable]
    private class SlotGraphicsData
    {
        public bool IsPlayer;
        public string BorderSpriteName;
        public Color PositionTextColor;
        public string PositionBackSpriteName;
    }
}
