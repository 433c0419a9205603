using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace LevelEditor.Windows
{
    /// <summary>
    /// Opens the editor's windows from their prefabs, one window per type, on a stack: the window
    /// opened last is the one shown, the ones below it are hidden until it closes. The background
    /// shows while any window is open.
    /// </summary>
    public class WindowsManager : MonoBehaviour
    {
        [Inject]
        private readonly IInstantiator _instantiator;

        [SerializeField]
        private List<Window> _windowPrefabs = new List<Window>();
        [SerializeField]
        private WindowsBackground _background;

        private readonly List<Window> _openedWindows = new List<Window>();

        public void OpenWindow(WindowType windowType, WindowParams @params = null)
        {
            // A window already open is not opened twice.
            if (GetOpenedWindow<Window>(windowType) != null)
            {
                return;
            }

            var prefab = _windowPrefabs.First(w => w.WindowType == windowType);
            var window = _instantiator.InstantiatePrefabForComponent<Window>(prefab.gameObject);
            window.transform.parent = transform;
            window.transform.localPosition = Vector3.zero;

            if (_openedWindows.Count > 0)
            {
                _openedWindows[_openedWindows.Count - 1].SetActive(false);
            }

            // Listed before Initialize, so a window that closes itself while initializing is found.
            _openedWindows.Add(window);
            window.SetActive(true);
            _background.SetActive(true);
            window.Initialize(@params);
        }

        public void CloseWindow(WindowType windowType)
        {
            var window = GetOpenedWindow<Window>(windowType);
            if (window == null)
            {
                return;
            }

            _openedWindows.Remove(window);
            window.OnClose();
            window.Destroy();

            if (_openedWindows.Count > 0)
            {
                var top = _openedWindows[_openedWindows.Count - 1];
                top.SetActive(true);
                top.OnFocus();
            }
            else
            {
                _background.SetActive(false);
            }
        }

        /// <summary>
        /// The open window of that type, shown or hidden under another; null when none is open.
        /// </summary>
        public T GetOpenedWindow<T>(WindowType windowType) where T : Window
        {
            return _openedWindows.FirstOrDefault(w => w.WindowType == windowType) as T;
        }
    }
}
