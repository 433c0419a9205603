/*
 * Base login parameters carrying a callback that receives a bool result.
 */
using System;

namespace GPG
{
	public class BaseLoginParams
	{
		public Action<bool> Callback;

		public BaseLoginParams(Action<bool> callback)
		{
			Callback = callback;
		}
	}
}
