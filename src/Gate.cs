using UnityEngine;
using System.Collections;

/// <summary>
/// A gate that opens and closes, by its "open" animation clip when it has one, else by sliding its
/// moving part by openOffset. The state is saved with the game.
/// </summary>
public class Gate : GameBehaviourPersistent
{
	public static string ANIM_OPEN = "open";
	public static string PROP_OPEN = "isOpen";

	public bool isOpen;
	public GameObject objGate;
	public Vector3 openOffset = new Vector3(0f, 3f, 0f);
	public float openTime = 1.5f;
	/// <summary>
	/// Gates worked by a switch or a cut scene cannot be opened by hand.
	/// </summary>
	public bool allowActivate = true;
	public string msgCannotOpen = "It won't budge.";

	protected Transform tGate;
	protected Vector3 posClosed;

	void Awake()
	{
		if (objGate == null) {
			objGate = gameObject;
		}
		tGate = objGate.transform;
		posClosed = tGate.localPosition;
		if (GameMgr.instance != null) {
			GameMgr.registerGameBehaviour(this);
		}
	}

	void Start()
	{
		if (isOpen) {
			setOpenState(true, false);
		}
	}

	override public string generateID()
	{
		return ID_PREFIX + Application.loadedLevelName + "_" + gameObject.name + "_" + transform.position.ToString("F1");
	}

	public override void onGameInit(GameBehaviour.InitLevel initLevel)
	{
		if (initLevel == InitLevel.THREE && hasDataTable()) {
			setOpenState(getDataTable().getBool(PROP_OPEN, isOpen), false);
		}
	}

	public override void onGameSave()
	{
		getDataTable().setBool(PROP_OPEN, isOpen);
	}

	public void onActivate()
	{
		if (!allowActivate) {
			if (Util.isValid(msgCannotOpen)) {
				MyGameMgr.getInstance().showMessage(msgCannotOpen);
			}
			return;
		}
		if (!KeyLock.tryActivate(gameObject)) {
			return;
		}
		if (isOpen) {
			close(true);
		}
		else {
			open(true);
		}
	}

	public void open(bool animate)
	{
		setOpenState(true, animate);
	}

	public void close(bool animate)
	{
		setOpenState(false, animate);
	}

	protected bool hasOpenAnimation()
	{
		Animation anim = objGate.GetComponent<Animation>();
		return anim != null && anim[ANIM_OPEN] != null;
	}

	protected void setOpenState(bool open, bool animate)
	{
		isOpen = open;
		StopAllCoroutines();

		if (animate && GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}

		if (hasOpenAnimation()) {
			// The open clip plays forward to open and backward from its end to close; without
			// animation it jumps to the last frame.
			Animation anim = objGate.GetComponent<Animation>();
			anim[ANIM_OPEN].speed = open ? 1f : -1f;
			if (animate) {
				anim[ANIM_OPEN].time = open ? 0f : anim[ANIM_OPEN].length;
			}
			else {
				anim[ANIM_OPEN].time = open ? anim[ANIM_OPEN].length : 0f;
			}
			anim.CrossFade(ANIM_OPEN, 0f);
			return;
		}

		Vector3 target = open ? posClosed + openOffset : posClosed;
		if (animate && openTime > 0f) {
			StartCoroutine(doMove(target));
		}
		else {
			tGate.localPosition = target;
		}
	}

	protected IEnumerator doMove(Vector3 target)
	{
		Vector3 start = tGate.localPosition;
		float timeElapsed = 0f;
		bool done = false;
		while (!done) {
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / openTime;
			if (t >= 1f) {
				t = 1f;
				done = true;
			}
			tGate.localPosition = Vector3.Lerp(start, target, t);
			yield return null;
		}
	}
}
