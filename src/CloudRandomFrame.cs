/*
 * On start, jumps the cloud idle clip to a random time within its length, then plays it.
 */
using UnityEngine;

public class CloudRandomFrame : MonoBehaviour
{
    private void Start()
    {
        Animation animation = GetComponent<Animation>();
        animation["CloudIdleAnimation"].time = UnityEngine.Random.Range(0, animation["CloudIdleAnimation"].length);
        animation.Play();
    }
}
