/*
 * Holds the promo JSON, the sprite already loaded for it, and an optional Action that
 * CrossPromoWindow invokes on close. A null Callback also makes that window close immediately.
 */
using System;
using JsonObject;
using UnityEngine;

namespace Windows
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
