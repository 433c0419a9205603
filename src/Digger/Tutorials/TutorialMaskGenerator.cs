/*
 * Loads the mask mesh for one tutorial step from Resources and hands it to the base generator. The
 * path depends on _generateCollider; for example, with _step 2 and a collider it is
 * "Digger/Meshes/SelectedMeshStep2".
 */
using DG.Tweening;
using UnityEngine;

namespace Digger.Tutorials
{
    public class TutorialMaskGenerator : MaskGenerator
    {
        [SerializeField]
        private int _step = 0;

        private string MeshName
        {
            get
            {
                return _generateCollider
                    ? "SelectedMesh"
                    : "VisibleMesh";
            }
        }

        override protected void Awake()
        {
            // The base Awake runs first, before the mesh is loaded.
            base.Awake();

            // The cast with "as" gives null when no Mesh asset exists at that path.
            var selectMesh = Resources.Load(string.Format(@"Digger/Meshes/{0}", MeshName + "Step" + _step), typeof(Mesh)) as Mesh;
            SetMesh(selectMesh);
        }
    }
}
