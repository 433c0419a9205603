/*
 * Sets up an amount field that ranges from 0 to _maxCount and starts at the maximum; subclasses
 * grant that amount when the get button is clicked.
 */
using UnityEngine;
using Zenject;

namespace DevTools.Menu {
    public class BalanceController : MonoBehaviour {
        [SerializeField] protected IntField _count;
        [SerializeField] protected int _maxCount;

        #region Mono

        void Start() {
            _count.Initialize(0, _maxCount, _maxCount);
        }

        #endregion
        
        protected virtual void OnGetButtonClick() {}
    }
}
