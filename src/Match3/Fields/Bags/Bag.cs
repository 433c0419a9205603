using UnityEngine;

namespace Match3.Fields.Bags
{
    /// <summary>
    /// The bag under a column that collects the down items reaching the field's bottom; the level's
    /// Bags flags say which columns have one.
    /// </summary>
    public class Bag : MonoBehaviour
    {
    }
}
