/*
 * Loads the tutorial mask mesh for a level and step from Resources after the base MaskGenerator
 * has woken up.
 */
using UnityEngine;

public class TutorialMaskGenerator : MaskGenerator
{
    [SerializeField]
    private int _level;
    [SerializeField]
    private int _step;
    [SerializeField]
    private LevelType _levelType;

    protected override void Awake()
    {
        base.Awake();

        // Path example: level 3, step 2, Normal type, no collider gives
        // "Meshes/3/VisibleMeshStep2". Any other level type gives "Meshes/Season3/…". A missing
        // asset makes mesh null.
        var mesh = Resources.Load(string.Format("Meshes/{0}/{1}", (_levelType != LevelType.Normal) ? "Season" + _level : _level.ToString(), MeshName + "Step" + _step), typeof(Mesh)) as Mesh;
        SetMesh(mesh);
    }

    private string MeshName
    {
        // The collider flag comes from the base class and selects the SelectedMesh variant over
        // VisibleMesh.
        get { return !_generateCollider ? "VisibleMesh" : "SelectedMesh"; }
    }
}
