/*
 * Switches a window header between two skins. Hard uses a red-outlined title font material and the
 * difficult header sprite; otherwise it uses a brown-outlined material and the orange header
 * sprite. The material is loaded from Resources by path on every SetSkin call, and the sprite is
 * set by name.
 */
using DG.Tweening;
using Sounds;
using UnityEngine;
using Zenject;
using TMPro;
using Utils;
using Utils.Extensions;

namespace Windows
{
    public class SkinnedHeader : MonoBeh
    {
        [SerializeField] 
        private TextMeshPro _titleTextMesh;
        [SerializeField] 
        private tk2dSprite _headerSprite;
        
        public void SetSkin(bool isHard)
        {
            _titleTextMesh.fontMaterial = GetMaterialForTitle(isHard);
            _headerSprite.SetSprite(isHard ? "header_difficult" : "bg_header_orange");
        }

        private static Material GetMaterialForTitle(bool isHard)
        {
            var isSoft = !isHard;
            
            string path;

            if (isSoft)
            { 
                path = "Fonts/FiraSans/FiraSans-Bold_outline_brown_0";
            }
            else if (isHard == true)
            {
                path = "Fonts/FiraSans/FiraSans-Bold_outline_red_0";
            }
            else
            {
                throw new System.Exception("cant find implementation for {0}".FormatString(isHard));
            }

            return UnityEngine.Resources.Load<Material>(path);
        }
    }
}
