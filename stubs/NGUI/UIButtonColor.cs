// Stand-in for the UI kit's UIButtonColor: tints a target object when the button is hovered or pressed, and back to its starting colour.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	// The object whose colour changes; this object when left empty.
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;

	// Not copied to a clone: a clone reads its own target's colour at first use.
	[System.NonSerialized] Color mColor;
	[System.NonSerialized] bool mStarted;
	[System.NonSerialized] bool mHighlighted;

	// The target's colour at first use: the colour it returns to.
	public Color defaultColor
	{
		get
		{
			Init();
			return mColor;
		}
		set
		{
			Init();
			mColor = value;
		}
	}

	void Init()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mColor = TweenColor.GetColor(tweenTarget);
	}

	protected virtual void OnEnable()
	{
		Init();
		if (mHighlighted) OnHover(true);
	}

	// A disabled button drops its highlight and shows its starting colour.
	protected virtual void OnDisable()
	{
		if (!mStarted || tweenTarget == null) return;
		mHighlighted = false;
		TweenColor tc = tweenTarget.GetComponent<TweenColor>();
		if (tc != null)
		{
			tc.color = mColor;
			tc.enabled = false;
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		Init();
		mHighlighted = isOver;
		TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Init();
		TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHighlighted ? hover : mColor));
	}
}
