/*
 * Runs once when the container initializes and creates four dummies from the factory. Each dummy
 * is parented under its tagged anchor object with zero local position and unit scale. Two of them
 * are mirrored, and then the dummies camera is switched on.
 */
using Utils;
using UnityEngine;
using Zenject;

namespace Logic.Modules.StandaloneDummies
{
	public class StandaloneDummiesInstantiator : IInitializable
    {
        private readonly StandaloneDummiesFactory _standaloneDummiesFactory;

        public StandaloneDummiesInstantiator(StandaloneDummiesFactory standaloneDummiesFactory)
        {
	        _standaloneDummiesFactory = standaloneDummiesFactory;
        }

        public void Initialize()
        {
	        var nearLeftDummy = _standaloneDummiesFactory.Create();
	        // UnderTransform returns the transform, so ToLocalZero and ToOneScale apply after
	        // reparenting. Local values are measured against the anchor, so each dummy sits
	        // exactly on its anchor.
	        nearLeftDummy.transform.UnderTransform(TaggedObjects.GetObjectWithId("StandaloneDummyNearLeftParent").transform).ToLocalZero().ToOneScale();

	        var farLeftDummy = _standaloneDummiesFactory.Create();
	        farLeftDummy.transform.UnderTransform(TaggedObjects.GetObjectWithId("StandaloneDummyFarLeftParent").transform).ToLocalZero().ToOneScale();
	        // A tk2dSprite scale of -1 on x mirrors the sprite horizontally; only the far-left and
	        // near-right dummies get it, while the other two keep the prefab's facing.
	        farLeftDummy.GetComponent<tk2dSprite>().scale = new Vector3(-1f, 1f, 1f);
	        
	        var nearRightDummy = _standaloneDummiesFactory.Create();
	        nearRightDummy.transform.UnderTransform(TaggedObjects.GetObjectWithId("StandaloneDummyNearRightParent").transform).ToLocalZero().ToOneScale();
	        nearRightDummy.GetComponent<tk2dSprite>().scale = new Vector3(-1f, 1f, 1f);
	        
	        var farRightDummy = _standaloneDummiesFactory.Create();
	        farRightDummy.transform.UnderTransform(TaggedObjects.GetObjectWithId("StandaloneDummyFarRightParent").transform).ToLocalZero().ToOneScale();
	        
	        // The camera is enabled only after all four dummies are created and placed.
	        TaggedCameras.GetCamera(TaggedCameraId.StandaloneDummies).gameObject.SetActive(true);
        }
    }
}
