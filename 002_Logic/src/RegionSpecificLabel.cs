/*
 * On Awake, recolors the attached UILabel and, if one is assigned, swaps in the replacement font.
 */
using UnityEngine;

public class RegionSpecificLabel: MonoBehaviour
{
	public Color m_ReplacementColorForLabel;
	public UIFont m_ReplacementFont;
	
	
	private void Awake()
	{
		GetComponent<UILabel>().color = m_ReplacementColorForLabel;
		if (this.m_ReplacementFont != null) {
			GetComponent<UILabel>().font = m_ReplacementFont;
		}
	}
}
