/*
 * Holds the scene objects of the last-target screen and forwards its two private click handlers to
 * CloseAction and UseAction, which LastTargetController assigns in Initialize.
 */
using System;
using UnityEngine;

namespace Game.LastTarget
{
    public class LastTargetView : MonoBehaviour
    {
        public Transform MaskParentTransform;
        public MaskGenerator Mask;
        public GameObject Message;
        public GameObject UseButton;
        public GameObject Animator;

        [NonSerialized]
        public Action CloseAction;

        [NonSerialized]
        public Action UseAction;

        private void CloseButtonOnClick()
        {
            CloseAction();
        }

        private void UseButtonOnClick()
        {
            UseAction();
        }
    }
}
