/*
 * Draws a talent tree. Every talent in the selected group becomes a pooled button placed relative
 * to its parent, with grey lines along each root-to-leaf path and animated cyan lines over
 * unlocked parts. VectorLinePool reuses Vectrosity lines by treating a disabled renderer as free,
 * so clearLines hides lines for reuse instead of destroying them. GuiTalentsPanel rebuilds on show
 * and on Next/Prev, keeps the group index in range, and sends any other button's talent id to the
 * details panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;

public class VectorLinePool
{
	protected Material lineMaterial;
	protected float lineWidth;
    /// <summary>
    /// Lines are only ever added to this list; a line's renderer being enabled marks it as in use.
    /// </summary>
    protected List<VectorLine> listLines = new List<VectorLine>();
    
    public VectorLinePool(Material lineMaterial, float lineWidth)
    {
    	this.lineMaterial = lineMaterial;
    	this.lineWidth = lineWidth;
    }
   
    public VectorLine getLine()
    {
    	// Hands out the first hidden line, enabling it again, and creates a new one only when
    	// every line is in use.
    	foreach(VectorLine line in listLines)
    	{
    		if(!line.vectorObject.GetComponent<Renderer>().enabled)
    			{
    				line.vectorObject.GetComponent<Renderer>().enabled = true;
    				return line;
    			}
    	}
    	Vector2[] points = { Vector2.zero, Vector2.zero };
	    // New lines are named by pool size ("LinePool0", "LinePool1", ...) and start with two
	    // points.
	    VectorLine newLine = new VectorLine("LinePool" + listLines.Count, points, lineMaterial, lineWidth, LineType.Continuous);
	    
	    newLine.ZeroPoints();
		newLine.Draw();
		
		// Parented under GameMgr and kept across scene loads, so the pooled lines outlive scene
		// changes.
		newLine.vectorObject.transform.parent = GameMgr.instance.transform;
		GameObject.DontDestroyOnLoad(newLine.vectorObject);
	    listLines.Add(newLine);
	    return newLine;
    }
    
    public void clearLines()
    {
    	foreach(VectorLine line in listLines)
    	{
    		hideLine(line);
    	}
    }
    
    public void hideLine(VectorLine line)
    {
    	// Zeroes and redraws the line before disabling its renderer, which is the mark getLine
    	// looks for.
    	line.ZeroPoints();
		line.Draw();
		line.vectorObject.GetComponent<Renderer>().enabled = false;
    }
    
    public void setLinePoints(VectorLine line, Vector2 p1, Vector2 p2)
    {
    	// Resizes only when the line does not already hold exactly two points.
    	if(line.points2.Length == 2)
    	{
    		line.points2[0] = p1;
    		line.points2[1] = p2; 
    	}
    	else
    	{
    		line.Resize(2);
    		line.points2[0] = p1;
    		line.points2[1] = p2; 
    	}
    	line.Draw();
    }
    
    public void setLinePoints(VectorLine line, List<Vector2> points)
	{
		// With fewer than two points the line is zeroed and its renderer state is left as it is.
		if(points.Count < 2)
		{
			line.ZeroPoints();
			Debug.LogWarning("set line points is less than 2 points!!");
			return;
		}
		line.Resize(points.ToArray());				
	    // Points are always stored, but only a visible line is redrawn.
	    if(line.vectorObject.GetComponent<Renderer>().enabled)
	    {
	    	line.Draw();
	    }
	    
	}
	
	/// <summary>
	/// Returns the start of a polyline covering fraction t of its length: the fully passed points
	/// plus an interpolated end point. Example: (0,0),(10,0),(10,10) with t = 0.75 gives total 20
	/// and desired 15; the first segment ends at 10, the second reaches 15 at t1 = 0.5, so the
	/// result is (0,0),(10,0),(10,5). With t = 0 the result is the first point twice.
	/// </summary>
	public static List<Vector2> getNormalizedLinePoints(List<Vector2> points, float t)
	{
		float totalDistance = 0;
		for(int i = 0; i < points.Count - 1; i++)
		{
			totalDistance += Vector2.Distance(points[i], points[i + 1]);
		}
		
		float desiredDistance = t * totalDistance;
		float currentTotalDistance = 0;	
	
		int iFrom = 0; //start index
		Vector2 lastPoint = Vector2.zero;
		List<Vector2> interpPoints = new List<Vector2>();
		for(int i = 0; i < points.Count - 1; i++)
		{
			float dist = Vector2.Distance(points[i], points[i + 1]);
			// The first segment whose end reaches the desired distance holds the cut point; iFrom
			// counts the points kept before it.
			if(dist + currentTotalDistance >= desiredDistance)
			{
				iFrom = i + 1;
				float t1 = (desiredDistance - currentTotalDistance) / dist;
				lastPoint = Vector2.Lerp(points[i], points[i + 1], t1);
				break;
			}
			currentTotalDistance += dist;
		}
		
		for(int i = 0; i < iFrom; i++)
		{
			interpPoints.Add(points[i]);
		}
		// If no segment reaches the desired distance, for example with fewer than two points,
		// iFrom stays 0 and the result is only Vector2.zero.
		interpPoints.Add(lastPoint);
			
		return interpPoints;
	}
	
}

public class GuiTalentsPanel : SimpleEventHandler, ContainerListener
{
	public Material lineMaterialBackground;
	public Material lineMaterialHilight;
	
	public SimpleGUIElement elemGroupTitle;
	
	public SimpleText txtPointsRemaining;
	
   	/// <summary>
   	/// One pool for the grey background paths and one for animated highlights, both made with width
   	/// 5 in Start.
   	/// </summary>
   	protected VectorLinePool linePoolBackground;
   	protected VectorLinePool linePoolHilight;
   	
   	protected SimpleGUIContainer myContainer;
   	
   	/// <summary>
   	/// Color for buttons of talents that are not unlocked.
   	/// </summary>
   	protected Color darkGrey = new Color(0.2f, 0.2f, 0.2f, 1);
   	
   	/// <summary>
   	/// Index into the current actor's listTalentGroupIds, set by setGroupIndex and stepped by
   	/// Next/Prev.
   	/// </summary>
   	protected int currentIndex;
    
    void Start () 
    {
    	linePoolBackground = new VectorLinePool(lineMaterialBackground, 5);
    	linePoolHilight = new VectorLinePool(lineMaterialHilight, 5);
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
	
	public void preShowContents(SimpleGUIContainer container)
	{
		refreshDisplay();
	}
	
	public void postShowContents(SimpleGUIContainer container)
	{
	}
	
	public void preHideContents(SimpleGUIContainer container)
	{
		// The lines are parented under GameMgr rather than this panel, so they are hidden
		// explicitly when the panel hides.
		linePoolBackground.clearLines();
		linePoolHilight.clearLines();
	}
	
	public void setGroupIndex(int index)
	{
		currentIndex = index;
	}
	
	protected void refreshDisplay()
	{
		
		// The container is laid out before the tree buttons are placed by showGroupAbilities.
		myContainer.resetGuiPool(true);
		linePoolBackground.clearLines();
		linePoolHilight.clearLines();
		myContainer.layout();
		
		showGroupAbilities();
	}
	
	protected string getCurrentGroupId()
	{
		// Keeps a stale index in range: index 5 with three groups becomes 2.
		currentIndex = Mathf.Clamp(currentIndex, 0, PlayerInterface.instance.currentActor.listTalentGroupIds.Count - 1);
		return PlayerInterface.instance.currentActor.listTalentGroupIds[currentIndex];
	
	}
	
	
	/// <summary>
	/// Depth-first walk: points holds button centers from the root to this talent, and pos adds
	/// relPos to the parent's position, so a child with relPos (0,20) under a root at (10,0) sits
	/// at (10,20).
	/// </summary>
	protected void showAbilities(TalentDef def, Vector2 offset, List<Vector2> points)
	{
		SimpleQuad quad = getNextQuad();
		SimplePushButton button = (SimplePushButton) quad;
		button.setObjectHandler(gameObject);
		
		quad.elemData1 = def.id;
		int rank = 0;
		if(PlayerInterface.instance.currentActor.talentMgr.hasTalent(def.id))
		{
			// The label shows owned rank plus one over the level count: rank 0 of three levels
			// reads "1/3", an unowned talent "0/3".
			rank = PlayerInterface.instance.currentActor.talentMgr.getTalentInstance(def.id).rank + 1;
		}
		quad.setLabelText(rank + "/" + def.talentLevels.Count);
		Vector2 pos = offset + def.relPos;
		quad.setPositionGuiRelative(pos);
		quad.show(true);
		
		points.Add(quad.r.getCenter());
		
		quad.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
		if(PlayerInterface.instance.currentActor.talentMgr.isTalentUnlocked(def.id))
		{
			quad.setColor(Color.white);
		}
		else
		{
			quad.setColor(darkGrey);
		}
		quad.updateColors();
		
		//show line from parent to here
		if(def.childTalents.Count > 0)
		{
			foreach(TalentDef child in def.childTalents)
			{
				showAbilities(child, pos, points);
			}
		}
		else if(points.Count > 1) //to keep from showing lines to self
		{
			VectorLine line = linePoolBackground.getLine();
			linePoolBackground.setLinePoints(line, points);
			line.vectorObject.GetComponent<Renderer>().material.color = Color.grey;
		}
		
		if(PlayerInterface.instance.currentActor.talentMgr.isTalentUnlocked(def.id))
		{
			// Highlights animate when the talent is unlocked and either not maxed or a leaf.
			if(!PlayerInterface.instance.currentActor.talentMgr.isTalentMaxed(def.id) || def.childTalents.Count < 1)
			{
				if(points.Count > 1) //to keep from showing lines to self
				{
					// The coroutine runs over later frames while points keeps changing through
					// recursion and RemoveAt, so it gets its own copy.
					List<Vector2> pointsCopy = new List<Vector2>();
					pointsCopy.AddRange(points);
					StartCoroutine(doAnimateDrawLines(pointsCopy, .5f, Color.cyan));
				}
			}	
		}
		
		
		// Removes this talent's center, so the caller's list again ends at the parent.
		points.RemoveAt(points.Count - 1);
	}
	
	/// <summary>
	/// Grows a highlight line over totalTime real seconds, redrawing each frame the prefix from
	/// getNormalizedLinePoints. It stops at full length, or early when the container is disabled or
	/// the line's renderer was turned off, as clearLines does.
	/// </summary>
	protected IEnumerator doAnimateDrawLines(List<Vector2> points, float totalTime, Color c)
	{
		bool done = false;
		float timeElapsed = 0;
		VectorLine line = linePoolHilight.getLine();
		line.vectorObject.GetComponent<Renderer>().material.color = c;
		while(!done)
		{
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			float t = timeElapsed / totalTime;
			// t is capped at 1, so the final frame draws the full path.
			if(t >= 1)
			{
				t = 1;
				done = true;
			}
			
			
			//cancel if not visible
			if(!myContainer.isEnabled)
			{
				done = true;
			}
			else if(!line.vectorObject.GetComponent<Renderer>().enabled)
			{
				done = true;
			}
			else
			{
				List<Vector2> currentPoints = VectorLinePool.getNormalizedLinePoints(points, t);
			 	linePoolHilight.setLinePoints(line, currentPoints);
			}
			yield return null;
		}
	
	}
	
	
	public void selectionChanged(SimpleGUIContainer container)
	{
	}
	
	protected void onChangeGroupId()
	{
		// Unlike refreshDisplay, a group change resets the pool with false and does not lay out
		// the container.
		myContainer.resetGuiPool(false);
		linePoolBackground.clearLines();
		linePoolHilight.clearLines();
		showGroupAbilities();
	}
	
	protected void showGroupAbilities()
	{
		elemGroupTitle.getTextElement().setText(getCurrentGroupId());
		List<TalentDef> listTalents = TalentDefMgr.getTalentDefsByTag(getCurrentGroupId());
		foreach(TalentDef def in listTalents)
		{
			// Each talent returned for the group tag starts its own tree at offset zero with a
			// fresh points list.
			List<Vector2> points = new List<Vector2>();
			showAbilities(def, Vector2.zero, points);
		}
	}
	
	protected SimpleQuad getNextQuad()
	{
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}

	
	public override void onEvent(SimpleGUIElement elem)
	{
		
	
		if(elem.elemData1 == "Next")
		{
			// The index wraps at both ends: with three groups, Next from 2 goes to 0 and Prev from
			// 0 goes to 2.
			currentIndex++;
			if(currentIndex >= PlayerInterface.instance.currentActor.listTalentGroupIds.Count)
			{
				currentIndex = 0;
			}
			onChangeGroupId();
				
			return;
		}

		if(elem.elemData1 == "Prev")
		{
			currentIndex--;
			if(currentIndex < 0)
			{
				currentIndex = PlayerInterface.instance.currentActor.listTalentGroupIds.Count  - 1;
			}
			onChangeGroupId();
				
			return;
		}
		
		// Any other event comes from a tree button, whose elemData1 is the talent id set in
		// showAbilities.
		GuiTalentDetailsPanel.instance.setTalentInfo(elem.elemData1);
		SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiTalentDetails");

	}

}
