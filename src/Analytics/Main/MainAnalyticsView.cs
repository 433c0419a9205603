/*
 * An empty MonoBehaviour that adds no behaviour and serves only as a component type.
 */
using UnityEngine;

namespace Analytics.Main
{
	public class MainAnalyticsView : MonoBehaviour
	{
	} 
}
