/*
 * Scene references used by the field generator: field parent, background cell lines, bag row and
 * its container.
 */
using UnityEngine;

public class FieldGeneratorView : MonoBehaviour
{
    public Transform FieldParent;
    public BackgroundCellLine[] BackgroundLines;
    public BackgroundCellLine BagsLine;
    public GameObject BagsParent;
}

[System.Serializable]
public class BackgroundCellLine
{
    public GameObject[] Item;
}
