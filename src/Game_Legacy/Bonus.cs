/*
 * Holds scene references for one bonus button's visual groups and count texts. On click it
 * publishes a BonusClicked event carrying its BonusId.
 */
using Game_Legacy.Bonuses.Events;
using Scenes.Match3.Bonuses;
using UnityEngine;

namespace Game_Legacy
{
    public class Bonus : MonoBehaviour
    {
        public BonusId BonusId;
        public GameObject AvailableGroup;
        public GameObject UnavailableGroup;
        public TextMeshController UnavailableGroupTitle;
        public TextMeshController Count;
        public GameObject Content;
        public GameObject Glow;
        public GameObject Plus;
        public GameObject CountGroup;

        private void OnClick()
        {
            EventPublisher.Publish(new BonusClicked(BonusId));
        }
    }
}
