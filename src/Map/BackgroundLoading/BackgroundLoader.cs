/*
 * Delivers the tk2d sprite collection for a season's map background through
 * OnSeasonBackgroundDownloaded. Seasons shipped in the build load from resources at once; later
 * seasons come from an asset bundle loaded from cache or downloaded by a coroutine on
 * AsyncProcessor, with the default season's background as fallback when offline and uncached or
 * when the download fails. _requestedSeasons holds seasons whose bundle load is in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Map.BackgroundLoading
{
    public class BackgroundLoader
    {
        public Action<tk2dSpriteCollectionData> OnSeasonBackgroundDownloaded;

        private readonly List<int> _requestedSeasons = new List<int>();
        private readonly BackgroundLoaderModel _model;
        private readonly AsyncProcessor _asyncProcessor;

        public BackgroundLoader(BackgroundLoaderModel model, AsyncProcessor asyncProcessor)
        {
            _model = model;
            _asyncProcessor = asyncProcessor;
        }

        public void RequestSeasonBackground(int season)
        {
            // With SeasonsCountInBuild at 5, seasons 0 to 4 take this branch and skip the network.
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
            // Season indices are zero-based here: season 0 loads MapBackground1.
            string name = "MapBackground" + (season + 1);
            tk2dSpriteCollectionData collection = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(name);
            return collection;
        }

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

            // A second request for a season already loading ends here without a callback of its
            // own; subscribers still get the first load's result.
            if (_requestedSeasons.Contains(season))
            {
                yield break;
            }

            using (WWW www = WWW.LoadFromCacheOrDownload(GetUrl(season), 0))
            {
                // Marked after the check with no yield in between, so two coroutines cannot both
                // pass it.
                _requestedSeasons.Add(season);

                yield return www;

                if (www.error != null)
                {
                    Log.Info("[BackgroundLoading] Map background error: " + www.error);
                    InvokeOnSeasonBackgroundDownloaded(GetCollection(_model.DefaultBackgroundSeason));
                    _requestedSeasons.Remove(season);
                    yield break;
                }

                AssetBundle bundle = www.assetBundle;
                AssetBundleRequest request = bundle.LoadAssetAsync(string.Format("MapBackground{0}", season + 1));

                yield return request;

                tk2dSpriteCollectionData collection =
                    ((GameObject)request.asset).GetComponent<tk2dSpriteCollectionData>();

                // Unloading with false frees the bundle but keeps the loaded collection usable.
                bundle.Unload(false);

                _requestedSeasons.Remove(season);
                InvokeOnSeasonBackgroundDownloaded(collection);
            }
        }

        private string GetUrl(int season)
        {
            // Season 6 maps to the platform folder's mapbackground7; the cache check uses the same
            // address and version 0.
            return string.Format("{0}/{1}/mapbackground{2}", _model.BundlesUrl, AssetBundles.Utility.GetPlatformName(),
                season + 1);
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
