/*
 * Shows or hides the whole game object this component sits on, children included.
 */
using UnityEngine;

namespace LevelEditor.Windows
{
    public class WindowsBackground : MonoBehaviour
    {
        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
    }
}
