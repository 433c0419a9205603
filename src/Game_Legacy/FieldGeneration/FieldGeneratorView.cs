/*
 * Scene references for field generation: the field's parent transform, the per-column bag objects
 * and their parent object.
 */
using System;
using UnityEngine;

namespace Game_Legacy.FieldGeneration
{
	[Serializable]
	public class BackgroundCellLine
	{
		public GameObject[] Item;

		public BackgroundCellLine()
		{
		}
	}

	public class FieldGeneratorView : MonoBehaviour
	{
		public Transform FieldParent;

		public BackgroundCellLine BagsLine;

		public GameObject BagsParent;
	}
}
