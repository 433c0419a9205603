using UnityEngine;

namespace Spine.Unity {
	/// <summary>Indicates that this object references a <see cref="SkeletonRenderer"/>.</summary>
	public interface IHasSkeletonRenderer {
		/// <summary>
		/// Gives access to the skeleton renderer this object uses.
		/// </summary>
		SkeletonRenderer SkeletonRenderer { get; }
	}
}
