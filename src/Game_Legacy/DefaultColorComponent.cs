/*
 * Holds an item's color, which is set only through SetColor, and three inspector flags for
 * combination rules. The flags default to true and are exposed through read-only properties.
 */
using Scenes.Match3.Items;
using UnityEngine;

namespace Game_Legacy
{
	public class DefaultColorComponent : MonoBehaviour, IColorComponent
	{
		public bool CanMakeCombination { get { return _canMakeCombination; } }
		public bool CanBeDestroyedInCombination { get { return _canBeDestroyedInCombinaion; } }
		public ItemColor Color { get { return _color; } }
		public bool CanMoveInCenterOfCombination { get { return _canMoveInCenterOfCombination; } }

		[SerializeField]
		private bool _canMakeCombination = true;
		[SerializeField]
		private bool _canBeDestroyedInCombinaion = true;
		[SerializeField]
		private bool _canMoveInCenterOfCombination = true;

		/// <summary>
		/// Holds the enum's default value until SetColor runs.
		/// </summary>
		private ItemColor _color;

		public void SetColor(ItemColor color)
		{
			_color = color;
		}
	}
}
