/*
 * Loads the tutorial mask mesh for a level and step from Resources on Awake, after the base setup;
 * normal level 3, step 2 with a collider loads Meshes/3/SelectedMeshStep2, and other level types
 * use a Season folder.
 */
using UnityEngine;

namespace Game.Tutorials
{
    public class TutorialMaskGenerator : MaskGenerator
    {
        [SerializeField]
        private int _level;

        [SerializeField]
        private int _step;

        [SerializeField]
        private LevelType _levelType;

        private string MeshName
        {
            get { return _generateCollider ? "SelectedMesh" : "VisibleMesh"; }
        }

        protected override void Awake()
        {
            base.Awake();

            var path = _levelType == LevelType.Normal ? _level.ToString() : "Season" + _level;
            var mesh = Resources.Load(string.Format("Meshes/{0}/{1}", path, MeshName + "Step" + _step), typeof(Mesh)) as Mesh;
            SetMesh(mesh);
        }
    }
}
