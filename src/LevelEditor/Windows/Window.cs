/*
 * Serves as the base for editor windows. Initialize, OnClose and OnFocus are empty hooks for
 * subclasses. The close button asks the injected WindowsManager to close the window of this
 * window's serialized type. SetActive keeps IsActive matching the GameObject's active state.
 */
using LevelEditor.Level;
using UnityEngine;
using Zenject;

namespace LevelEditor.Windows
{
    public class Window : MonoBehaviour
    {
        [Inject]
        private readonly WindowsManager _windowsManager;

        [SerializeField]
        private WindowType _windowType;

        public bool IsActive { get; private set; }
        public WindowType WindowType => _windowType;

        public virtual void Initialize(WindowParams @params = null)
        {

        }
        public virtual void OnClose()
        {

        }
        public virtual void OnFocus()
        {

        }
        public virtual void OnCloseButtonClick()
        {
            _windowsManager.CloseWindow(_windowType);
        }


        public void Destroy()
        {
            // The GameObject argument selects the static UnityEngine.Object.Destroy, not this
            // method, so there is no recursion.
            Destroy(gameObject);
        }
        public void SetActive(bool value)
        {
            IsActive = value;
            gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Subclasses carry each window's inputs, and windows cast them back with "as".
    /// </summary>
    public abstract class WindowParams { }
}
