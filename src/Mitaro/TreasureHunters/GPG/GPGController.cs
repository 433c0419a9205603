/*
 * Signs the player in to Google Play Games and keeps the saved login state in
 * GPGAchievementsDataHolder. PostInitialize and the unpause handler registered in Initialize both
 * go through LoginAtStartOrUnpause. Login checks that the Play Games app is installed and returns
 * at once if a session already exists. Otherwise it reports the start to GPGAnalyticsController
 * and calls PlayGamesPlatform.Authenticate. OnLoginFinished records the result and writes the
 * data, and a success also publishes GPGLoggedEvent.
 */
using Analytics.Main;
using GPG.Achievements;
using GPG.EventHandlers;
using GPG.Events;
using GooglePlayGames;
using System;
using System.Linq;
using UnityEngine;
using Zenject;

namespace GPG
{
    public class GPGController : IInitializable, IPostInitializable, IGPGController
    {
        private GPGView _view;
        private GPGAnalyticsController _gpgAnalyticsController;
        private IMainAnalyticsController _mainAnalyticsController;
        private GPGAchievementsDataHolder _dataHolder;

        public GPGController(GPGView view, GPGAchievementsDataHolder dataHolder, GPGAnalyticsController gpgAnalyticsController, IMainAnalyticsController mainAnalyticsController)
        {
            _view = view;
            _dataHolder = dataHolder;
            _gpgAnalyticsController = gpgAnalyticsController;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();
        }

        public void PostInitialize()
        {
            LoginAtStartOrUnpause();
        }

        /// <summary>
        /// The first start's attempt clears IsFirstAppStart whatever its result. If that attempt
        /// fails, IsUserLoggedToGPG stays false, so later starts and unpauses make no attempt until
        /// a login started another way succeeds.
        /// </summary>
        public void LoginAtStartOrUnpause()
        {
            if (_dataHolder.Data.IsFirstAppStart)
            {
                Login(new GPGLoginParams((isSuccess) => OnLoginFinished(isSuccess), GPGLoginCallReason.First));
            }
            else if (_dataHolder.Data.IsUserLoggedToGPG)
            {
                Login(new GPGLoginParams((isSuccess) => OnLoginFinished(isSuccess), GPGLoginCallReason.Auto));
            }
        }

        public void Login(BaseLoginParams @params)
        {
            // The base parameters are read as GPGLoginParams to reach CallReason.
            GPGLoginParams loginParams = @params as GPGLoginParams;

            // Without the Play Games app the callback gets false and the login stops here.
            if (!IsGPGInstalled())
            {
                if (loginParams.Callback != null)
                {
                    loginParams.Callback(false);
                }
                return;
            }

            // An existing session skips the analytics and GPGLoggedEvent; the callback still gets
            // true.
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                if (loginParams.Callback != null)
                {
                    loginParams.Callback(true);
                }
                return;
            }

            // When the login was started from LoginAtStartOrUnpause, its callback is also
            // OnLoginFinished. In that case it is left to the callback to run it once.
            Action<bool> processResult = (bool isSuccess) =>
            {
                if (loginParams.CallReason != GPGLoginCallReason.First && loginParams.CallReason != GPGLoginCallReason.Auto)
                {
                    OnLoginFinished(isSuccess);
                }
                if (loginParams.Callback != null)
                {
                    loginParams.Callback(isSuccess);
                }

                if (isSuccess)
                {
                    EventPublisher.Publish(new GPGLoggedEvent());
                    _mainAnalyticsController.SendInitGameServicesEvent();
                }
            };

            // This stores the call reason that SendGPGLoginFinished reuses later, so it has to run
            // before Authenticate can report back.
            _gpgAnalyticsController.SendGPGLoginStarted(loginParams.CallReason);

            PlayGamesPlatform.Activate();
            PlayGamesPlatform.Instance.Authenticate(processResult);
        }

        /// <summary>
        /// Returns true only when Android gives a launch intent for the Play Games package. An
        /// exception from that lookup leaves the intent null and counts as not installed.
        /// </summary>
        public bool IsGPGInstalled()
        {
            bool result = true;

            AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jPackageManager = jActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject jLaunchIntent = null;
            try
            {
                jLaunchIntent = jPackageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.google.android.play.games");
            }
            catch (Exception)
            {
            }

            result = jLaunchIntent != null;
            return result;
        }

        /// <summary>
        /// Analytics are sent before IsFirstAppStart is cleared, so the finish event still carries
        /// the first-start value.
        /// </summary>
        private void OnLoginFinished(bool isSuccess)
        {
            _gpgAnalyticsController.SendGPGLoginFinished(isSuccess);

            _dataHolder.Data.IsUserLoggedToGPG = isSuccess;

            if (_dataHolder.Data.IsFirstAppStart)
            {
                _dataHolder.Data.IsFirstAppStart = false;
            }

            _dataHolder.WriteData();
        }
    }
}
