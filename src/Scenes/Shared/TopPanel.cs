// The rewrite's top panel base (coins and lives panels; no file of the project held it), written from its callers:
// Show(reason[, immediately]), Hide(reason[, immediately]), Hide(), and OnShown/OnHided overrides.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Scenes.Modules.TopPanels;
using Utils;

namespace Scenes.Shared
{
    /// <summary>
    /// Shown while at least one reason holds: it scales in when the first reason comes and out when the last goes.
    /// </summary>
    public class TopPanel : MonoBeh
    {
        private const float Duration = 0.2f;

        private readonly HashSet<ShowReason> _reasons = new HashSet<ShowReason>();
        private bool _isShown = true;
        private Tweener _tweener;

        public void Show(ShowReason reason, bool immediately = false)
        {
            _reasons.Add(reason);
            UpdateVisibility(immediately);
        }

        public void Hide(ShowReason reason, bool immediately = false)
        {
            _reasons.Remove(reason);
            UpdateVisibility(immediately);
        }

        /// <summary>
        /// Drops every reason and hides at once.
        /// </summary>
        public void Hide()
        {
            _reasons.Clear();
            UpdateVisibility(true);
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHided()
        {
        }

        private void UpdateVisibility(bool immediately)
        {
            var isShown = _reasons.Count > 0;
            if (isShown == _isShown)
                return;
            _isShown = isShown;
            _tweener.Kill();
            var scale = isShown ? Vector3.one : Vector3.zero;
            if (immediately)
                transform.localScale = scale;
            else
                _tweener = transform.DOScale(scale, Duration);
            if (isShown)
                OnShown();
            else
                OnHided();
        }
    }
}
