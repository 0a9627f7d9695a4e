/*
 * Shows the stored karma balance after the panel is shown and starts a karma purchase when a
 * BuyKarma button is pressed. Outside the editor the element's elemInt goes to IAPMgr; in the
 * editor the purchase is simulated from elemFloat, adding that much karma at once.
 */
using UnityEngine;
using System.Collections;

public class GuiPanelBuyKarma : SimpleEventHandler, ContainerListener
{
    public SimpleGUIElement elemKarma;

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
        elemKarma.getTextElement().setText("Karma: "+GuiInventoryTradeSpecial.getKarma());
    }

    public void preHideContents(SimpleGUIContainer container)
    {
    }

    public void selectionChanged(SimpleGUIContainer container)
    {
    }


    public override void onEvent(SimpleGUIElement elem)
    {
        if(elem.elemData1 == "BuyKarma")
        {
            MyGameMgr.getInstance().showMessage("Initiating Purchase");

            if(Application.isEditor == true)
            {
                // The simulated amount is elemFloat cut to an int, so 499.9 becomes 499.
                StartCoroutine(simulatePurchase((int)elem.elemFloat));
            }
            else
            {
                IAPMgr.instance.initiatePurchase(elem.elemInt);
            }

        }
    }

    
    protected IEnumerator simulatePurchase(int karmaPurchased)
    {
        Debug.Log("Simulating purchase of "+karmaPurchased+" karma");

        GuiInventoryTradeSpecial.modifyKarma(karmaPurchased);

        Debug.Log("Showing gui");

        // Switches to the trade screen and waits one frame before showing the purchase message.
        SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiTradeSpecial");
        yield return null;

        MyGameMgr.getInstance().showMessage("You purchased "+karmaPurchased+" Karma");
    }

}
