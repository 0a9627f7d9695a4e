using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds child elements and lays them out vertically, horizontally, in a grid or at their own
/// positions; it can scroll, keep a selection, navigate with a controller, and hands out pooled
/// child elements. Its ContainerListener hears show, hide and selection changes.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleGUIContainer")]
public class SimpleGUIContainer : SimpleGUIElement
{
	public enum LayoutMode { VERTICAL, HORIZONTAL, GRID, FIXED }
	public enum GuiNavDir { UP, DOWN, LEFT, RIGHT }

	public bool resetSelectionOnScroll = true;

	public Vector2 relSize;
	public float relBorder = 0.02f;
	public float relPadding = 0.02f;
	public bool showBackground;
	public Material matBackground;
	public bool clipContents;

	public LayoutMode layoutMode;
	public bool layoutAlignCenter;
	public int gridSize = 2;

	public bool autoResize;

	public bool scrollable;
	public float speed = 0.4f;
	public float maxAcceleration = 0.1f;
	public float followSpeed = 0.2f;
	public Vector3 translationVector = new Vector3(0, 1, 0);
	public bool scrollWheelAcceleration = true;

	public bool enableSelection;
	public ContainerListener containerListener;
	public Material matHilight;

	/// <summary>
	/// Template for pooled children; without one, pooled children are plain quads in a selecting
	/// container and push buttons otherwise.
	/// </summary>
	public GameObject guiPoolPrefab;

	public InputHandler.ControllerInput controlAxis;
	public InputHandler.ControllerInput controlAxis2;
	public bool invertControlAxis2;
	public bool controlNav;
	public bool controlNavPress;

	public float minY;
	public float maxY;

	protected Vector2 size;
	protected SimpleGUIElement selection;
	protected SimpleGUIElement activeChild;
	protected Vector4 myClipRect;

	protected SimpleQuad quadBg;
	protected SimpleQuad quadHilight;

	protected Vector2 posActivated;
	protected Vector2 posReleased;

	protected float layoutSizeY;
	protected float layoutStartX;
	protected float layoutStartY;
	protected Vector3 targetScrollPos;
	protected float timer;
	protected float translation;
	protected float position;
	protected float target;
	protected float falloff;
	protected float input;
	protected bool scrollDone = false;
	protected bool grabbed = false;
	protected float scrollX = 0;
	protected float scrollY = 0;
	protected Coroutine scrollRoutine;

	protected bool axisInput;
	protected SimpleGUIElement currentNavElem;
	protected SimpleGUIElement elemHilighted;

	protected List<ObjectPoolEntry> guiPool = new List<ObjectPoolEntry>();
	protected int guiPoolIndex;

	/// <summary>
	/// Children are the nearest elements below this object in the hierarchy, taken before the
	/// background and highlight quads are made.
	/// </summary>
	public override void init()
	{
		if (initialized) return;

		base.init();

		size = screenSizeToWorldSize(relToScreen(relSize));
		updatePosition();

		collectChildren(myTransform);

		if (showBackground) createBackground();

		if (enableSelection) createHilight();

		// Containers that select or scroll receive input.
		SimpleGUI.instance.addElement(this, enableSelection || scrollable);
	}

	protected void collectChildren(Transform t)
	{
		foreach (Transform child in t)
		{
			SimpleGUIElement elem = child.GetComponent<SimpleGUIElement>();
			if (elem != null)
			{
				addChildElement(elem);
			}
			else
			{
				collectChildren(child);
			}
		}
	}

	public void addChildElement(SimpleGUIElement elem)
	{
		if (!listChildren.Contains(elem))
			listChildren.Add(elem);

		elem.parentElem = this;
		if (elem.transform.parent != myTransform && !elem.transform.IsChildOf(myTransform))
			elem.transform.parent = myTransform;

		SimpleGUI.instance.initElement(elem);
		if (clipContents) elem.setClipRect(myClipRect);
	}

	protected void createBackground()
	{
		if (quadBg != null) return;

		GameObject go = new GameObject("ContainerBackground");
		go.transform.parent = myTransform;
		quadBg = go.AddComponent<SimpleQuad>();
		quadBg.mat = matBackground;
		quadBg.size = size;
		quadBg.anchorPoint = anchorPoint;
		quadBg.guiLayer = guiLayer;
		quadBg.relPos = relPos;
		quadBg.useAutoLayout = false;
		quadBg.parentElem = this;
		SimpleGUI.instance.initElement(quadBg);
	}

	/// <summary>
	/// Without matHilight no highlight quad is made; the selection is then only tracked.
	/// </summary>
	protected void createHilight()
	{
		if (matHilight == null || quadHilight != null) return;

		GameObject go = new GameObject("ContainerHilight");
		go.transform.parent = myTransform;
		quadHilight = go.AddComponent<SimpleQuad>();
		quadHilight.mat = matHilight;
		quadHilight.anchorPoint = anchorPoint;
		// One layer above the container so the highlight draws over the background.
		quadHilight.guiLayer = guiLayer + 1;
		quadHilight.relPos = relPos;
		quadHilight.useAutoLayout = false;
		quadHilight.parentElem = this;
		SimpleGUI.instance.initElement(quadHilight);
		quadHilight.hide(true);
	}

	#region show and hide

	/// <summary>
	/// The listener's preShowContents runs once isEnabled is set and before the children show;
	/// postShowContents runs after layout and the show effect.
	/// </summary>
	public override void show(bool immediate)
	{
		ensureInit();
		isEnabled = true;
		visibilitySet = true;
		if (containerListener != null) containerListener.preShowContents(this);

		if (quadBg != null) quadBg.show(immediate);
		foreach (SimpleGUIElement elem in new List<SimpleGUIElement>(listChildren))
		{
			elem.show(immediate);
		}
		if (textLabel != null) textLabel.show(immediate);

		onShow();
		layout();
		calcScreenRect();
		if (effectShow != null) effectShow.execute(this);

		if (containerListener != null) containerListener.postShowContents(this);

		SimpleEventHandler[] handlers = GetComponents<SimpleEventHandler>();
		for (int i = 0; i < handlers.Length; i++)
		{
			handlers[i].onShowElement(this);
		}
	}

	public override void onShow()
	{
		if (clipContents)
		{
			calcScreenRect();
			myClipRect = new Vector4(r.left, r.bottom, r.left + r.getWidth(), r.bottom + r.getHeight());
			foreach (SimpleGUIElement elem in listChildren)
			{
				elem.setClipRect(myClipRect);
			}
		}
	}

	/// <summary>
	/// preHideContents is told only when the container was shown. A non-immediate hide runs
	/// effectHide first.
	/// </summary>
	public override void hide(bool immediate)
	{
		bool wasEnabled = isEnabled;
		if (wasEnabled && containerListener != null) containerListener.preHideContents(this);
		isEnabled = false;
		visibilitySet = true;

		if (effectHide != null && !immediate) effectHide.execute(this);

		foreach (SimpleGUIElement elem in new List<SimpleGUIElement>(listChildren))
		{
			elem.hide(immediate);
		}
		if (quadBg != null) quadBg.hide(true);
		if (quadHilight != null) quadHilight.hide(true);
		if (textLabel != null) textLabel.hide(immediate);
		onHide();

		grabbed = false;
		scrollDone = true;
	}

	#endregion

	#region layout

	public void sortElements()
	{
		Util.InsertionSort<SimpleGUIElement>(listChildren, SimpleGUIElement.Compare);
	}

	public List<SimpleGUIElement> getChildren()
	{
		return listChildren;
	}

	/// <summary>
	/// Children are laid out first so their rects are current before this container places them;
	/// a selecting container then clears its selection.
	/// </summary>
	public override void layout()
	{
		updatePosition();
		sortElements();
		foreach (SimpleGUIElement elem in listChildren)
		{
			elem.layout();
		}

		calcScreenRect();

		if (layoutMode == LayoutMode.VERTICAL) layoutVertical();
		else if (layoutMode == LayoutMode.HORIZONTAL) layoutHorizontal();
		else if (layoutMode == LayoutMode.GRID) layoutGrid();
		else if (layoutMode == LayoutMode.FIXED)
		{
			//NOP, layout based on preset positions
		}

		calcScreenRect();
		positionLabel();
		if (showBackground && quadBg != null)
		{
			if (autoResize)
			{
				quadBg.setSize(screenSizeToWorldSize(r.getSize()));
			}
			setChildPosition(quadBg, r.getUpperLeft());
		}

		if (enableSelection)
		{
			setSelection(-1);
		}
	}

	/// <summary>
	/// With autoResize the rect wraps the children plus the border; otherwise it is relSize from
	/// the current position.
	/// </summary>
	public override void calcScreenRect()
	{
		if (autoResize)
		{
			int c = 0;
			foreach (SimpleGUIElement elem in listChildren)
			{
				RectLL tmp = elem.r;
				if (c == 0)
				{
					r.Set(tmp.left, tmp.bottom, tmp.getWidth(), tmp.getHeight());
				}
				else
				{
					r.merge(tmp);
				}
				c++;
			}
			if (c == 0)
			{
				Vector2 pos = getCurrentScreenPos();
				r.Set(pos.x, pos.y, 0, 0);
			}
			else
			{
				// The border offset has a negative y, hence the -2.
				Vector2 offset = getBorderScreenOffset();
				r.expand(offset.x * 2, offset.y * -2);
			}
		}
		else
		{
			Vector2 ul = getCurrentScreenPos();
			Vector2 wh = relToScreen(relSize);
			r.Set(ul.x, ul.y - wh.y, wh.x, wh.y);
		}
		screenLL = r.getLowerLeft();
		screenUR = r.getUpperRight();
	}

	public override Vector2 getWorldSize()
	{
		return screenSizeToWorldSize(r.getSize());
	}

	public Vector2 getBorderScreenOffset()
	{
		return relToScreen(new Vector2(relBorder, -relBorder));
	}

	public Vector2 getBorderRelOffset()
	{
		return new Vector2(relBorder, -relBorder);
	}

	/// <summary>
	/// Largest width and height among auto-laid-out children.
	/// </summary>
	protected virtual Vector2 getMaxDims()
	{
		Vector2 ret = Vector2.zero;
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout == false) continue;
			if (elem.r.getWidth() > ret.x) ret.x = elem.r.getWidth();
			if (elem.r.getHeight() > ret.y) ret.y = elem.r.getHeight();
		}
		return ret;
	}

	/// <summary>
	/// Records where the first child landed, which scrolling to a selection returns to.
	/// </summary>
	protected void setLayoutStart(SimpleGUIElement firstElem)
	{
		if (firstElem != null)
		{
			layoutStartX = firstElem.getTransform().position.x;
			layoutStartY = firstElem.getTransform().position.y;
		}
		else
		{
			layoutStartX = myTransform.position.x;
			layoutStartY = myTransform.position.y;
		}
	}

	/// <summary>
	/// Stacks children top-down from the top-left plus the border, each below the previous one's
	/// lower edge plus padding, and records the scroll extent.
	/// </summary>
	protected virtual void layoutVertical()
	{
		Vector2 pos = guiToScreen(getInheritedPos());
		pos += getBorderScreenOffset();

		Vector2 posOffset = relToScreen(new Vector2(0, -relPadding));
		Vector2 maxDims = getMaxDims();
		SimpleGUIElement firstElem = null;
		SimpleGUIElement lastElem = null;
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout == false)
			{
				elem.updatePosition();
				continue;
			}

			Vector2 tmpPos = pos;
			if (layoutAlignCenter) tmpPos.x += (maxDims.x * 0.5f) - (elem.r.getWidth() * 0.5f);
			setChildPosition(elem, tmpPos);
			pos.y = elem.r.getLowerLeft().y;
			pos += posOffset;
			if (firstElem == null) firstElem = elem;
			lastElem = elem;
		}
		setLayoutStart(firstElem);

		float containerTopY = myTransform.position.y;
		if (firstElem != null) containerTopY = firstElem.getTransform().position.y;
		float containerBottomY = containerTopY;
		if (lastElem != null) containerBottomY = lastElem.getTransform().position.y - lastElem.getWorldSize().y;

		layoutSizeY = containerTopY - containerBottomY;
		target = 0;
		position = 0;
		minY = containerTopY;
		maxY = minY + layoutSizeY;
	}

	protected virtual void layoutHorizontal()
	{
		Vector2 pos = guiToScreen(getInheritedPos());
		pos += getBorderScreenOffset();

		Vector2 posOffset = relToScreen(new Vector2(relPadding, 0));
		SimpleGUIElement firstElem = null;
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout == false)
			{
				elem.updatePosition();
				continue;
			}

			setChildPosition(elem, pos);
			pos.x += elem.r.getWidth();
			pos += posOffset;
			if (firstElem == null) firstElem = elem;
		}
		setLayoutStart(firstElem);
	}

	/// <summary>
	/// Rows wrap after gridSize items and drop by the tallest item of the row.
	/// </summary>
	protected virtual void layoutGrid()
	{
		Vector2 pos = guiToScreen(getInheritedPos());
		pos += getBorderScreenOffset();
		float posLeftX = pos.x;
		Vector2 posOffsetX = relToScreen(new Vector2(relPadding, 0));
		Vector2 posOffsetY = relToScreen(new Vector2(0, -relPadding));

		float maxElemHeight = 0;
		int column = 0;
		SimpleGUIElement firstElem = null;
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout == false)
			{
				elem.updatePosition();
				continue;
			}

			setChildPosition(elem, pos);
			pos.x += elem.r.getWidth();
			maxElemHeight = Mathf.Max(elem.r.getHeight(), maxElemHeight);
			pos += posOffsetX;
			column++;
			if (firstElem == null) firstElem = elem;
			if (column == gridSize)
			{
				column = 0;
				pos.y -= maxElemHeight;
				pos += posOffsetY;
				pos.x = posLeftX;
				maxElemHeight = 0;
			}
		}
		setLayoutStart(firstElem);
	}

	/// <summary>
	/// Puts a child's upper left corner at a screen position, whatever its anchor point.
	/// </summary>
	protected void setChildPosition(SimpleGUIElement elem, Vector2 posUpperLeft)
	{
		elem.setPositionScreenAbsolute(posUpperLeft);
		Vector2 ul = elem.r.getUpperLeft();
		if (ul != posUpperLeft)
		{
			elem.setPositionScreenAbsolute(posUpperLeft + (posUpperLeft - ul));
		}
		elem.positionLabel();
	}

	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		return r.Contains(pos);
	}

	public override bool isContainer()
	{
		return true;
	}

	/// <summary>
	/// Children are moved under tNewParent rather than destroyed.
	/// </summary>
	public void clearChildren(bool hideChildren, Transform tNewParent)
	{
		selection = null;
		foreach (SimpleGUIElement elem in listChildren)
		{
			elem.clearParent(tNewParent);
			if (hideChildren) elem.hide(true);
		}
		listChildren.Clear();
		setSelection(-1);
	}

	#endregion

	#region selection

	/// <summary>
	/// index counts only auto-laid-out children; a negative or out-of-range index clears the
	/// selection. The listener is told either way.
	/// </summary>
	public virtual void setSelection(int index)
	{
		selection = null;
		int c = 0;
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout == false) continue;

			if (c == index)
			{
				selection = elem;
				elem.calcScreenRect();
				if (quadHilight != null)
				{
					Vector2 pos = guiToScreen(getInheritedPos());
					pos += getBorderScreenOffset();
					// The highlight spans the widest child at the selected child's height.
					quadHilight.setSize(screenSizeToWorldSize(new Vector2(getMaxDims().x, elem.r.getSize().y)));
					quadHilight.show(true);
					setChildPosition(quadHilight, new Vector2(pos.x, elem.r.getUpperLeft().y));
				}
				break;
			}
			c++;
		}

		if (selection == null && quadHilight != null)
		{
			quadHilight.hide(true);
		}

		if (containerListener != null)
		{
			containerListener.selectionChanged(this);
		}
		onSelectionChangedInternal();
	}

	protected virtual void onSelectionChangedInternal()
	{
	}

	public SimpleGUIElement getSelection()
	{
		return selection;
	}

	/// <summary>
	/// Index of the selection among the auto-laid-out children, -1 for none.
	/// </summary>
	public int getSelectionIndex()
	{
		if (selection == null) return -1;
		return getAutoLayoutIndex(selection);
	}

	protected int getAutoLayoutIndex(SimpleGUIElement elemFind)
	{
		int c = 0;
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout == false) continue;
			if (elem == elemFind) return c;
			c++;
		}
		return -1;
	}

	protected int getAutoLayoutCount()
	{
		int c = 0;
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout) c++;
		}
		return c;
	}

	public void clearSelection()
	{
		setSelection(-1);
	}

	/// <summary>
	/// Steps forward, staying on the last child at the end.
	/// </summary>
	public void nextSelection()
	{
		int index = getSelectionIndex() + 1;
		if (index >= getAutoLayoutCount()) index = getAutoLayoutCount() - 1;
		setSelection(index);
	}

	public void prevSelection()
	{
		int index = getSelectionIndex() - 1;
		if (index < 0) index = 0;
		setSelection(index);
	}

	/// <summary>
	/// Marks one child as the active one, or none; with triggerSelect it also becomes the
	/// selection.
	/// </summary>
	public void setActiveChild(SimpleGUIElement elem, bool triggerSelect)
	{
		activeChild = elem;
		if (elem == null)
		{
			if (quadHilight != null && selection == null) quadHilight.hide(true);
			return;
		}

		if (triggerSelect)
		{
			int index = getAutoLayoutIndex(elem);
			if (index >= 0) setSelection(index);
		}
		else if (quadHilight != null)
		{
			elem.calcScreenRect();
			quadHilight.setSize(screenSizeToWorldSize(elem.r.getSize()));
			quadHilight.show(true);
			setChildPosition(quadHilight, elem.r.getUpperLeft());
		}
	}

	public SimpleGUIElement getActiveChild()
	{
		return activeChild;
	}

	public void setContainerListener(ContainerListener listener)
	{
		containerListener = listener;
	}

	#endregion

	#region touch

	public override bool processActivated(Vector2 pos, int fingerId)
	{
		posActivated = pos;
		if (scrollable)
		{
			grabbed = true;
			targetScrollPos = myTransform.localPosition;
			if (scrollRoutine != null) StopCoroutine(scrollRoutine);
			scrollRoutine = StartCoroutine(scrollContainer());
		}
		return true;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		// The scroll coroutine consumes the drag as a fraction of the screen height.
		targetScrollPos.y += posDelta.y * 0.03f;
		scrollY = (posDelta.y / Screen.height);
		scrollX = (posDelta.x / Screen.width);
		return true;
	}

	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		if (scrollable)
		{
			grabbed = false;
		}
		return true;
	}

	/// <summary>
	/// A release within 5% of the screen height of the press is a tap and selects; a longer drag
	/// scrolls.
	/// </summary>
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		posReleased = pos;

		if (enableSelection)
		{
			if ((Vector2.Distance(posActivated, posReleased)) <= (Screen.height * 0.05f))
			{
				processSelect(pos);
			}
			else if (resetSelectionOnScroll)
			{
				setSelection(-1);
			}
		}

		if (scrollable)
		{
			grabbed = false;
		}
		return true;
	}

	/// <summary>
	/// Picks the auto-laid-out child under pos; a miss clears the selection.
	/// </summary>
	protected virtual void processSelect(Vector2 pos)
	{
		int c = 0;
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout == false) continue;

			elem.calcScreenRect();
			if (elem.r.Contains(pos))
			{
				setSelection(c);
				return;
			}
			c++;
		}
		setSelection(-1);
	}

	/// <summary>
	/// Eases the content toward the scroll target, clamped to the laid-out height; ends once the
	/// target is reached and the container is let go or hidden.
	/// </summary>
	protected virtual IEnumerator scrollContainer()
	{
		scrollDone = false;
		scrollY = 0;
		timer = 0;
		while (!scrollDone)
		{
			timer += SimpleGUI.instance.timeDeltaReal;

			input = scrollY;
			scrollY = 0;

			if (scrollWheelAcceleration)
			{
				if (input != 0)
				{
					target += Mathf.Clamp(input / (Mathf.Max(timer, 0.001f) * 300) * speed, -maxAcceleration, maxAcceleration);
					timer = 0;
				}
			}
			else
			{
				target += Mathf.Clamp(input * speed, -maxAcceleration, maxAcceleration);
			}

			if (target > layoutSizeY)
			{
				target = layoutSizeY;
			}
			else if (target < 0)
			{
				target = 0;
			}

			falloff = Mathf.Abs(position - target);
			translation = SimpleGUI.instance.timeDeltaReal * falloff * followSpeed;

			// A 0.001 dead zone keeps the loop from oscillating around the target.
			if (position + 0.001f < target)
			{
				myTransform.Translate(translationVector * translation);
				position += translation;
			}
			else if (position - 0.001f > target)
			{
				myTransform.Translate(translationVector * translation * (-1));
				position -= translation;
			}
			else if (grabbed == false)
			{
				scrollDone = true;
			}
			else if (isEnabled == false)
			{
				scrollDone = true;
			}

			yield return null;
		}
	}

	#endregion

	#region gui pool

	/// <summary>
	/// Next pooled child, made on demand: it is added to the children with the next container
	/// order, set to auto layout, and shown if the container is.
	/// </summary>
	public SimpleGUIElement getGuiPoolElement()
	{
		ObjectPoolEntry entry;
		if (guiPoolIndex < guiPool.Count)
		{
			entry = guiPool[guiPoolIndex];
		}
		else
		{
			entry = new ObjectPoolEntry();
			entry.obj = createGuiPoolObject();
			guiPool.Add(entry);
		}

		if (entry.obj.activeSelf == false) entry.obj.SetActive(true);

		SimpleGUIElement elem = entry.obj.GetComponent<SimpleGUIElement>();
		elem.containerOrder = guiPoolIndex;
		elem.useAutoLayout = true;
		guiPoolIndex++;

		addChildElement(elem);
		if (isEnabled) elem.show(true);
		return elem;
	}

	protected GameObject createGuiPoolObject()
	{
		GameObject go;
		if (guiPoolPrefab != null)
		{
			go = (GameObject)Instantiate(guiPoolPrefab);
		}
		else
		{
			go = new GameObject(gameObject.name + "Item" + guiPool.Count);
			if (enableSelection) go.AddComponent<SimpleQuad>();
			else go.AddComponent<SimplePushButton>();
		}
		go.layer = gameObject.layer;
		go.transform.parent = myTransform;

		SimpleGUIElement elem = go.GetComponent<SimpleGUIElement>();
		// One layer above the container so pooled buttons take touches before it.
		elem.guiLayer = guiLayer + 1;
		elem.parentElem = this;
		SimpleGUI.instance.initElement(elem);
		return go;
	}

	public List<ObjectPoolEntry> getGuiObjectPool()
	{
		return guiPool;
	}

	public void resetGuiPool()
	{
		resetGuiPool(true);
	}

	/// <summary>
	/// Hides every pooled child and takes it out of the children, so the next getGuiPoolElement
	/// starts from the first one again.
	/// </summary>
	public void resetGuiPool(bool immediate)
	{
		foreach (ObjectPoolEntry entry in guiPool)
		{
			SimpleGUIElement elem = entry.obj.GetComponent<SimpleGUIElement>();
			if (elem == null) continue;
			elem.hide(immediate);
			listChildren.Remove(elem);
			if (selection == elem) selection = null;
			if (activeChild == elem) activeChild = null;
			if (currentNavElem == elem) currentNavElem = null;
		}
		guiPoolIndex = 0;
	}

	#endregion

	#region navigation

	/// <summary>
	/// A selecting container moves its selection; otherwise the first input picks the default
	/// element and later ones step through the children in order.
	/// </summary>
	public virtual void onNavDir(GuiNavDir navDir)
	{
		if (enableSelection)
		{
			if (navDir == GuiNavDir.DOWN || navDir == GuiNavDir.RIGHT) nextSelection();
			else prevSelection();
			return;
		}

		if (currentNavElem == null)
		{
			SimpleGUIElement defaultElem = getDefaultNavElement();
			if (defaultElem != null) setNavElement(defaultElem);
			return;
		}

		int index = listChildren.IndexOf(currentNavElem);
		if (navDir == GuiNavDir.DOWN || navDir == GuiNavDir.RIGHT) index++;
		else index--;
		if (index >= 0 && index < listChildren.Count && listChildren[index] != quadHilight)
		{
			setNavElement(listChildren[index]);
		}
	}

	protected virtual SimpleGUIElement getDefaultNavElement()
	{
		foreach (SimpleGUIElement elem in listChildren)
		{
			if (elem.useAutoLayout) return elem;
		}
		return null;
	}

	protected virtual void setNavElement(SimpleGUIElement elem)
	{
		currentNavElem = elem;
		elemHilighted = elem;
		if (quadHilight != null)
		{
			elem.calcScreenRect();
			quadHilight.show(true);
			setChildPosition(quadHilight, elem.r.getUpperLeft());
		}
	}

	/// <summary>
	/// Presses the selected child if it is a button; otherwise the listener hears the selection
	/// again.
	/// </summary>
	public void simulatePressSelection()
	{
		if (selection == null) return;
		if (selection is SimpleButton)
		{
			((SimpleButton)selection).simulatePress();
		}
		else if (containerListener != null)
		{
			containerListener.selectionChanged(this);
		}
	}

	public void simulatePressNav()
	{
		if (currentNavElem == null) return;
		if (currentNavElem is SimpleButton)
		{
			((SimpleButton)currentNavElem).simulatePress();
		}
		else
		{
			SimpleGUI.instance.pressElement(currentNavElem);
		}
	}

	/// <summary>
	/// Steps the selection on a discrete axis move; returns true when the axis moved it.
	/// </summary>
	public virtual bool processControllerAxis(InputHandler.ControllerInput axis, bool invertAxis)
	{
		axisInput = false;
		if (axis == InputHandler.ControllerInput.None) return false;

		int val = InputHandler.instance.mapControllerInput[axis].getAxisDiscreteWithInterval();
		if (invertAxis) val *= -1;
		if (val == 0) return false;

		axisInput = true;
		bool forward = (layoutMode == LayoutMode.HORIZONTAL) ? (val == 1) : (val == -1);
		if (enableSelection)
		{
			if (forward) nextSelection();
			else prevSelection();
		}
		else if (controlNav)
		{
			onNavDir(forward ? GuiNavDir.DOWN : GuiNavDir.UP);
		}
		return axisInput;
	}

	public override void processController()
	{
		if (controlAxis != InputHandler.ControllerInput.None)
		{
			if (processControllerAxis(controlAxis, false) == false)
			{
				processControllerAxis(controlAxis2, invertControlAxis2);
			}
		}

		if (controlBtnPress != InputHandler.ControllerInput.None)
		{
			if (InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDown())
			{
				if (enableSelection) simulatePressSelection();
				else if (controlNav) simulatePressNav();
			}
		}
	}

	#endregion
}
