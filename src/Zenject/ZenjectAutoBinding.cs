/*
 * Holds a component picked in the inspector and the way it should be bound. It runs in edit mode
 * too and exposes both values read-only.
 */
using ModestTree;
using ModestTree.Util;
using UnityEngine;

namespace Zenject
{
    [ExecuteInEditMode]
    public class ZenjectAutoBinding : MonoBehaviour
    {
        [SerializeField]
        private Component _component;
        [SerializeField]
        private BindTypes _bindType = BindTypes.ToInstance;

        public Component Component
        {
            get
            {
                return _component;
            }
        }

        public BindTypes BindType
        {
            get
            {
                return _bindType;
            }
        }

        /// <summary>
        /// Sets whether the component is bound as itself, through its interfaces, or both ways.
        /// </summary>
        public enum BindTypes
        {
            ToInstance,
            ToInterfaces,
            ToInstanceAndInterfaces
        }
    }
}
