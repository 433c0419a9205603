/*
 * Carries the field type the clear-field window offers and the callback that receives that type
 * with the user's choice.
 */
using System;

namespace Windows.ClearField
{
	public partial class ClearFieldWindowParams : BaseWindowParams
	{
		public ClearFieldType Type;
		/// <summary>
		/// Called once per choice in the window: with a cancelled result on retry and a bought
		/// result after payment.
		/// </summary>
		public Action<ClearFieldType, ClearFieldResult> Callback;

		public ClearFieldWindowParams(ClearFieldType type, Action<ClearFieldType, ClearFieldResult> callback)
		{
			Type = type;
			Callback = callback;
		}
	}
}
