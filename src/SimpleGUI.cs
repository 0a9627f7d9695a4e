using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The GUI root. It owns the InputHandler, keeps every element, turns touches, mouse and keys into
/// element events, and shows or hides elements by tag. Elements live in a world plane in front of
/// the GUI camera: guiHeight world units span the screen height, centred on this object.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleGUI")]
public class SimpleGUI : MonoBehaviour
{
	public enum ScreenAspect { Aspect16x9, Aspect4x3 }

	public static SimpleGUI instance;
	public static ScreenAspect aspect = ScreenAspect.Aspect16x9;

	/// <summary>
	/// Finger id used for presses that come from code rather than a device.
	/// </summary>
	public static int FINGER_SIMULATED = 31;

	public int guiBaseLayer = 8;
	public float guiHeight = 10f;
	public Camera guiCamera;
	public float timeDeltaReal;

	protected InputHandler inputHandler;

	protected List<SimpleGUIElement> listElements = new List<SimpleGUIElement>();
	protected List<SimpleGUIElement> listInputElements = new List<SimpleGUIElement>();
	protected List<BtnSwipeContainer> listSwipeElements = new List<BtnSwipeContainer>();
	protected List<SimpleGUIElement> listModalElements = new List<SimpleGUIElement>();
	protected HashSet<SimpleGUIElement> setInitialized = new HashSet<SimpleGUIElement>();
	protected HashSet<SimpleGUIElement> setStarted = new HashSet<SimpleGUIElement>();
	protected List<SimpleGUIElement> listStartVisibility = new List<SimpleGUIElement>();

	protected Dictionary<int, List<SimpleGUIElement>> mapActiveElements = new Dictionary<int, List<SimpleGUIElement>>();
	protected Dictionary<int, Vector2> mapTouchStart = new Dictionary<int, Vector2>();

	protected int eventBoundsCount;
	protected float timeLastUpdate;

	protected bool mouseDown;
	protected Vector2 lastPosMouse;
	protected Vector2 mouseDownPos;
	protected float timeMouseDown;

	void Awake()
	{
		instance = this;

		// 4:3 and similar screens count as 4x3, anything wider as 16x9.
		if ((float)Screen.width / Screen.height < 1.5f)
			aspect = ScreenAspect.Aspect4x3;
		else
			aspect = ScreenAspect.Aspect16x9;

		InputHandler.init();
		inputHandler = new InputHandler();
		inputHandler.listTouchHandlers.Add(processTouch);
		inputHandler.processMouseAndKeyHandler = processMouseAndKey;
		inputHandler.processControllerHandler = processController;
		inputHandler.processTouchSpecialHandler = processTouchSpecial;
		inputHandler.resetEventBoundsHandler = resetEventBoundsCount;

		timeLastUpdate = Time.realtimeSinceStartup;
	}

	void Update()
	{
		// Real time, so GUI animations keep running while the game is paused.
		timeDeltaReal = Time.realtimeSinceStartup - timeLastUpdate;
		timeLastUpdate = Time.realtimeSinceStartup;

		// Runs after the Start of new behaviours, so panels have set their container listeners
		// before their containers first show.
		startNewElements();
		applyStartVisibility();

		inputHandler.onUpdate();
		inputHandler.onGuiUpdate();
	}

	void OnLevelWasLoaded(int level)
	{
		mapActiveElements.Clear();
		mapTouchStart.Clear();
		listModalElements.Clear();
	}

	public InputHandler getInputHandler()
	{
		return inputHandler;
	}

	public Camera getGuiCamera()
	{
		if (guiCamera != null) return guiCamera;
		return Camera.main;
	}

	#region elements

	/// <summary>
	/// Registers an element; processInput adds it to the elements that receive touches. Adding an
	/// element twice keeps one entry.
	/// </summary>
	public void addElement(SimpleGUIElement elem, bool processInput)
	{
		if (!listElements.Contains(elem))
			listElements.Add(elem);

		if (processInput && !listInputElements.Contains(elem))
			listInputElements.Add(elem);
	}

	public void addSwipeEventElement(BtnSwipeContainer elem)
	{
		addElement(elem, false);
		if (!listSwipeElements.Contains(elem))
			listSwipeElements.Add(elem);
	}

	/// <summary>
	/// Runs init once per element, whoever asks first.
	/// </summary>
	public void initElement(SimpleGUIElement elem)
	{
		if (setInitialized.Contains(elem))
			return;

		setInitialized.Add(elem);
		// A failing element is logged and left, as its own Start failing would be.
		try
		{
			elem.init();
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Inits an element found in the scene; a top-level one is queued for its start visibility.
	/// </summary>
	public void startElement(SimpleGUIElement elem)
	{
		if (setStarted.Contains(elem))
			return;

		setStarted.Add(elem);
		initElement(elem);

		if (elem.getParent() == null)
			listStartVisibility.Add(elem);
	}

	/// <summary>
	/// A new top-level element starts shown, unless startHidden is set or it was already shown or
	/// hidden by then. Parent containers show or hide their children.
	/// </summary>
	protected void applyStartVisibility()
	{
		List<SimpleGUIElement> list = new List<SimpleGUIElement>(listStartVisibility);
		listStartVisibility.Clear();
		foreach (SimpleGUIElement elem in list)
		{
			if (elem == null || elem.visibilitySet || elem.getParent() != null)
				continue;

			if (elem.startHidden)
				elem.hide(true);
			else
				elem.show(true);
		}
	}

	/// <summary>
	/// Starts the elements that appeared since the last call, parents before children, and drops
	/// destroyed ones.
	/// </summary>
	protected void startNewElements()
	{
		removeDestroyedElements();

		SimpleGUIElement[] found = FindObjectsOfType<SimpleGUIElement>();
		List<SimpleGUIElement> listNew = new List<SimpleGUIElement>();
		for (int i = 0; i < found.Length; i++)
		{
			if (!setStarted.Contains(found[i]))
				listNew.Add(found[i]);
		}
		if (listNew.Count == 0)
			return;

		Util.InsertionSort<SimpleGUIElement>(listNew, compareDepth);
		foreach (SimpleGUIElement elem in listNew)
		{
			startElement(elem);
		}
	}

	protected static int getDepth(Transform t)
	{
		int depth = 0;
		while (t.parent != null)
		{
			depth++;
			t = t.parent;
		}
		return depth;
	}

	protected static int compareDepth(SimpleGUIElement a, SimpleGUIElement b)
	{
		return getDepth(a.transform).CompareTo(getDepth(b.transform));
	}

	protected void removeDestroyedElements()
	{
		listElements.RemoveAll(isDestroyed);
		listInputElements.RemoveAll(isDestroyed);
		listModalElements.RemoveAll(isDestroyed);
		listSwipeElements.RemoveAll(isDestroyed);
		setInitialized.RemoveWhere(isDestroyed);
		setStarted.RemoveWhere(isDestroyed);
		listStartVisibility.RemoveAll(isDestroyed);
	}

	protected static bool isDestroyed(SimpleGUIElement elem)
	{
		return elem == null;
	}

	/// <summary>
	/// Objects created for the GUI (3-D item previews) go to the GUI layer.
	/// </summary>
	public void notifyGuiObject(GameObject obj)
	{
		GameUtil.setLayerRecursively(obj, guiBaseLayer);
	}

	#endregion

	#region show and hide

	public void showElements(SimpleGUIElement[] elems)
	{
		for (int i = 0; i < elems.Length; i++)
		{
			if (elems[i] != null)
				elems[i].show(false);
		}
	}

	public void showElementsWithTag(string tag)
	{
		foreach (SimpleGUIElement elem in getElementsWithTag(tag))
		{
			elem.show(false);
		}
	}

	public void hideElementsWithTag(string tag)
	{
		foreach (SimpleGUIElement elem in getElementsWithTag(tag))
		{
			elem.hide(false);
		}
	}

	public void showOnlyElementsWithTag(string tag)
	{
		List<string> tags = new List<string>();
		tags.Add(tag);
		showOnlyElementsWithTags(tags);
	}

	public void showOnlyElementsWithTags(string tag1, string tag2)
	{
		List<string> tags = new List<string>();
		tags.Add(tag1);
		tags.Add(tag2);
		showOnlyElementsWithTags(tags);
	}

	/// <summary>
	/// Hides every shown top-level element whose tag is not listed, then shows the tagged ones.
	/// </summary>
	public void showOnlyElementsWithTags(List<string> tags)
	{
		startNewElements();

		List<SimpleGUIElement> listShow = new List<SimpleGUIElement>();
		foreach (SimpleGUIElement elem in new List<SimpleGUIElement>(listElements))
		{
			if (tags.Contains(elem.tag))
			{
				listShow.Add(elem);
			}
			else if (elem.isEnabled && elem.getParent() == null)
			{
				elem.hide(false);
			}
		}

		foreach (SimpleGUIElement elem in listShow)
		{
			elem.show(false);
		}
	}

	public void hideAllElements()
	{
		hideAllElements(false);
	}

	public void hideAllElements(bool immediate)
	{
		foreach (SimpleGUIElement elem in new List<SimpleGUIElement>(listElements))
		{
			if (elem.isEnabled && elem.getParent() == null)
				elem.hide(immediate);
		}
	}

	protected List<SimpleGUIElement> getElementsWithTag(string tag)
	{
		startNewElements();

		List<SimpleGUIElement> list = new List<SimpleGUIElement>();
		foreach (SimpleGUIElement elem in listElements)
		{
			if (elem.tag == tag)
				list.Add(elem);
		}
		return list;
	}

	/// <summary>
	/// While modal elements are set, only they receive input.
	/// </summary>
	public void setModalElements(List<SimpleGUIElement> elems)
	{
		listModalElements.Clear();
		listModalElements.AddRange(elems);
	}

	public void clearModal()
	{
		listModalElements.Clear();
	}

	public bool isModal()
	{
		return listModalElements.Count > 0;
	}

	#endregion

	#region presses from code

	/// <summary>
	/// The first shown element whose elemData1 is command; while a modal dialog is up only its
	/// elements count.
	/// </summary>
	public SimpleGUIElement findShownElement(string command)
	{
		startNewElements();

		List<SimpleGUIElement> list = listElements;
		if (isModal()) list = listModalElements;

		foreach (SimpleGUIElement elem in list)
		{
			if (elem.isEnabled && elem.elemData1 == command)
				return elem;
		}
		return null;
	}

	/// <summary>
	/// Presses the shown element whose elemData1 is command, as a touch on it would.
	/// </summary>
	public bool pressElement(string command)
	{
		return pressElement(findShownElement(command));
	}

	/// <summary>
	/// Presses elem as a touch at its centre would: processActivated then processReleased. A plain
	/// item of a container that takes input (a selection list) is pressed through its container,
	/// which selects it. Hidden elements, and elements outside an open modal dialog, are not
	/// pressed.
	/// </summary>
	public bool pressElement(SimpleGUIElement elem)
	{
		if (elem == null || !elem.isEnabled)
			return false;

		if (isModal() && !listModalElements.Contains(elem))
			return false;

		SimpleGUIElement target = elem;
		SimpleGUIElement parent = elem.getParent();
		if (!listInputElements.Contains(elem) && parent != null && parent.isEnabled && listInputElements.Contains(parent))
			target = parent;

		elem.calcScreenRect();
		Vector2 pos = elem.r.getCenter();
		target.processActivated(pos, FINGER_SIMULATED);
		target.processReleased(pos, FINGER_SIMULATED);
		return true;
	}

	/// <summary>
	/// The element a touch beginning at pos goes to first: the shown input element on the highest
	/// layer whose bounds hold pos.
	/// </summary>
	public SimpleGUIElement findTouchedElement(Vector2 pos)
	{
		foreach (SimpleGUIElement elem in getInputElements())
		{
			if (elem.isInBounds(pos, FINGER_SIMULATED))
				return elem;
		}
		return null;
	}

	#endregion

	#region input

	protected void resetEventBoundsCount()
	{
		eventBoundsCount = 0;
	}

	/// <summary>
	/// Shown input elements, highest guiLayer first; while modal only the modal elements.
	/// </summary>
	protected List<SimpleGUIElement> getInputElements()
	{
		removeDestroyedElements();

		List<SimpleGUIElement> list = new List<SimpleGUIElement>();
		foreach (SimpleGUIElement elem in listInputElements)
		{
			if (!elem.isEnabled) continue;
			if (isModal() && !listModalElements.Contains(elem)) continue;
			list.Add(elem);
		}
		Util.InsertionSort<SimpleGUIElement>(list, compareLayer);
		return list;
	}

	protected static int compareLayer(SimpleGUIElement a, SimpleGUIElement b)
	{
		return b.guiLayer.CompareTo(a.guiLayer);
	}

	/// <summary>
	/// One touch event. Began goes to the elements under the touch from the top layer down until
	/// one consumes it (returns true); each of them stays active for that finger. Later phases go
	/// to the active elements: Moved while the touch stays in bounds, Deactivated once it leaves,
	/// Released when it ends in bounds. Ended also sends taps and swipes.
	/// </summary>
	public void processTouch(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta, float pressure, float maxPressure)
	{
		if (phase == TouchPhase.Began)
		{
			mapTouchStart[fingerId] = pos;
			List<SimpleGUIElement> listActive = new List<SimpleGUIElement>();
			mapActiveElements[fingerId] = listActive;

			foreach (SimpleGUIElement elem in getInputElements())
			{
				if (elem.isInBounds(pos, fingerId))
				{
					eventBoundsCount++;
					listActive.Add(elem);
					if (elem.processActivated(pos, fingerId))
						break;
				}
			}
			return;
		}

		List<SimpleGUIElement> active;
		if (!mapActiveElements.TryGetValue(fingerId, out active))
			active = new List<SimpleGUIElement>();

		if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
		{
			foreach (SimpleGUIElement elem in new List<SimpleGUIElement>(active))
			{
				if (elem != null && elem.isEnabled && elem.isInBounds(pos, fingerId))
				{
					if (elem.processActiveContinued(pos, posDelta, fingerId))
						break;
				}
				else
				{
					active.Remove(elem);
					if (elem != null)
						elem.processDeactivated(pos, fingerId);
				}
			}
		}
		else if (phase == TouchPhase.Ended)
		{
			foreach (SimpleGUIElement elem in active)
			{
				if (elem == null) continue;
				if (elem.isEnabled && elem.isInBounds(pos, fingerId))
					elem.processReleased(pos, fingerId);
				else
					elem.processDeactivated(pos, fingerId);
			}
			mapActiveElements.Remove(fingerId);

			if (tapCount > 0)
			{
				foreach (SimpleGUIElement elem in getInputElements())
				{
					if (!elem.isInBounds(pos, fingerId)) continue;
					if (tapCount == 1 && elem.processSingleTap(pos, fingerId)) break;
					if (tapCount > 1 && elem.processDoubleTap(pos, fingerId)) break;
				}
			}

			Vector2 posStart;
			if (mapTouchStart.TryGetValue(fingerId, out posStart))
			{
				mapTouchStart.Remove(fingerId);
				foreach (BtnSwipeContainer elem in new List<BtnSwipeContainer>(listSwipeElements))
				{
					if (elem.isEnabled && elem.processSwipe(posStart, pos))
						break;
				}
			}
		}
		else if (phase == TouchPhase.Canceled)
		{
			foreach (SimpleGUIElement elem in active)
			{
				if (elem != null)
					elem.processDeactivated(pos, fingerId);
			}
			mapActiveElements.Remove(fingerId);
			mapTouchStart.Remove(fingerId);
		}
	}

	/// <summary>
	/// Mouse-and-key mode: touches still count, the left button acts as finger 1, and Escape is the
	/// Back button.
	/// </summary>
	protected void processMouseAndKey()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			resetEventBoundsCount();
			sendTouch(t.position, t.phase, t.fingerId, t.tapCount, t.deltaPosition, t.pressure, t.maximumPossiblePressure);
		}

		Vector2 posMouse = Input.mousePosition;
		if (mouseDown)
		{
			resetEventBoundsCount();
			if (Input.GetMouseButtonUp(0))
			{
				mouseDown = false;
				// A release within 0.3 s and 5% of the screen height of the press is a tap.
				int tapCount = 0;
				if ((Time.realtimeSinceStartup - timeMouseDown) < 0.3f && Vector2.Distance(mouseDownPos, posMouse) < (Screen.height * 0.05f))
				{
					tapCount = 1;
				}
				sendTouch(posMouse, TouchPhase.Ended, 1, tapCount, posMouse - lastPosMouse, 1, 1);
			}
			else
			{
				sendTouch(posMouse, TouchPhase.Moved, 1, 0, posMouse - lastPosMouse, 1, 1);
			}
			lastPosMouse = posMouse;
		}
		else if (Input.GetMouseButtonDown(0))
		{
			mouseDown = true;
			lastPosMouse = posMouse;
			mouseDownPos = posMouse;
			timeMouseDown = Time.realtimeSinceStartup;
			resetEventBoundsCount();
			sendTouch(posMouse, TouchPhase.Began, 1, 0, Vector2.zero, 1, 1);
		}

		processTouchSpecial();
	}

	/// <summary>
	/// Hands a touch to every registered touch handler, as the InputHandler does in touch mode.
	/// </summary>
	protected void sendTouch(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta, float pressure, float maxPressure)
	{
		foreach (ProcessTouchHandler h in new List<ProcessTouchHandler>(inputHandler.listTouchHandlers))
		{
			h(pos, phase, fingerId, tapCount, posDelta, pressure, maxPressure);
		}
	}

	protected void processTouchSpecial()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			foreach (SimpleGUIElement elem in getInputElements())
			{
				if (elem.processTouchButtonSpecial(InputHandler.TouchButtonSpecial.Back))
					break;
			}
		}
	}

	protected void processController()
	{
		foreach (SimpleGUIElement elem in getInputElements())
		{
			elem.processController();
		}
	}

	#endregion

	#region coordinates

	/// <summary>
	/// Screen pixels per GUI world unit.
	/// </summary>
	public float getPixelsPerUnit()
	{
		return Screen.height / guiHeight;
	}

	public Vector2 worldToScreen(Vector3 pos)
	{
		Vector3 p = pos - transform.position;
		float ppu = getPixelsPerUnit();
		return new Vector2(p.x * ppu + Screen.width * 0.5f, p.y * ppu + Screen.height * 0.5f);
	}

	public Vector3 screenToWorld(Vector2 pos, float z)
	{
		float ppu = getPixelsPerUnit();
		Vector3 p = new Vector3((pos.x - Screen.width * 0.5f) / ppu, (pos.y - Screen.height * 0.5f) / ppu, 0);
		p += transform.position;
		p.z = z;
		return p;
	}

	#endregion
}
