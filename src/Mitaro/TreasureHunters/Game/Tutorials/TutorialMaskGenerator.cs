/*
 * Loads a tutorial step's mask mesh from Resources during Awake, after the base MaskGenerator's
 * Awake has run, and passes it to SetMesh.
 */
using Mitaro.TreasureHunters;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Tutorials
{
    public class TutorialMaskGenerator : MaskGenerator
    {
        [SerializeField] private int _level;
        [SerializeField] private int _step;
        [SerializeField] private LevelType _levelType;

        //Select type of mesh using this!
        private string MeshName
        {
            get { return _generateCollider ? "SelectedMesh" : "VisibleMesh"; }
        }

        protected override void Awake()
        {
            base.Awake();
            // Builds the path from level type, level, mesh kind and step. For example, a normal
            // level 3, step 2, with the collider flag set gives "Meshes/3/SelectedMeshStep2". Any
            // other level type gives "Meshes/Season3/VisibleMeshStep2".
            var mesh = Resources.Load(string.Format("Meshes/{0}/{1}",
                    _levelType == LevelType.Normal ? _level.ToString() : "Season" + _level, MeshName + "Step" + _step),
                typeof(Mesh)) as Mesh;
            SetMesh(mesh);
        }
    }
}
