/*
 * Lets the user open two Vk groups and labels each button by whether the user already belongs to
 * that group. Initialize starts two independent membership checks through the Vk adapter; each
 * reply updates its own flag and relabels both buttons. Opening a group needs a connection and a
 * Vk login. When logged out, the window shows a spinner, clears the close flag and starts a Vk
 * login; the login handler restores the view and, on success, checks membership again.
 */
using Social_Legacy;
using SocialNetworks;
using SocialNetworks.Adapters;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.SocialProfiles;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using Windows_Legacy;
using Windows_Legacy.ConfirmSocial;
using Zenject;

namespace Windows_Legacy.VkGroup
{
    public class VkGroupWindow : BaseWindow
    {
        #region Fields

        [Inject]
        private ISocialController _socialController;

        [Inject]
        private ISocialAdapterSelector _socialAdapterSelector;

        [SerializeField]
        private TextMeshController _thButtonText;

        [SerializeField]
        private TextMeshController _officialButtonText;

        [SerializeField]
        private GameObject _group;

        [SerializeField]
        private GameObject _spinner;

        private const string OFFICIAL_GROUP_URL = "http://vk.com/vkgames";
        private const string TH_GROUP_URL = "https://community.example/vk-group";

        /// <summary>
        /// Both flags start false and only a successful reply changes them, so a failed check keeps
        /// the last known value.
        /// </summary>
        private bool _isThGroupMember;
        private bool _isOfficialGroupMember;
        #endregion

        #region Publics

        public override void Initialize(BaseWindowParams @params)
        {
            _socialController.OnLoginFinished += OnSocialLoginFinished;

            base.Initialize(@params);

            _group.SetActive(true);

            CheckGroups();
        }

        public override void OnClose()
        {
            _socialController.OnLoginFinished -= OnSocialLoginFinished;

            base.OnClose();
        }

        #endregion

        #region Privates

        private void OfficialGroupButtonClick()
        {
            OpenGroup(OFFICIAL_GROUP_URL);
        }

        private void GameGroupButtonClick()
        {
            OpenGroup(TH_GROUP_URL);
        }

        /// <summary>
        /// If logged in to another network, the ConfirmSocial window opens for Vk instead of the
        /// page. If logged out, a Vk login starts, and the page is not opened when it finishes.
        /// </summary>
        private void OpenGroup(string url)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            if (_socialController.IsLogined())
            {
                if (_socialController.GetCurrentType() == SocialNetworkId.Vk)
                {
                    Application.OpenURL(url);
                }
                else
                {
                    WindowsManager.OpenWindow(WindowType.ConfirmSocial, new ConfirmSocialWindowParams(SocialNetworkId.Vk));
                }
            }
            else
            {
                StartIndication();
                _socialController.Login(SocialNetworkId.Vk, null);
            }
        }

        /// <summary>
        /// Clears the base window's _isUserCanCloseWindow and hides the group behind the spinner
        /// while a login is pending.
        /// </summary>
        private void StartIndication()
        {
            _isUserCanCloseWindow = false;
            _group.SetActive(false);
            _spinner.SetActive(true);
        }

        /// <summary>
        /// Undoes StartIndication, for any login result.
        /// </summary>
        private void FinishIndication(bool value)
        {
            _isUserCanCloseWindow = true;
            _group.SetActive(true);
            _spinner.SetActive(false);
        }

        /// <summary>
        /// The two requests can complete in either order. Each callback rewrites both labels from
        /// both flags, so the final labels reflect both replies.
        /// </summary>
        private void CheckGroups()
        {
            var adapter = _socialAdapterSelector.GetVkAdapter();

            adapter.PerformIsMember(OFFICIAL_GROUP_URL, OnOfficialGroupMemberFinished);
            adapter.PerformIsMember(TH_GROUP_URL, OnThGroupMemberFinished);
        }

        /// <summary>
        /// Only a Success reply is parsed: a "response" field of 1 marks membership, and any other
        /// value clears it. Example: a body with response 1 sets the flag true, and the official
        /// button gets the second label.
        /// </summary>
        private void OnOfficialGroupMemberFinished(HttpResponse res)
        {
            switch (res.Type)
            {
                case HttpResponseType.Success:
                    {
                        var json = new JsonObject.JSON(res.www.text);
                        _isOfficialGroupMember = json.ToInt("response") == 1;
                        break;
                    }
            }

            UpdateButtonText();
        }

        private void OnThGroupMemberFinished(HttpResponse res)
        {
            switch (res.Type)
            {
                case HttpResponseType.Success:
                    {
                        var json = new JsonObject.JSON(res.www.text);
                        _isThGroupMember = json.ToInt("response") == 1;
                        break;
                    }
            }

            UpdateButtonText();
        }

        /// <summary>
        /// Each label shows its first text while its flag is false and its second once membership
        /// is confirmed.
        /// </summary>
        private void UpdateButtonText()
        {
            _thButtonText.SetText(_isThGroupMember == false
                ? "Вступить"
                : "Перейти");

            _officialButtonText.SetText(_isOfficialGroupMember == false
                ? "Вступить"
                : "Перейти");
        }

        /// <summary>
        /// Also runs for logins started elsewhere while the window is open, so each success re-runs
        /// both checks.
        /// </summary>
        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            var isSuccess = loginResponse.Code == (int)SocialUtilsCode.OK;

            FinishIndication(isSuccess);

            if (!isSuccess)
            {
                return;
            }

            CheckGroups();
        }

        #endregion
    }
}
