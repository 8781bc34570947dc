using UnityEngine;

/// <summary>
/// Plain data that pairs a world position with an interactive object type.
/// </summary>
public class InteractiveObjectContainer 
{
	public Vector3 m_pos;                             //position of object
	public InteractiveObjectTypes m_type;             //type of object
	
	public InteractiveObjectContainer(Vector3 vec, InteractiveObjectTypes type)
	{
		m_pos = vec;
		m_type = type;
	}
}
