// Stand-in for the engine's assets: Material, TextAsset, AudioClip, PhysicMaterial (plain data the host makes).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Named colour properties ("_Color" is the main colour).</summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material() => m_Name = "New Material";

		/// <summary>A copy of the source's name and properties.</summary>
		public Material(Material source)
		{
			m_Name = source.m_Name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		/// <summary>The colour set under that name, or (0, 0, 0, 0) when none was.</summary>
		public Color GetColor(string propertyName) => m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.clear;
		public void SetColor(string propertyName, Color color) => m_Colors[propertyName] = color;
	}

	public class TextAsset : Object
	{
		/// <summary>Host-facing: an asset holding that text.</summary>
		public TextAsset(string text = "")
		{
			this.text = text ?? "";
			m_Name = "";
		}

		public string text { get; }
		public override string ToString() => text;
	}

	public class AudioClip : Object
	{
		/// <summary>Host-facing: a clip of that name lasting length seconds.</summary>
		public AudioClip(string name = "", float length = 0f)
		{
			m_Name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial(string name = "") => m_Name = name;
	}
}
