/*
 * Shows or hides a settings content page. Its help group is initialized when the page is shown and
 * disposed when it is hidden, before the object's active state changes.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.Settings
{
    public class ContentGroup : MonoBehaviour
    {
        [SerializeField]
        private HelpGroup _helpGroup;

        public void SetActive(bool value)
        {
            if (value)
            {
                this._helpGroup.Initialize();
            }
            else
            {
                this._helpGroup.Dispose();
            }

            this.gameObject.SetActive(value);
        }
    }
}
