/*
 * An empty MonoBehaviour whose prefab SocialInstaller binds as a single instance.
 */
using UnityEngine;

namespace Social
{
    public class SocialView : MonoBehaviour
    {

    }
}
