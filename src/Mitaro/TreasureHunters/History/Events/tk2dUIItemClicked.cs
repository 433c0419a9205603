/*
 * Message carrying the clicked GameObject; CreateAction records its name.
 */
using UnityEngine;

namespace History.Events
{
    public class tk2dUIItemClicked
    {
        public GameObject GameObject;

        public tk2dUIItemClicked(GameObject gameObject)
        {
            GameObject = gameObject;
        }
    }
}
