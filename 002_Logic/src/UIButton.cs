using UnityEngine;

/// <summary>
/// Slightly extended version of UIButtonColor that lets you specify a disabled color.
/// It's still completely usable without modification -- it's just more flexible.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	protected override void OnEnable ()
	{
		// A disabled button skips the base setup and snaps straight to disabledColor.
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	protected override void OnHover (bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	protected override void OnPress (bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	/// <summary>
	/// Whether the button will collide with events or not.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			// Enabled means the collider exists and is enabled; without a collider the button
			// counts as disabled.
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			// Without a collider, setting the value does nothing.
			if (!col) return;

			// Recolors only on a real change.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Update the button's color tweener (if any) based on the 'isEnabled' state.
	/// If the second parameter is 'false', the tween won't be instant.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			// Tweens over 0.15 seconds; when immediate, it jumps to the final color and stops the
			// tween.
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}
