using UnityEngine;
    
/// <summary>
/// Shows one icon per active game effect of the chosen actor, rebuilt from a pooled container
/// whenever those effects change.
/// </summary>
public class GuiEffectList : GameEffectListener, ContainerListener {
    
    /// <summary>
    /// Data fields
    /// </summary>
    public GameActor actor;

    // UI components (set by Unity Editor)
    public SimpleGUIContainer myContainer;

    private bool needRefresh = false;
    
    /// <summary>
    /// End data fields
    /// </summary>

    /// <summary>
    /// Methods
    /// </summary>
    
    // set the current displayed actor
    public void setActor(GameActor actor) {
        needRefresh = false;
        // Only a change of actor redraws, so setting the same actor again does nothing.
        if (this.actor != actor) 
            needRefresh = true;        
        this.actor = actor;
        if(needRefresh)
            refreshDisplay();
    }     
        
    // unity event method sequence
    void Awake() {
        // The container is optional here, but refreshDisplay and onGameEffectChange use it without
        // a null check.
        if (myContainer == null)
            myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
        if (myContainer != null) {
            myContainer.setContainerListener(this);
        }
        
        // register with global GameEffectMgr
        GameEffectMgr.addListener(this);
    }

    // Called before container is shown
    public void preShowContents(SimpleGUIContainer container) {
        refreshDisplay();
    }
    
    // Called after container is shown
    public void postShowContents(SimpleGUIContainer container) { }
    
    // Called before container is hidden
    public void preHideContents(SimpleGUIContainer container) { }

    // Called when new container selection is made
    public void selectionChanged(SimpleGUIContainer container) { }
         
    // called when GuiEffect is selected.
    protected virtual void onSelect() { }
            
    /// <summary>
    /// GameEffectListener interface methods
    /// </summary>
    // handle updates to active effects
    // refreshes display only if gui attached to affected actor, and 
    // the myContainer is enabled
    public override void onGameEffectChange(GameEffectMgr gameEffectMgr) {
        // Changes to other actors' effects are ignored, and so are changes while the container is
        // disabled.
        if(actor != null && actor.gameEffectMgr == gameEffectMgr && myContainer.isEnabled) {
            refreshDisplay();
        }                
    }

    /// <summary>
    /// Custom methods
    /// </summary>
    // reads gui active effects, and sets them to display
    public void refreshDisplay() {
        // The pool is cleared before the null check, so a null actor leaves an empty row.
        reset();
        
        if (actor == null)
            return;
                
        int i=0;
        foreach(GameEffect effect in actor.gameEffectMgr.listGameEffects) {
            SimpleQuad quad = getNextQuad();
            // Icons come from the talent icon lookup by the effect's icon name.
            quad.GetComponent<Renderer>().material.mainTexture = TalentDefMgr.getGuiIconTexture(effect.iconName);
            // The order index matches the effect list order, so icons appear in the same sequence.
            quad.containerOrder = i;
            quad.show(true);
            i++;
        }
        myContainer.layout();          
    }
    
    // returns the next gui element in pool
    protected SimpleQuad getNextQuad() {        
        return (SimpleQuad)myContainer.getGuiPoolElement();
    }

    // resets visibility of options in the myContainer pool, and clears 
    // the data fields.
    protected void reset() {
        myContainer.resetGuiPool();
    }
}
