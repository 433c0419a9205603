/*
 * Scene references used to spawn and parent the move-to-score effects.
 */
using UnityEngine;

public class MovesToScoreView : MonoBehaviour
{
    public GameObject WindRosePrefab;
    public GameObject Parent;
    public GameObject InstancePositionObject;
}
