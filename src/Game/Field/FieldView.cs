/*
 * Empty MonoBehaviour that marks the field's scene object.
 */
using UnityEngine;

namespace Game.Field
{
    public class FieldView : MonoBehaviour
    {
    }
}
