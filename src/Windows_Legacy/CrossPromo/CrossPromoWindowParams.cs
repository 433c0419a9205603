/*
 * Carries the promo JSON, the sprite the window reparents and displays, and an optional close
 * callback whose null value also changes how the window closes.
 */
using JsonObject;
using System;

namespace Windows_Legacy.CrossPromo
{
    public class CrossPromoWindowParams : BaseWindowParams
    {
        public JSON Json;
        public tk2dSprite CachedSprite;
        public Action Callback;

        
        public CrossPromoWindowParams(JSON json, tk2dSprite cachedSprite, Action callback)
        {
            Json = json;
            CachedSprite = cachedSprite;
            Callback = callback;
        }
    }
}
