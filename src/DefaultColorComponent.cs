/*
 * Holds an item's color, which only SetColor changes, plus two inspector flags that are exposed
 * read-only.
 */
using UnityEngine;
using Events.GameEvents;

public class DefaultColorComponent : MonoBehaviour, IColorComponent
{
    [SerializeField] private bool _canMakeCombination = true;
    [SerializeField] private bool _canBeDestroyedInCombinaion = true;

    /// <summary>
    /// Holds the enum's zero value until SetColor is called.
    /// </summary>
    private ItemColor _color;

    #region Public Properties

    public bool CanMakeCombination { get { return _canMakeCombination; } }
    public bool CanBeDestroyedInCombination { get { return _canBeDestroyedInCombinaion; } }
    public ItemColor Color { get { return _color; } }

    #endregion

    #region Public Methods

    public void SetColor(ItemColor color)       
    {
        _color = color;
    }

    #endregion
}
