using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The FontInitializer removes the assigned UIFont's references. This prevents Unity3D from loading
/// all font assets from an UI in the memory, maybe needed in another GUIState and freeing memory, 
/// if they are loaded over and over, loose references.
/// Place this component inside every prefab with UILabel's.
/// </summary>
public class FontInitializer : MonoBehaviour
{
	/// <summary>
	/// Every font in this list loses its replacement on Awake so that the fonts it pointed to are
	/// no longer referenced and can be unloaded.
	/// </summary>
	public List<UIFont> m_OriginalFonts;
    public List<UIFont> m_ReplacementFonts;
	
	public void Awake()
	{
		// A null list is allowed and does nothing; null entries inside the list would throw.
		if (m_OriginalFonts != null)
		{
			foreach (UIFont originalFont in m_OriginalFonts)
	        {
	            originalFont.replacement = null;
	        }
		}
	}
}
