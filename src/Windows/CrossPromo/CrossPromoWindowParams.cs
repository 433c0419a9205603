/*
 * Carries the promo JSON, the preloaded banner sprite that the window re-parents and shows, and an
 * optional callback run on close.
 */
namespace Windows.CrossPromo
{
	using System;
	using JsonObject;

	public class CrossPromoWindowParams : BaseWindowParams
	{
		public JSON Json;
		public tk2dSprite CachedSprite;
		/// <summary>
		/// Being set also makes the window close without a soft close.
		/// </summary>
		public Action Callback;

		public CrossPromoWindowParams (JSON json, tk2dSprite cachedSprite, Action callback)
		{
			Json = json;
			CachedSprite = cachedSprite;
			Callback = callback;
		}
	}
}
