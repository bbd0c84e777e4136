// Stand-in for the Spine runtime (spine-csharp) and spine-unity: the types that src's copies of Spine files reference.
using UnityEngine;

namespace Spine
{
	public class AtlasPage { }
	public class Event { }
	public class ExposedList<T> { }
	public class Skeleton { }
}

public class SkeletonRenderer : MonoBehaviour { }

// A transform that stands for a skeleton bone (SkeletonUtilityKinematicShadow pairs them by boneName).
public class SkeletonUtilityBone : MonoBehaviour
{
	public string boneName;
}
