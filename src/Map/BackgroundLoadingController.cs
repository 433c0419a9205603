/*
 * Supplies the map background sprite collection for a season through the
 * OnSeasonBackgroundDownloaded delegate, whether the collection comes from the build, the asset
 * bundle cache or a download. Seasons below SeasonsCountInBuild load from resources; the others go
 * through a coroutine started on the view, which is a MonoBehaviour. Being offline without a
 * cached bundle, or a download error, falls back to the default season's collection.
 * _requestedSeasons holds the seasons whose bundle load is in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;

namespace Map
{
    public class BackgroundLoadingController
    {
        private readonly BackgroundLoadingView _view;

        public Action<tk2dSpriteCollectionData> OnSeasonBackgroundDownloaded;

        private List<int> _requestedSeasons = new List<int>();

        public BackgroundLoadingController(BackgroundLoadingView view)
        {
            _view = view;
        }

        /// <summary>
        /// Example with SeasonsCountInBuild 3: seasons 0 to 2 are delivered at once from resources.
        /// Season 5 while offline and uncached gets DefaultBackgroundSeason. Season 5 while online,
        /// or when cached, is loaded asynchronously.
        /// </summary>
        public void RequestSeasonBackground(int season)
        {
            if (season < _view.SeasonsCountInBuild)
            {
                InvokeOnSeasonBackgroundDownloaded(GetCollection(season));
                return;
            }

            if (Application.internetReachability == NetworkReachability.NotReachable && !IsSeasonCached(season))
            {
                InvokeOnSeasonBackgroundDownloaded(GetCollection(_view.DefaultBackgroundSeason));
                return;
            }

            _view.StartCoroutine(LoadFromCacheOrDownload(season));
        }

        /// <summary>
        /// Collection names are one-based, so season 0 loads MapBackground1.
        /// </summary>
        private tk2dSpriteCollectionData GetCollection(int season)
        {

            var collectionName = "MapBackground" + (season + 1);
            var collection = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(collectionName);
            return collection;
        }

        /// <summary>
        /// Uses version 0, the same version that LoadFromCacheOrDownload gets, so the check and the
        /// load refer to the same cache entry.
        /// </summary>
        private bool IsSeasonCached(int season)
        {
            return Caching.IsVersionCached(GetUrl(season), 0);
        }

        private IEnumerator LoadFromCacheOrDownload(int season)
        {
            while (!Caching.ready)
            {
                yield return null;
            }

            // A season already in flight is dropped here without its own callback; the single
            // shared delegate fires when the first load finishes. Add follows this check before
            // any yield, so two coroutines cannot both pass it.
            if (_requestedSeasons.Contains(season))
            {
                yield break;
            }

            using (WWW www = WWW.LoadFromCacheOrDownload(GetUrl(season), 0))
            {
                _requestedSeasons.Add(season);

                yield return www;
                if (www.error != null)
                {
                    Debug.Log("[BackgroundLoading] Map background error: " + www.error);

                    // On error the default collection is sent, and the season is removed from the
                    // in-flight list so a later request can retry it.
                    InvokeOnSeasonBackgroundDownloaded(GetCollection(_view.DefaultBackgroundSeason));
                    _requestedSeasons.Remove(season);
                    yield break;
                }


                AssetBundle bundle = www.assetBundle;
                AssetBundleRequest request = bundle.LoadAssetAsync(string.Format("MapBackground{0}", season + 1));
                yield return request;

                var collection = ((GameObject) request.asset).GetComponent<tk2dSpriteCollectionData>();

                // Unload(false) frees the bundle but keeps the collection already loaded from it
                // usable.
                bundle.Unload(false);

                _requestedSeasons.Remove(season);

                InvokeOnSeasonBackgroundDownloaded(collection);
            }
        }

        /// <summary>
        /// Example: season 4 gives BundlesUrl, then the platform name, then mapbackground5, joined
        /// by slashes.
        /// </summary>
        private string GetUrl(int season)
        {
            return string.Format("{0}/{1}/mapbackground{2}",
                _view.BundlesUrl, Utility.GetPlatformName(), season + 1);
        }

        private void InvokeOnSeasonBackgroundDownloaded(tk2dSpriteCollectionData collection)
        {
            if (OnSeasonBackgroundDownloaded != null)
            {
                OnSeasonBackgroundDownloaded(collection);
            }
        }
    }
}
