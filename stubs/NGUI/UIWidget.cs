// Stand-in for the UI kit's UIWidget: the base of labels and sprites, holding their colour.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}
}
