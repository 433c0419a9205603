/*
 * Shows or hides a settings section, initializing its help group on show and disposing it on hide,
 * so the help group's event hooks follow visibility.
 */
using UnityEngine;

namespace Windows.Settings
{
    public class ContentGroup : MonoBehaviour
    {
        #region inspector variables
        [SerializeField] private HelpGroup _helpGroup;
        #endregion
        
        public void SetActive(bool value)
        {
            if (value)
            {
                _helpGroup.Initialize();
            }
            else
            {
                _helpGroup.Dispose();
            }

            gameObject.SetActive(value);
        }
    }
}
