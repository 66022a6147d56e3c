/*
 * Options for playing animations or tweens: direction, whether to disable after playing or enable
 * before it, and which input event starts play.
 */
namespace AnimationOrTween
{
	public enum Direction : int {
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Uses the same -1/0/1 signs as Direction for reverse, none and forward.
	/// </summary>
	public enum DisableCondition : int {
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum EnableCondition : int {
		DoNothing = 0,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	public enum Trigger : int {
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
}
