// Stand-in for the Unity engine's Animator (with AnimatorStateInfo, AnimatorClipInfo, AvatarIKGoal, HumanBodyBones): parameters, current states and IK goals are kept; its controller (or the host's DefaultController) gives the states' tags and which end after their length; every state exists and no root motion is made.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal
	{
		LeftFoot,
		RightFoot,
		LeftHand,
		RightHand
	}

	public enum HumanBodyBones
	{
		Hips = 0,
		LeftFoot = 5,
		RightFoot = 6,
		LeftToes = 19,
		RightToes = 20
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;

		public int tagHash;
		public float length;

		// True for the state's name or full path ("Layer.State" / "Machine.State").
		public bool IsName(string name)
		{
			if (string.IsNullOrEmpty(stateName) || string.IsNullOrEmpty(name)) return false;
			return stateName == name || stateName.EndsWith("." + name) || name.EndsWith("." + stateName);
		}
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip;
		public float weight;
	}

	public class Animator : Behaviour
	{
		Dictionary<int, float> floats = new Dictionary<int, float>();
		Dictionary<int, int> ints = new Dictionary<int, int>();
		Dictionary<int, bool> bools = new Dictionary<int, bool>();
		Dictionary<int, string> currentStates = new Dictionary<int, string>();
		Dictionary<int, float> stateTimes = new Dictionary<int, float>();
		Vector3[] ikPositions = new Vector3[4];
		Quaternion[] ikRotations = { Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity };
		float[] ikPositionWeights = new float[4];
		float[] ikRotationWeights = new float[4];

		public float speed = 1f;
		public bool stabilizeFeet;
		public RuntimeAnimatorController runtimeAnimatorController;

		// The controller of animators that have none, as the host's assets would give them.
		public static RuntimeAnimatorController DefaultController;

		// Balanced between the feet: there is no animation to shift the weight.
		public float pivotWeight { get { return 0.5f; } }

		public Vector3 deltaPosition { get { return Vector3.zero; } }

		public Vector3 rootPosition { get { return transform.position; } }

		// CRC-32 of the name, stable across runs.
		public static int StringToHash(string name)
		{
			uint c = 0xFFFFFFFF;
			foreach (char ch in name ?? "")
			{
				c ^= (byte)ch;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return (int)(c ^ 0xFFFFFFFF);
		}

		public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

		public float GetFloat(int id)
		{
			float v;
			return floats.TryGetValue(id, out v) ? v : 0f;
		}

		public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

		public int GetInteger(int id)
		{
			int v;
			return ints.TryGetValue(id, out v) ? v : 0;
		}

		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }

		public bool GetBool(int id)
		{
			bool v;
			return bools.TryGetValue(id, out v) && v;
		}

		// A trigger is a bool that stays set until reset (no state machine consumes it here).
		public void SetTrigger(string name) { SetBool(name, true); }
		public void SetTrigger(int id) { SetBool(id, true); }
		public void ResetTrigger(string name) { SetBool(name, false); }
		public void ResetTrigger(int id) { SetBool(id, false); }

		public void Play(string stateName) { CrossFade(stateName, 0f); }

		public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, 0, 0f); }

		// The fade completes at once: the named state becomes the layer's current state.
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			currentStates[layer < 0 ? 0 : layer] = stateName;
			stateTimes[layer < 0 ? 0 : layer] = Time.time;
		}

		RuntimeAnimatorController controller { get { return runtimeAnimatorController != null ? runtimeAnimatorController : DefaultController; } }

		// The layer's state: the entry state until one is set, and again once a state with a length has run it.
		string getState(int layerIndex)
		{
			string s;
			currentStates.TryGetValue(layerIndex, out s);
			if (controller == null) return s;
			if (s == null) return controller.entryState;
			float length = controller.getLength(s);
			if (length > 0f && Time.time - stateTimes[layerIndex] >= length / Mathf.Max(speed, 0.01f))
			{
				currentStates[layerIndex] = s = controller.entryState;
			}
			return s;
		}

		public bool HasState(int layerIndex, int stateID)
		{
			return true;
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.stateName = getState(layerIndex);
			if (controller != null && info.stateName != null)
			{
				info.tagHash = StringToHash(controller.getTag(info.stateName));
				info.length = controller.getLength(info.stateName);
			}
			return info;
		}

		// Not in a transition, so there is no next state.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		// One clip, named after the layer's current state.
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimatorClipInfo info = new AnimatorClipInfo();
			info.clip = new AnimationClip();
			info.clip.name = getState(layerIndex) ?? "";
			info.weight = 1f;
			return new AnimatorClipInfo[] { info };
		}

		// Bones belong to an avatar asset, which is not loaded here.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			return null;
		}

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[(int)goal] = goalPosition; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { return ikPositions[(int)goal]; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotations[(int)goal] = goalRotation; }
		public Quaternion GetIKRotation(AvatarIKGoal goal) { return ikRotations[(int)goal]; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[(int)goal] = value; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[(int)goal] = value; }

		// Evaluates the controller by deltaTime; states end by Time.time when read, so this does nothing.
		public void Update(float deltaTime)
		{
		}
	}
}
