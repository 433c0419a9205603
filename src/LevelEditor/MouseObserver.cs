/*
 * Fires MouseUpSignal in each frame where the left or the right mouse button is released, firing
 * once even if both are released in that frame.
 */
using UnityEngine;
using LevelEditor.Signals;
using Zenject;

namespace LevelEditor
{
    public class MouseObserver : MonoBehaviour
    {
        [Inject] private readonly MouseUpSignal _mouseUpTrigger;

        private void Update()
        {
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                _mouseUpTrigger.Fire();
        }
    }
}
