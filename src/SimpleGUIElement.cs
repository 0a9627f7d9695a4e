using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of every GUI element: the data its handlers read, show and hide with their effects,
/// layout in screen and GUI-relative coordinates, animations, a text label, and the touch hooks
/// that subclasses override. GUI-relative coordinates run 0..1 across the screen with y down;
/// screen coordinates are pixels with y up. The transform sits at the element's anchor point.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleGUIElement")]
public class SimpleGUIElement : MonoBehaviour
{
	public enum AnchorPoint { UPPER_LEFT, TOP_LEFT, CENTER, CENTER_LEFT }

	public AnchorPoint anchorPoint = AnchorPoint.UPPER_LEFT;
	public Vector2 relPos;
	public int guiLayer;
	public int containerOrder;
	public bool useAutoLayout = true;
	/// <summary>
	/// A top-level element starts shown unless this is set.
	/// </summary>
	public bool startHidden;

	public string elemData1;
	public string elemData2;
	public int elemInt;
	public float elemFloat;

	public GUIEffect effectShow;
	public GUIEffect effectHide;
	public GUIEffect effectReleased;

	public InputHandler.ControllerInput controlBtnPress;

	public bool isEnabled;
	public bool initialized;

	public SimpleText textLabel;
	public RectLL r = new RectLL();
	public Vector2 screenLL;
	public Vector2 screenUR;

	public Transform myTransform;
	public Camera myCam;

	protected List<SimpleGUIElement> listChildren = new List<SimpleGUIElement>();
	protected internal SimpleGUIElement parentElem;
	protected internal bool visibilitySet;
	protected object dataObject;
	protected Vector4 clipRect;
	protected Vector3 baseScale = Vector3.one;

	protected IEnumerator animPosition;
	protected IEnumerator animScale;
	protected IEnumerator animLocalPos;

	public virtual void init()
	{
		if (initialized) return;
		initialized = true;

		myTransform = transform;
		baseScale = myTransform.localScale;
		if (SimpleGUI.instance != null)
		{
			myCam = SimpleGUI.instance.getGuiCamera();
			SimpleGUI.instance.addElement(this, false);
		}

		if (parentElem == null)
			parentElem = findParentElement();
	}

	/// <summary>
	/// Nearest element above this one in the hierarchy.
	/// </summary>
	protected SimpleGUIElement findParentElement()
	{
		Transform t = transform.parent;
		while (t != null)
		{
			SimpleGUIElement elem = t.GetComponent<SimpleGUIElement>();
			if (elem != null) return elem;
			t = t.parent;
		}
		return null;
	}

	protected void ensureInit()
	{
		if (initialized) return;
		if (SimpleGUI.instance != null)
			SimpleGUI.instance.initElement(this);
		else
			init();
	}

	public static int Compare(SimpleGUIElement a, SimpleGUIElement b)
	{
		return a.containerOrder.CompareTo(b.containerOrder);
	}

	#region data

	public object getDataObject()
	{
		return dataObject;
	}

	public void setDataObject(object obj)
	{
		dataObject = obj;
	}

	public Transform getTransform()
	{
		if (myTransform == null) myTransform = transform;
		return myTransform;
	}

	public SimpleGUIElement getParent()
	{
		if (parentElem == null && !initialized)
			return findParentElement();
		return parentElem;
	}

	/// <summary>
	/// Detaches the element from its container and moves it under tNewParent.
	/// </summary>
	public void clearParent(Transform tNewParent)
	{
		parentElem = null;
		getTransform().parent = tNewParent;
	}

	public virtual bool isContainer()
	{
		return false;
	}

	/// <summary>
	/// The SimpleEventHandlers on objHandler and on this object; without any, those of the
	/// nearest object above that has some.
	/// </summary>
	protected List<SimpleEventHandler> findEventHandlers(GameObject objHandler)
	{
		List<SimpleEventHandler> list = new List<SimpleEventHandler>();
		if (objHandler != null)
			list.AddRange(objHandler.GetComponents<SimpleEventHandler>());
		if (objHandler != gameObject)
			list.AddRange(gameObject.GetComponents<SimpleEventHandler>());

		Transform t = transform.parent;
		while (list.Count == 0 && t != null)
		{
			list.AddRange(t.GetComponents<SimpleEventHandler>());
			t = t.parent;
		}
		return list;
	}

	#endregion

	#region show and hide

	public virtual void show(bool immediate)
	{
		ensureInit();
		isEnabled = true;
		visibilitySet = true;
		if (textLabel != null)
		{
			textLabel.show(immediate);
			positionLabel();
		}
		onShow();
		calcScreenRect();
		if (effectShow != null) effectShow.execute(this);

		SimpleEventHandler[] handlers = GetComponents<SimpleEventHandler>();
		for (int i = 0; i < handlers.Length; i++)
		{
			handlers[i].onShowElement(this);
		}
	}

	/// <summary>
	/// A non-immediate hide runs effectHide first.
	/// </summary>
	public virtual void hide(bool immediate)
	{
		isEnabled = false;
		visibilitySet = true;
		if (effectHide != null && !immediate) effectHide.execute(this);
		if (textLabel != null) textLabel.hide(immediate);
		onHide();
	}

	public virtual void onShow()
	{
	}

	public virtual void onHide()
	{
	}

	#endregion

	#region layout

	public virtual void layout()
	{
		updatePosition();
		positionLabel();
		calcScreenRect();
	}

	/// <summary>
	/// Places the element at relPos.
	/// </summary>
	public void updatePosition()
	{
		setPositionScreenAbsolute(guiToScreen(relPos));
	}

	public void setPositionGuiRelative(Vector2 pos)
	{
		relPos = pos;
		setPositionScreenAbsolute(guiToScreen(pos));
	}

	/// <summary>
	/// Puts the anchor point at a screen position; relPos is left as it is.
	/// </summary>
	public void setPositionScreenAbsolute(Vector2 pos)
	{
		Transform t = getTransform();
		if (SimpleGUI.instance == null) return;
		t.position = SimpleGUI.instance.screenToWorld(pos, t.position.z) + getWorldOffsetCenter();
		calcScreenRect();
	}

	/// <summary>
	/// Screen position of the anchor point.
	/// </summary>
	public Vector2 getCurrentScreenPos()
	{
		if (SimpleGUI.instance == null) return Vector2.zero;
		return SimpleGUI.instance.worldToScreen(getTransform().position - getWorldOffsetCenter());
	}

	/// <summary>
	/// GUI-relative position of the anchor point, including where parents have moved it.
	/// </summary>
	public Vector2 getInheritedPos()
	{
		return screenToGui(getCurrentScreenPos());
	}

	/// <summary>
	/// Screen rect from the world size, the transform scale and the anchor point.
	/// </summary>
	public virtual void calcScreenRect()
	{
		Transform t = getTransform();
		Vector2 size = getWorldSize();
		Vector3 scale = t.lossyScale;
		size = worldSizeToScreenSize(new Vector2(size.x * scale.x, size.y * scale.y));
		Vector2 pos = getCurrentScreenPos();

		if (anchorPoint == AnchorPoint.CENTER)
		{
			pos -= size * 0.5f;
		}
		else if (anchorPoint == AnchorPoint.CENTER_LEFT)
		{
			pos.y -= size.y * 0.5f;
		}
		else
		{
			pos.y -= size.y;
		}

		r.Set(pos.x, pos.y, size.x, size.y);
		screenLL = pos;
		screenUR = pos + size;
	}

	public virtual Vector2 getWorldSize()
	{
		return Vector2.zero;
	}

	/// <summary>
	/// Offset from the anchor point to the transform position.
	/// </summary>
	public virtual Vector3 getWorldOffsetCenter()
	{
		return Vector3.zero;
	}

	public virtual Bounds getWorldBounds()
	{
		calcScreenRect();
		Vector3 center = SimpleGUI.instance.screenToWorld(r.getCenter(), getTransform().position.z);
		Vector2 size = screenSizeToWorldSize(r.getSize());
		return new Bounds(center, new Vector3(size.x, size.y, 0));
	}

	public Vector3 guiToScreen(Vector2 pos)
	{
		return new Vector3(pos.x * Screen.width, (1f - pos.y) * Screen.height, 0);
	}

	public Vector2 screenToGui(Vector3 pos)
	{
		return new Vector2(pos.x / Screen.width, 1f - pos.y / Screen.height);
	}

	/// <summary>
	/// A GUI-relative size in pixels.
	/// </summary>
	public Vector2 relToScreen(Vector2 size)
	{
		return new Vector2(size.x * Screen.width, size.y * Screen.height);
	}

	public Vector2 screenSizeToWorldSize(Vector2 size)
	{
		float ppu = (SimpleGUI.instance != null) ? SimpleGUI.instance.getPixelsPerUnit() : 1f;
		return size / ppu;
	}

	public Vector2 worldSizeToScreenSize(Vector2 size)
	{
		float ppu = (SimpleGUI.instance != null) ? SimpleGUI.instance.getPixelsPerUnit() : 1f;
		return size * ppu;
	}

	public void setGuiLayer(int layer)
	{
		guiLayer = layer;
		if (textLabel != null) textLabel.guiLayer = layer + 1;
	}

	/// <summary>
	/// Clips this element, its label and its children to a screen rect (x, y, x2, y2).
	/// </summary>
	public void setClipRect(Vector4 rect)
	{
		clipRect = rect;
		SimpleGUIMesh mesh = this as SimpleGUIMesh;
		if (mesh != null && mesh.getMeshRenderer() != null)
			mesh.initGuiClipping(rect);
		if (textLabel != null) textLabel.setClipRect(rect);
		foreach (SimpleGUIElement elem in listChildren)
		{
			elem.setClipRect(rect);
		}
	}

	#endregion

	#region label

	public bool hasText()
	{
		return textLabel != null;
	}

	/// <summary>
	/// The element's text; a text element is its own, other elements get a label child on first
	/// use.
	/// </summary>
	public SimpleText getTextElement()
	{
		SimpleText txt = this as SimpleText;
		if (txt != null) return txt;

		if (textLabel == null)
		{
			GameObject go = new GameObject(gameObject.name + "Label");
			go.layer = gameObject.layer;
			go.transform.parent = getTransform();
			go.transform.localPosition = Vector3.zero;
			textLabel = go.AddComponent<SimpleText>();
			textLabel.anchorPoint = AnchorPoint.CENTER;
			textLabel.guiLayer = guiLayer + 1;
			textLabel.useAutoLayout = false;
			textLabel.parentElem = this;
			if (SimpleGUI.instance != null) SimpleGUI.instance.initElement(textLabel);
			if (isEnabled) textLabel.show(true);
			else textLabel.hide(true);
			positionLabel();
		}
		return textLabel;
	}

	public void setLabelText(string txt)
	{
		getTextElement().setText(txt);
		positionLabel();
	}

	/// <summary>
	/// Centres the label on the element.
	/// </summary>
	public void positionLabel()
	{
		if (textLabel == null) return;
		calcScreenRect();
		textLabel.setPositionScreenAbsolute(r.getCenter());
	}

	#endregion

	#region input

	public virtual bool isInBounds(Vector2 pos, int fingerId)
	{
		return r.Contains(pos);
	}

	public virtual bool processActivated(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		return false;
	}

	public virtual bool processDeactivated(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processReleased(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processSingleTap(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processDoubleTap(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processSwipe(Vector2 posStart, Vector2 posEnd)
	{
		return false;
	}

	public virtual bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn)
	{
		return false;
	}

	public virtual void processController()
	{
	}

	#endregion

	#region animation

	/// <summary>
	/// Stops position and scale animations; a stopped scale animation snaps back to the base
	/// scale.
	/// </summary>
	public void stopAnimation()
	{
		if (animPosition != null)
		{
			StopCoroutine(animPosition);
			animPosition = null;
		}
		if (animLocalPos != null)
		{
			StopCoroutine(animLocalPos);
			animLocalPos = null;
		}
		if (animScale != null)
		{
			StopCoroutine(animScale);
			animScale = null;
			getTransform().localScale = baseScale;
		}
	}

	public virtual void animateColors(SimpleGUIElementAnimator anim)
	{
		if (textLabel != null) textLabel.animateColors(anim);
	}

	public void animateToPositionGuiRelative(Vector2 targetRelPos, float delayTime, float animTime)
	{
		animateToPositionGuiRelative(new SimpleGUIElementAnimator(delayTime, targetRelPos, animTime));
	}

	public void animateToPositionGuiRelative(SimpleGUIElementAnimator anim)
	{
		if (animPosition != null) StopCoroutine(animPosition);
		animPosition = AnimatePositionGui(anim);
		StartCoroutine(animPosition);
	}

	/// <summary>
	/// Waits startDelay seconds of real time, then moves linearly through each position in turn,
	/// ending exactly on it; relPos follows the motion.
	/// </summary>
	protected IEnumerator AnimatePositionGui(SimpleGUIElementAnimator anim)
	{
		float currentTime = anim.startDelay;
		while (currentTime > 0)
		{
			yield return null;
			currentTime -= SimpleGUI.instance.timeDeltaReal;
		}

		for (int i = 0; i < anim.positions.Length; i++)
		{
			Vector2 posStart = getInheritedPos();
			float animTime = anim.animTimes[i];
			float timeElapsed = 0;
			while (timeElapsed < animTime)
			{
				setPositionGuiRelative(Vector2.Lerp(posStart, anim.positions[i], timeElapsed / animTime));
				yield return null;
				timeElapsed += SimpleGUI.instance.timeDeltaReal;
			}
			setPositionGuiRelative(anim.positions[i]);
		}

		if (isContainer()) layout();
		animPosition = null;
	}

	public void animateScale(TransformAnimator.TransformOp op, Vector3 v1, Vector3 v2, float delayTime, float animTime)
	{
		if (op == TransformAnimator.TransformOp.None) return;
		if (animScale != null) StopCoroutine(animScale);
		animScale = AnimateTransform(op, v1, v2, delayTime, animTime, true);
		StartCoroutine(animScale);
	}

	public void animateLocalPos(TransformAnimator.TransformOp op, Vector3 v1, Vector3 v2, float delayTime, float animTime)
	{
		if (op == TransformAnimator.TransformOp.None) return;
		if (animLocalPos != null) StopCoroutine(animLocalPos);
		animLocalPos = AnimateTransform(op, v1, v2, delayTime, animTime, false);
		StartCoroutine(animLocalPos);
	}

	/// <summary>
	/// Set eases to v1; Animate jumps to v1 and eases to v2; PingPong eases to v1 and back to v2
	/// in animTime; PingPongRepeat and Pulse swing between v1 and v2 until stopped; Restore eases
	/// back to the base scale (or to v1 for positions).
	/// </summary>
	protected IEnumerator AnimateTransform(TransformAnimator.TransformOp op, Vector3 v1, Vector3 v2, float delayTime, float animTime, bool isScale)
	{
		Transform t = getTransform();
		if (op == TransformAnimator.TransformOp.Animate)
		{
			if (isScale) t.localScale = v1;
			else t.localPosition = v1;
		}

		float currentTime = delayTime;
		while (currentTime > 0)
		{
			yield return null;
			currentTime -= SimpleGUI.instance.timeDeltaReal;
		}

		List<Vector3> targets = new List<Vector3>();
		float stepTime = animTime;
		bool repeat = false;
		if (op == TransformAnimator.TransformOp.Set)
		{
			targets.Add(v1);
		}
		else if (op == TransformAnimator.TransformOp.Animate)
		{
			targets.Add(v2);
		}
		else if (op == TransformAnimator.TransformOp.PingPong)
		{
			targets.Add(v1);
			targets.Add(v2);
			stepTime = animTime * 0.5f;
		}
		else if (op == TransformAnimator.TransformOp.PingPongRepeat || op == TransformAnimator.TransformOp.Pulse)
		{
			targets.Add(v1);
			targets.Add(v2);
			repeat = true;
		}
		else if (op == TransformAnimator.TransformOp.Restore)
		{
			targets.Add(isScale ? baseScale : v1);
		}

		do
		{
			foreach (Vector3 target in targets)
			{
				TransformAnimator animator = new TransformAnimator(t, op, 0, stepTime);
				if (isScale) animator.setScaleInfo(t.localScale, target);
				else animator.setPosInfo(t.localPosition, target);

				while (animator.update(SimpleGUI.instance.timeDeltaReal))
				{
					yield return null;
				}
			}
		}
		while (repeat);

		if (isScale) animScale = null;
		else animLocalPos = null;
	}

	#endregion
}
