// Stand-in for the Unity engine's RuntimeAnimatorController (the animator controller asset), reduced to what the Animator stand-in runs: the entry state, each state's tag, and the states that end after their length and go back to the entry state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public string entryState = "";
		public string defaultTag = "";
		public float defaultLength = 0f;							// 0: a state not listed in lengths loops
		public Dictionary<string, string> tags = new Dictionary<string, string>();
		public Dictionary<string, float> lengths = new Dictionary<string, float>();

		public string getTag(string state)
		{
			string tag;
			return tags.TryGetValue(state, out tag) ? tag : defaultTag;
		}

		public float getLength(string state)
		{
			float length;
			return lengths.TryGetValue(state, out length) ? length : defaultLength;
		}
	}
}
