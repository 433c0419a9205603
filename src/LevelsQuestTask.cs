/*
 * Levels quest row: it shows finished levels out of ten, takes its state from IsLevelsComplete and
 * hides the counter group once complete.
 */
using UnityEngine;

public class LevelsQuestTask : BaseQuestTask
{
    [SerializeField] private TextMeshController _countText;
    [SerializeField] private GameObject _friendsCountGroup;

    public override ViralQuestType TaskType {
        get { return ViralQuestType.Levels; }
    }

    public override void Initialize(QuestProgressData data) {
        SetCompleteState(data.IsLevelsComplete);
        // Unlike the friends count this value is not capped, so 12 finished levels show as 12/10.
        _countText.SetText($"{data.LevelsComplete}/{10}");
    }

    protected override void SetCompleteState(bool value) {
        base.SetCompleteState(value);
        if (value) {
            _friendsCountGroup.SetActive(false);
        }
    }
}
