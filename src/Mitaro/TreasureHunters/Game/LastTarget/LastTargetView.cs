/*
 * Holds the scene objects that the last-target screen shows and forwards its two button clicks to
 * delegates. LastTargetController assigns those delegates in Initialize; a click before that
 * invokes a null delegate and throws.
 */
namespace Mitaro.TreasureHunters.Game.LastTarget
{
    using System;
    using Field;
    using UnityEngine;

    public class LastTargetView : MonoBehaviour
    {
        public Transform MaskParentTransform;
        public MaskGenerator Mask;
        public GameObject Message;
        public GameObject UseButton;
        public GameObject Animator;
        public Action CloseAction;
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
