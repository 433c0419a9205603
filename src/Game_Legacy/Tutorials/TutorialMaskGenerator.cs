/*
 * A MaskGenerator subclass with serialized level, step and level type; MeshName is "SelectedMesh"
 * when the inherited _generateCollider is set, otherwise "VisibleMesh".
 */
using DrareRen.Match3;
using Utils;
using Utils.Extensions;
using Legacy;

namespace Game_Legacy.Tutorials
{
    public class TutorialMaskGenerator : MaskGenerator
    {
        [UnityEngine.SerializeField]
        private int _level = default;
        [UnityEngine.SerializeField]
        private int _step = default;
        [UnityEngine.SerializeField]
        private Legacy.LevelType _levelType = default;

        private string MeshName => _generateCollider ? "SelectedMesh" : "VisibleMesh";
    }
}
