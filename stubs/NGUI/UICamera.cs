// Stand-in for the UI kit's UICamera: the camera component that sends touch events to the objects on the layers of its mask.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Layers whose objects receive events; 0 blocks all input.
	public LayerMask eventReceiverMask = -1;
}
