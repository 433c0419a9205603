/*
 * Starts the cloud idle animation at a random point in its clip, so clouds that share the clip
 * don't move in step.
 */
using UnityEngine;

namespace Map.Clouds
{
    public class CloudRandomFrame : MonoBehaviour
    {

        public CloudRandomFrame()
        {
        }

        private void Start()
        {
            var animation = this.GetComponent<Animation>();
            animation["CloudIdleAnimation"].time = Random.Range(0f, animation["CloudIdleAnimation"].length);
            animation.Play();
        }
    }
}
