/*
 * Applies the game options whenever its panel is hidden, by listening to the container on the same
 * object; its other container callbacks do nothing.
 */
using UnityEngine;

public class GuiOptionsPanel : SimpleEventHandler, ContainerListener
{
    protected SimpleGUIContainer myContainer;

    private void Start()
    {
        myContainer = (SimpleGUIContainer) GetComponent(typeof(SimpleGUIContainer));
        if(myContainer != null)
        {
            myContainer.setContainerListener(this);
        }
    }

    public void preShowContents(SimpleGUIContainer container)
    {
    }
    public void postShowContents(SimpleGUIContainer container)
    {
    }

    public void preHideContents(SimpleGUIContainer container)
    {
        MyGameMgr.getInstance().applyOptions();

    }

    public void selectionChanged(SimpleGUIContainer container)
    {
    }


}
