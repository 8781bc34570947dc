/// <summary>
/// A menu state with nothing of its own beyond entering and leaving.
/// </summary>
public class MyHoppeteeMenuController : GUIStateBase
{
	void Awake()
	{
		transform.parent = CoreUIMgr.Instance.transform;
	}
}
