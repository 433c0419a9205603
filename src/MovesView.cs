/*
 * Holds the text component that MovesController writes the remaining move count into.
 */
using UnityEngine;

public class MovesView : MonoBehaviour
{
    public TextMeshController MovesText;
}
