// Stand-in for the UI kit's UIFont: a font asset that may hand its labels over to a replacement font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] UIFont mReplacement;

	public UIFont replacement
	{
		get { return mReplacement; }
		set
		{
			// A chain of replacements leading back to this font would never end: refuse it.
			for (UIFont f = value; f != null; f = f.mReplacement)
			{
				if (f == this)
				{
					Debug.LogError("UIFont " + name + ": a replacement may not lead back to the font itself");
					return;
				}
			}
			mReplacement = value;
		}
	}
}
