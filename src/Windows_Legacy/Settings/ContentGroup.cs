/*
 * Switches a settings section on or off, pairing activation with its help group's Initialize and
 * deactivation with Dispose, so payment subscriptions stay balanced.
 */
using UnityEngine;

namespace Windows_Legacy.Settings
{
    public class ContentGroup : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private HelpGroup _helpGroup;

        #endregion

        #region Privates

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

        #endregion
    }
}
