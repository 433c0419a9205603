/*
 * Base for one quest row in the quest window. Each subclass names its quest type and fills itself
 * from a QuestProgressData snapshot. SetCompleteState switches the background sprite, checker,
 * button and description color between the done and not-done looks.
 */
using com.BeldaZa;
using UnityEngine;

public abstract class BaseQuestTask : MonoBehaviour
{
    [SerializeField] private tk2dSprite _background;
    [SerializeField] private TextMeshController _description;
    [SerializeField] private GameObject _checker;
    [SerializeField] private GameObject _button;
    [SerializeField] private Color _colorComplete;
    [SerializeField] private Color _colorIncomplete;

    public abstract ViralQuestType TaskType { get; }
    public abstract void Initialize(QuestProgressData data);

    protected virtual void SetCompleteState(bool value) {
        _background.SetSprite(value ? "bg_task_complete" : "bg_task_incomplete");
        _checker.SetActive(value);
        _button.SetActive(!value);
        _description.SetEffectColor(value ? _colorComplete : _colorIncomplete);
    }
}
