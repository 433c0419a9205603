/*
 * Declares an empty MonoBehaviour for the field, with no members.
 */
using UnityEngine;


namespace Mitaro.TreasureHunters.Game.Field
{
	public class FieldView : MonoBehaviour
	{
		public FieldView()
		{
		}
	}
}
