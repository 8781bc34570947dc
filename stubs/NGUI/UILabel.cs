// Stand-in for the UI kit's UILabel: a text widget; with no screen, each change of its text is logged to the console as "label NAME: TEXT".
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;

	public string text
	{
		get { return mText; }
		set
		{
			// A null text shows as an empty one.
			string newText = value ?? "";
			if (newText == mText) return;
			mText = newText;
			Debug.Log("label " + gameObject.name + ": " + mText);
		}
	}

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}
}
