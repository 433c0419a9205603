/*
 * One button per server type: Initialize hooks the child tk2dUIItem's click so it reports this
 * button's ServerType to the callback, and Select colours the sprite green when chosen, red
 * otherwise.
 */
using System;
using UnityEngine;

namespace DevTools.Menu {
    public class ServerButton : MonoBehaviour {
        public ServerType ServerType;
        
        [SerializeField] tk2dSprite _sprite;

        Action<ServerType> _callback;

        #region Mono

        public void Initialize(Action<ServerType> callback, bool isActive) {
            _callback = callback;
            GetComponentInChildren<tk2dUIItem>().OnClick += OnClick;
            Select(isActive);
        }

        #endregion
        
        public void Select(bool value) {
            _sprite.color = value ? Color.green : Color.red;
        }

        void OnClick() {
            _callback(ServerType);
        }
    }
}
