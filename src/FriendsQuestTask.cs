/*
 * Friends quest row. On OK the task counts as done when the wall post is done, and on other
 * networks when enough friends are in game. The friend counter is hidden on OK and whenever the
 * task is complete.
 */
using System;
using UnityEngine;
using Zenject;
using Social;

public class FriendsQuestTask : BaseQuestTask
{
    [Inject] private ISocialController _socialController;

    [SerializeField] private TextMeshController _countText;
    [SerializeField] private GameObject _friendsCountGroup;

    public override ViralQuestType TaskType {
        get { return ViralQuestType.Friends; }
    }

    public override void Initialize(QuestProgressData data) {
        // The count is capped at three, so five friends in game show as 3/3.
        _countText.SetText($"{Math.Min(data.FriendsInGame, 3)}/{3}");
        // On OK this row shows the wall-post task, so the friend counter is hidden and
        // IsOkPostWallComplete decides the state.
        bool isOk = _socialController.GetCurrentType() == SocialNetworkType.OK;
        _friendsCountGroup.SetActive(!isOk);
        SetCompleteState(isOk ? data.IsOkPostWallComplete : data.IsFriendsInGameComplete);
    }

    protected override void SetCompleteState(bool value) {
        base.SetCompleteState(value);
        if (value) {
            _friendsCountGroup.SetActive(false);
        }
    }
}
