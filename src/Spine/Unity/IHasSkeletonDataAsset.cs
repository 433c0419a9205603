/*
 * Gives read-only access to a SkeletonDataAsset.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface IHasSkeletonDataAsset {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}
}
