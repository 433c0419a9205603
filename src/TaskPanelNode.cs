/*
 * Displays one level goal with its sprite and remaining count, and replaces the count with a check
 * mark once it reaches zero.
 */
using Zenject;
using UnityEngine;

public class TaskPanelNode : MonoBehaviour
{
    /// <summary>
    /// Filled by Zenject field injection; it must be set before Initialize, which uses it to pick
    /// the sprite.
    /// </summary>
    [Inject]
    protected ITaskGraphicsController _taskGraphicsController;

    [SerializeField]
    protected tk2dSprite _sprite;
    [SerializeField]
    protected TextMeshController _countText;
    [SerializeField]
    protected GameObject _checkMark;

    /// <summary>
    /// Local counter, separate from the target's Quantity, decremented only by DecreaseCount.
    /// </summary>
    private int _count;

    protected LevelTarget _data;

    public LevelTarget Data
    {
        get { return _data; }
    }

    public virtual void Initialize(LevelTarget data)
    {
        _data = data;
        _count = data.Quantity;
        _countText.SetText(data.Quantity.ToString());
        _sprite.SetSprite(_taskGraphicsController.GetSpriteName(data));
    }

    /// <summary>
    /// At exactly 0 the count text is hidden and the check mark shown. Further calls keep
    /// decrementing, but nothing is toggled again.
    /// </summary>
    public void DecreaseCount()
    {
        _count--;
        _countText.SetText(_count.ToString());

        if (_count == 0)
        {
            _countText.gameObject.SetActive(false);
            _checkMark.gameObject.SetActive(true);
        }
    }
}
