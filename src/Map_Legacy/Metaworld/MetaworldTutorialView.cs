/*
 * Scene objects that the tutorial controller shows, tints, moves and reparents.
 */
using UnityEngine;

namespace Map_Legacy.Metaworld {
	public class MetaworldTutorialView : MonoBehaviour {
		public GameObject Background;
		public GameObject TutorialGroup;
		public GameObject Arrow;
		public GameObject MetaworldButton;
	}
}
