namespace AnimationOrTween
{
	/// <summary>
	/// Whether to enable the target before playing the tween.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing		= 0,
		EnableThenPlay	= 1,
	}

	/// <summary>
	/// Disable condition determines what happens then an animation finishes playing.
	/// For instance Button that's colored while pressed should use DisableAfterReverse.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,	// Animation.enabled = false after reversed playback
		DoNotDisable		=  0,	// do nothing
		DisableAfterForward	=  1,	// Animation.enabled = false after forward playback
	}

	/// <summary>
	/// All the events that can trigger the tween
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
