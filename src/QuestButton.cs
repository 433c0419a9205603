/*
 * Hides itself once the quest reward has been taken, checking at Start and on each UpdateState
 * call; a click publishes QuestButtonClickEvent.
 */
using UnityEngine;
using Zenject;

public class QuestButton : BaseAnchorButton
{
	public override void UpdateState()
    {
        var viralProgress = ViralController.GetQuestProgress();
	    gameObject.SetActive(!viralProgress.IsRewardTook);
    }
	
	void Start ()
	{
	    UpdateState();
	}
    private void OnClick()
    {
	    EventPublisher.Publish(new Events.MapEvents.QuestButtonClickEvent());
    }
}
