/*
 * Carries the promo JSON, the preloaded banner sprite that the window reparents into itself, and
 * an optional callback that runs on close and also disables the close fade-in.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.CrossPromo
{
    public class CrossPromoWindowParams : BaseWindowParams
    {
        public JsonObject.JSON Json;
        public tk2dSprite CachedSprite;
        public Action Callback;

        public CrossPromoWindowParams(JsonObject.JSON json, tk2dSprite cachedSprite, Action callback)
        {
            Json = json;
            CachedSprite = cachedSprite;
            Callback = callback;
        }
    }
}
