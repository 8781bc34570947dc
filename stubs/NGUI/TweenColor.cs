// Stand-in for the UI kit's TweenColor: blends an object's colour (its label, sprite or renderer material) to a target colour over a duration.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = Color.white;
	public float duration = 1f;

	float mElapsed;

	// The colour the object shows now; setting it applies at once.
	public Color color
	{
		get { return GetColor(gameObject); }
		set { SetColor(gameObject, value); }
	}

	// Starts (or restarts) a tween on go from its current colour to the given one.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tc = go.GetComponent<TweenColor>();
		if (tc == null) tc = go.AddComponent<TweenColor>();
		tc.from = tc.color;
		tc.to = color;
		tc.duration = duration;
		tc.mElapsed = 0f;
		tc.enabled = true;
		if (duration <= 0f)
		{
			tc.color = color;
			tc.enabled = false;
		}
		return tc;
	}

	void Update()
	{
		// UI tweens run in real time, so they finish while the game is paused too.
		mElapsed += Time.unscaledDeltaTime;
		float t = duration > 0f ? Mathf.Clamp01(mElapsed / duration) : 1f;
		color = Color.Lerp(from, to, t);
		if (t >= 1f) enabled = false;
	}

	// The colour of go's widget, else of its renderer's material, else white.
	internal static Color GetColor(GameObject go)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null) return widget.color;
		Renderer r = go.GetComponent<Renderer>();
		if (r != null && r.material != null) return r.material.color;
		return Color.white;
	}

	internal static void SetColor(GameObject go, Color c)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = c;
			return;
		}
		Renderer r = go.GetComponent<Renderer>();
		if (r != null && r.material != null) r.material.color = c;
	}
}
