/*
 * Starts the cloud idle clip at a random time within its length, so each cloud instance begins at
 * a different frame.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Clouds
{
	public class CloudRandomFrame : MonoBehaviour 
	{
		private void Start() 
		{
			var animation = GetComponent<Animation>();
			animation["CloudIdleAnimation"].time = Random.Range(0f, animation["CloudIdleAnimation"].length);
			animation.Play();
		}
	}
}
