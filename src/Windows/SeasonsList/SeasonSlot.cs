/*
 * Displays one entry of the seasons list and turns a tap on it into a SeasonSlotClicked event.
 * SetSeason fills the number, name, level range, stars, lock state and image for an index, and
 * hides the slot for indices outside 0 to 50. OnDown and OnClick together tell a tap from a drag.
 */
using System;
using Language;
using Map;
using UnityEngine;
using Windows.SeasonsList.Events;
using Zenject;

namespace Windows.SeasonsList
{
    public class SeasonSlot : MonoBehaviour
    {
        [Inject]
        private readonly IMapModel _mapModel;

        [SerializeField]
        private TextMeshController _seasonNumber;

        [SerializeField]
        private TextMeshController _seasonName;

        [SerializeField]
        private TextMeshController _levelsText;
        
        [SerializeField]
        private TextMeshController _starsText;

        [SerializeField]
        private GameObject _lockIcon;

        [SerializeField]
        private BoxCollider _collider;
        
        [SerializeField]
        private tk2dSprite _seasonImage;

        private Vector2 _onMouseDownPosition;

        /// <summary>
        /// int.MinValue marks a slot with no season yet, so the list window treats it as free on
        /// its first layout pass.
        /// </summary>
        private int _season = int.MinValue;

        public int Season
        {
            get { return _season; }
        }

        public void SetSeason(int index)
        {
            _season = index;
            
            if (_season < 0 || _season >= 51)
            {
                gameObject.SetActive(false);
                
                return;
            }
            
            gameObject.SetActive(true);
            
            // Pads one-digit numbers: index 8 shows "09-", index 9 shows "10-".
            string seasonNumberTxt = index >= 9 ? (index + 1).ToString() : "0" + (index + 1);
            _seasonNumber.SetText(seasonNumberTxt + "-");
            
            // A LangElement named SeasonName plus the 1-based number must exist, or Enum.Parse
            // throws.
            string seasonName = LanguageController.GetText((LangElement)Enum.Parse(typeof(LangElement), "SeasonName" + (index + 1)));

            // Names of 12 or more characters get the smaller size 8, shorter ones 11.
            _seasonName.GetComponent<TextMesh>().characterSize = seasonName.Length >= 12 ? 8 : 11;
            _seasonName.RefreshEffect();
            _seasonName.SetText(seasonName);
            int levelsFrom = index * Constants.MAX_LEVEL_IN_SEASON + 1;
            // The range always spans 20 levels; index 0 shows "1-20".
            _levelsText.SetText(LanguageController.GetText(LangElement.SeasonsListWindowLevels) + " " + levelsFrom + "-" + (levelsFrom + 20 - 1));
            _starsText.SetText(UserDataHolder.GetStarsForSeason(index) + "/" + 60);

            // Locked seasons get no collider, so they take no clicks, and they are drawn at 30%
            // alpha.
            bool isSeasonOpen = index <= UserDataHolder.GetOpenedLevel().OpenedSeason;
            _lockIcon.SetActive(!isSeasonOpen);
            _collider.enabled = isSeasonOpen;

            _seasonImage.SetSprite("mobile_" + (index + 1));
            
            _seasonImage.color = isSeasonOpen ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0.3f);
        }
        
        private void OnDown()
        {
            _onMouseDownPosition = Input.mousePosition;
        }

        private void OnClick()
        {
            // Adds the x and y movement since OnDown: pressing at (100, 200) and releasing at
            // (110, 215) gives 25, over the limit of 20, so nothing is published.
            Vector2 delta = Input.mousePosition.ToV2() - _onMouseDownPosition;
            float len = Mathf.Abs(delta.x) + Mathf.Abs(delta.y);
            
            if (len <= 20f && _season != _mapModel.CurrentSeason)
            {
                EventPublisher.Publish(new SeasonSlotClicked(_season));
            }
        }
    }
}
