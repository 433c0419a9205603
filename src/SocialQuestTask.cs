/*
 * Social-login quest row whose complete state comes straight from the snapshot's
 * IsSocialLoggedComplete flag.
 */
using UnityEngine;
using Zenject;
using Social;
using Windows;

public class SocialQuestTask : BaseQuestTask
{
    [Inject] private ISocialController _socialController;
    [Inject] private IWindowsController _windowsController;

    public override ViralQuestType TaskType {
        get { return ViralQuestType.Social; }
    }

    public override void Initialize(QuestProgressData data) {
        SetCompleteState(data.IsSocialLoggedComplete);
    }
}
