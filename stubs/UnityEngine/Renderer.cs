// Stand-in for the engine's Renderer and MeshRenderer: the materials an object is drawn with (nothing is drawn).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];
		// Reading material / materials first gives this renderer its own copies, like the engine.
		[NonSerialized] private bool m_Instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get => (Material[])m_Materials.Clone();
			set
			{
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
				m_Instanced = false;
			}
		}

		public Material material
		{
			get
			{
				Instance();
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_Instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				m_Instanced = true;
			}
		}

		private void Instance()
		{
			if (m_Instanced)
				return;
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null)
					m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
		}
	}

	public class MeshRenderer : Renderer { }
}
