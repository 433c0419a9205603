using UnityEngine;

namespace Scenes.Match3.Fields.Blackouts.Cells
{
    /// <summary>
    /// One cell of the field's blackout: its mask lets the cell show through the dimming, its
    /// collider lets the cell be played.
    /// </summary>
    public class BlackoutCell : MonoBehaviour
    {
        [SerializeField] private GameObject _mask;
        [SerializeField] private BoxCollider _collider;

        public void SwitchMask(bool value)
        {
            _mask.SetActive(value);
        }

        public void SwitchCollider(bool value)
        {
            _collider.enabled = value;
        }
    }
}
