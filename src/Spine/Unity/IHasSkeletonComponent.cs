using UnityEngine;

namespace Spine.Unity {
	/// <summary>Indicates that this object references a <see cref="ISkeletonComponent"/>.</summary>
	public interface IHasSkeletonComponent {
		/// <summary>
		/// Gives access to the skeleton component this object uses.
		/// </summary>
		ISkeletonComponent SkeletonComponent { get; }
	}
}
