namespace Spine.Unity {
/// <summary>
/// Called with the component whose bones are being updated.
/// </summary>
public delegate void UpdateBonesDelegate (ISkeletonAnimation animatedSkeletonComponent);

/// <summary>Interface for SkeletonAnimation or SkeletonAnimator. Can be used for both UnityEngine.Component and Prefab or Scene references.</summary>
public interface ISkeletonAnimation {
	/// <summary>
	/// Raised at successive stages of the bone update: local, then world, then complete.
	/// </summary>
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;
	void LateUpdate ();
	Skeleton Skeleton { get; }
}
public interface IAnimationStateComponent {
	/// <summary>
	/// Exposes the animation state for components that drive animations.
	/// </summary>
	Spine.AnimationState AnimationState { get; }
}
public interface ISkeletonComponent {
	Skeleton Skeleton { get; }
	SkeletonDataAsset SkeletonDataAsset { get; }
}
}
