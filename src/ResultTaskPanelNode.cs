/*
 * A task panel node for the result screen that shows a completed or uncompleted mark.
 */
using UnityEngine;

public class ResultTaskPanelNode : TaskPanelNode
{
    [SerializeField] private GameObject _uncompleteCheckMark;

    public override void Initialize(LevelTarget data)
    {
        _sprite.SetSprite(_taskGraphicsController.GetSpriteName(data));
        // A quantity of zero shows the completed mark; any other value shows the uncompleted one.
        bool isQuantityZero = data.Quantity == 0;
        _checkMark.gameObject.SetActive(isQuantityZero);
        _uncompleteCheckMark.gameObject.SetActive(!isQuantityZero);
    }
}
