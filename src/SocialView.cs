/*
 * Component with one flag saying whether a lives request is available; it starts as true.
 */
using UnityEngine;

public class SocialView : MonoBehaviour
{
    public bool IsLivesRequestAvaliable = true;
}
