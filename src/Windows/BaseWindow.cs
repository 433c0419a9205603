/*
 * Base for popup windows. It records whether the window is initialized between Initialize and
 * OnClose, and it animates showing and hiding by scaling the transform with DOTween. Show(true)
 * activates the object and grows it from zero to the scale the windows controller provides.
 * Show(false) shrinks it and deactivates it in OnHideComplete, with _isClosing true meanwhile.
 * HideInstantly and OnDestroy kill the running tween, so its completion does not fire on a hidden
 * or destroyed object. The empty params base type and a component holding flags for the top lives
 * and coins panels sit alongside.
 */
using DG.Tweening;
using UnityEngine;
using Sound;
using Zenject;

namespace Windows
{
    public class BaseWindow : MonoBehaviour, IWindowController
    {
        [Inject]
        protected IWindowsController _windowsController;
	    
        [SerializeField] private WindowType _windowType;
        
        protected bool _isClosing;
        protected Tweener _tweener;

        private bool _isInitialized;
        protected bool _isUserCanCloseWindow = true;

        public bool IsInitialized { get { return _isInitialized; } }
        public bool IsUserCanCloseWindow { get { return _isUserCanCloseWindow; } }
        public WindowType WindowType { get { return _windowType; } }

        protected virtual void CloseButtonClick()
        {
            _windowsController.CloseWindow(_windowType);
        }

        public virtual void Initialize(BaseWindowParams @params)
        {
            _isInitialized = true;
        }

        public virtual void OnClose()
        {
            _isInitialized = false;
        }

        public virtual void OnFocus()
        {
        }

        public void SetLocalPosition(Vector3 position)
        {
            transform.localPosition = position;
        }

        public virtual void Show(bool value = true)
        {
            if (value)
            {
                SoundPlayer.Play(SoundType.WindowIn);
                
                gameObject.SetActive(true);
                // Only x and y start at zero; z stays at 1 through both tweens.
                transform.localScale = Vector3.zero.SetZ(1);
                
                float scale = _windowsController.GetScaleForWindow();
                _tweener = transform.DOScale(new Vector3(scale, scale, 1), 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                SoundPlayer.Play(SoundType.WindowOut);

                _tweener = transform.DOScale(new Vector3(0, 0, 1), 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
                _isClosing = true;
            }
        }

        public void HideInstantly()
        {
            if (_tweener != null)
                _tweener.Kill();
            transform.localScale = Vector3.zero.SetZ(1);
            gameObject.SetActive(false);
            _isClosing = false;
        }

        public void Destroy()
        {
            // Calls the static Object.Destroy on the game object; this parameterless method only
            // wraps that call.
            Destroy(gameObject);
        }

        public TopPanelsSwitcher GetTopPanelsSwitcher()
        {
            // Returns null when the window has no TopPanelsSwitcher, as GetComponent does for any
            // missing component.
            return GetComponent<TopPanelsSwitcher>();
        }

        public WindowAnimator GetAnimator()
        {
            return GetComponent<WindowAnimator>();
        }

        private void OnDestroy()
        {
            if (_tweener != null)
                _tweener.Kill();
        }

        protected void OnHideComplete()
        {
            gameObject.SetActive(false);
            _isClosing = false;
        }
    }
    
    public abstract class BaseWindowParams
    {
    }
    
    
    public class TopPanelsSwitcher : MonoBehaviour
    {
        [SerializeField] private bool _isShowLivesPanel;
        [SerializeField] private bool _isShowCoinsPanel;

        public bool IsShowLivesPanel { get { return _isShowLivesPanel; } }
        public bool IsShowCoinsPanel { get { return _isShowCoinsPanel; } }
    }
}
