// Stand-in of the Unity engine: what a coroutine yields, and the coroutine itself.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour myOwner;
		internal IEnumerator myRoutine;
		internal object myWait;
		internal bool myDone;
		internal int myResumeFrame;
		internal float myResumeTime;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mySeconds;

		public WaitForSeconds(float seconds)
		{
			mySeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
