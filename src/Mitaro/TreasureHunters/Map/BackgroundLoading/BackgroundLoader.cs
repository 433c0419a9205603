/*
 * Supplies map background sprite collections by season through the OnSeasonBackgroundDownloaded
 * callback. Seasons bundled in the build load from resources. Others load from a cached or
 * downloaded asset bundle on the AsyncProcessor's coroutine. When offline with no cache, or when
 * the download fails, the default season's background is used.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.BackgroundLoading
{
    public class BackgroundLoader
    {
        public System.Action<tk2dSpriteCollectionData> OnSeasonBackgroundDownloaded;

        private readonly BackgroundLoaderModel _model;
        private readonly AsyncProcessor _asyncProcessor;
        /// <summary>
        /// Seasons with a download in flight. A second request for the same season ends without a
        /// callback while the first is pending.
        /// </summary>
        private List<int> _requestedSeasons = new List<int>();

        public BackgroundLoader(BackgroundLoaderModel model, AsyncProcessor asyncProcessor)
        {
            _model = model;
            _asyncProcessor = asyncProcessor;
        }

        public void RequestSeasonBackground(int season)
        {
            // With SeasonsCountInBuild 5, seasons 0 to 4 come from resources with no network use.
            if (season < _model.SeasonsCountInBuild)
            {
                InvokeOnSeasonBackgroundDownloaded(GetCollection(season));
                return;
            }

            if (Application.internetReachability == NetworkReachability.NotReachable && !IsSeasonCached(season))
            {
                InvokeOnSeasonBackgroundDownloaded(GetCollection(_model.DefaultBackgroundSeason));
                return;
            }

            _asyncProcessor.StartCoroutine(LoadFromCacheOrDownload(season));
        }

        private tk2dSpriteCollectionData GetCollection(int season)
        {
            // Names are one-based: season 0 loads "MapBackground1".
            var name = "MapBackground" + (season + 1);

            var collection = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(name);

            return collection;
        }

        private bool IsSeasonCached(int season)
        {
            // Checks the cache for this URL at version 0, the same version the download uses.
            return Caching.IsVersionCached(GetUrl(season), 0);
        }

        private IEnumerator LoadFromCacheOrDownload(int season)
        {
            // Waits for the cache system to be ready before checking or loading.
            while (!Caching.ready)
            {
                yield return null;
            }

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
                    Log.Info("[BackgroundLoading] Map background error: " + www.error, LogContext.Default);
                    // On error, sends the default background and removes the season from the
                    // in-flight set so that a later request retries.
                    InvokeOnSeasonBackgroundDownloaded(GetCollection(_model.DefaultBackgroundSeason));
                    _requestedSeasons.Remove(season);
                    yield break;
                }

                AssetBundle bundle = www.assetBundle;
                AssetBundleRequest request = bundle.LoadAssetAsync(string.Format("MapBackground{0}", season + 1));
                yield return request;

                tk2dSpriteCollectionData collection = ((GameObject)request.asset).GetComponent<tk2dSpriteCollectionData>();
                // Unloads the bundle with false, which keeps the loaded collection usable.
                bundle.Unload(false);

                _requestedSeasons.Remove(season);
                InvokeOnSeasonBackgroundDownloaded(collection);
            }
        }

        private string GetUrl(int season)
        {
            // The URL uses the bundle base, the platform name and a lowercase, one-based
            // "mapbackground" name.
            return string.Format("{0}/{1}/mapbackground{2}", _model.BundlesUrl, Utility.GetPlatformName(), season + 1);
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
