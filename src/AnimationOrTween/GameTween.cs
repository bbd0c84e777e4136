/*
 * Declares the tween settings enums: which way to play, whether the target object is enabled when
 * a tween starts, and whether it is disabled when the tween ends. DisableCondition reuses the -1,
 * 0 and 1 values of Direction, pairing DisableAfterReverse with Reverse and DisableAfterForward
 * with Forward, while EnableCondition defaults to DoNothing at 0.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Direction to play the tween animations
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are set to -1 and 1 with Toggle at 0, so Toggle is the default of an
		/// unset Direction field and negating Forward gives Reverse.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Determines whether objects should be enabled or disabled at the start of the animation.
	/// </summary>
	public enum EnableCondition
	{
		/// <summary>
		/// No changes will be made to the game objects (note that Active On Animation is independent of this).
		/// </summary>
		DoNothing,

		/// <summary>
		/// Enables the target object when the tween animation starts. Not recommended for OnClick.
		/// </summary>
		EnableThenPlay,

		/// <summary>
		/// Ignores disabled state of the object altogether. Not recommended for UI buttons.
		/// Recommended only for tween effects that manage the state themselves (Example: using triggers)
		/// </summary>
		IgnoreDisabledState,
	}

	/// <summary>
	/// Determines whether objects should be enabled or disabled at the end of the animation.
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// Object is set to disabled (inactive) if the tween is played backwards.
		/// This guarantees that the object's transformation is going to be at the value where the tween began.
		/// This is also the suggested setting for UI screens, as you won't be able to interract with the controls once they fade out.
		/// </summary>
		DisableAfterReverse = -1,

		/// <summary>
		/// Object is not disabled no matter what. Useful for emitters and 3D objects.
		/// </summary>
		DoNotDisable = 0,

		/// <summary>
		/// Object is set to disabled (inactive) when the tween is played forwards.
		/// Useful if you have a "closing " animation, such as a door closing. When the animation finishes, the door is gone.
		/// </summary>
		DisableAfterForward = 1,
	}
}
