/*
 * Holds the scene references that LastTargetController positions and animates, and forwards the
 * two button clicks to CloseAction and UseAction, which the controller assigns in Initialize.
 */
using System;
using UnityEngine;

namespace Game_Legacy.LastTarget
{
    public class LastTargetView : MonoBehaviour
    {
        #region Public variables
        
        public Transform MaskParentTransform;
        public MaskGenerator Mask;
        public GameObject Message;
        public GameObject UseButton;
        public GameObject Animator;
        
        public Action CloseAction;
        public Action UseAction;

        #endregion

        /// <summary>
        /// Throws NullReferenceException if called before CloseAction is assigned.
        /// </summary>
        private void CloseButtonOnClick()
        {
            CloseAction.Invoke();
        }
        
        private void UseButtonOnClick()
        {
            UseAction.Invoke();
        }
    }
}
