/// <summary>
/// skeleton animation interface
/// </summary>
public interface ISkeletonAnimation
{
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;

	Spine.Skeleton Skeleton { get; }

	void LateUpdate ();
}

/// <summary>
/// Every UpdateLocal, UpdateWorld and UpdateComplete handler receives the SkeletonRenderer as its
/// only argument.
/// </summary>
public delegate void UpdateBonesDelegate (SkeletonRenderer skeletonRenderer);
