// Stand-in for the iTween plug-in (tweening library): the camera fade the game uses (Hash, CameraFadeAdd, CameraFadeTo), run through the frame loop.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static GameObject cameraFade;

	Hashtable args;
	bool realTime;
	bool linear;
	bool running;
	float delayLeft;
	float duration;
	float elapsed;
	float from;
	float to;

	// A table from alternating key, value arguments.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// The fade object: a GUITexture over the whole screen showing texture, transparent until faded.
	public static GameObject CameraFadeAdd(Texture2D texture, int depth)
	{
		if (cameraFade == null)
		{
			cameraFade = new GameObject("iTween Camera Fade");
			cameraFade.AddComponent<GUITexture>();
		}
		cameraFade.transform.position = new Vector3(0f, 0f, depth);
		GUITexture gt = cameraFade.GetComponent<GUITexture>();
		gt.texture = texture != null ? texture : new Texture2D(Screen.width, Screen.height);
		gt.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
		Color c = gt.color;
		c.a = 0f;
		gt.color = c;
		return cameraFade;
	}

	// Fades the fade object's alpha to "amount" over "time" seconds after "delay", sending "onstart" and
	// "oncomplete" to their targets; "ignoretimescale" runs it on real time. A new fade replaces a running one.
	public static void CameraFadeTo(Hashtable args)
	{
		if (cameraFade == null)
		{
			Debug.LogError("iTween: CameraFadeTo before CameraFadeAdd");
			return;
		}
		foreach (iTween old in cameraFade.GetComponents<iTween>())
		{
			old.enabled = false;
			Destroy(old);
		}
		iTween tween = cameraFade.AddComponent<iTween>();
		tween.args = args;
		tween.delayLeft = getFloat(args, "delay", 0f);
		tween.duration = getFloat(args, "time", 1f);
		tween.to = getFloat(args, "amount", 0f);
		tween.realTime = args["ignoretimescale"] is bool && (bool)args["ignoretimescale"];
		tween.linear = "linear".Equals(args["easetype"]);
	}

	static float getFloat(Hashtable args, string key, float fallback)
	{
		object v = args[key];
		return v == null ? fallback : System.Convert.ToSingle(v);
	}

	void Update()
	{
		if (args == null) return;
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			delayLeft -= dt;
			if (delayLeft > 0f) return;
			running = true;
			from = GetComponent<GUITexture>().color.a;
			notify(args, "onstart");
			// The start message may have begun a new fade that replaced this one.
			if (!enabled) return;
		}
		else
		{
			elapsed += dt;
		}
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		// iTween's default ease is "easeOutExpo".
		float eased = t >= 1f || linear ? t : 1f - Mathf.Pow(2f, -10f * t);
		setAlpha(from + (to - from) * eased);
		if (t >= 1f)
		{
			Hashtable done = args;
			args = null;
			enabled = false;
			Destroy(this);
			notify(done, "oncomplete");
		}
	}

	// Sends the message named by args[kind] to args[kind + "target"] (this object if no target is given).
	void notify(Hashtable a, string kind)
	{
		string message = a[kind] as string;
		if (message == null) return;
		GameObject target = a.ContainsKey(kind + "target") ? a[kind + "target"] as GameObject : gameObject;
		if (target == null) return;
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	void setAlpha(float a)
	{
		GUITexture gt = GetComponent<GUITexture>();
		Color c = gt.color;
		c.a = a;
		gt.color = c;
	}
}
