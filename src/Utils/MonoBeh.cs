// The game's own MonoBehaviour base (no file of the project held it), written from its callers: subclasses
// override Initialize()/Dispose() (calling base), use [Inject] fields in Initialize, and call SetActive(bool) and
// Destroy().
using UnityEngine;
using Zenject;

namespace Utils
{
    /// <summary>
    /// A MonoBehaviour with a life cycle: Initialize runs once its [Inject] members are set,
    /// Dispose when it is destroyed.
    /// </summary>
    public class MonoBeh : MonoBehaviour
    {
        [PostInject]
        private void OnInjected()
        {
            Initialize();
        }

        private void OnDestroy()
        {
            Dispose();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void Dispose()
        {
        }

        public virtual void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        /// <summary>
        /// Destroys this object's game object (windows, sections and items override it to report first).
        /// </summary>
        public virtual void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
