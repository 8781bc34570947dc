// Stand-in for the bone animation kit's UserTriggerEvent and UserTriggerDelegate: what a clip reports when it passes a user trigger.
namespace SmoothMoves
{
	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class UserTriggerEvent
	{
		public string animationName;
		public string boneName;
		// Where the trigger sits in the clip: in seconds and as a part of the clip's length.
		public float time;
		public float normalizedTime;
	}
}
