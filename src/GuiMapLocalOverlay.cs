/*
 * Draws a local map around the player: the map container is shifted so the player's position sits
 * at the centre, the player marker turns with the actor's heading, and the tracked quest marker is
 * placed when the current region can project it. Each time the container is shown, the label pool
 * is rebuilt from grouped location definitions, world regions and zone connections in the scene.
 * Each label carries an id in elemData2, and clicking one fast-travels to the matching location
 * definition when that location allows it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiMapLocalOverlay : SimpleEventHandler, ContainerListener
{
    public static GuiMapLocalOverlay instance;

    public SimpleGUIContainer mapContainer;
    public SimpleGUIMesh mapElem;
    public SimpleGUIMesh playerElem;
    public SimpleGUIMesh questMarkerElem;
    public SimpleGUIElement elemTime;

    public string groupId;


    protected List<SimplePushButton> listButtons = new List<SimplePushButton>();
    /// <summary>
    /// Set by setCurrentRegion; while null, only the grouped location labels are drawn and the
    /// quest marker stays hidden.
    /// </summary>
    protected MapLocalRegion currentRegion;

    protected Vector2 tmpPos;

    private void Start()
    {
        instance = this;

        mapContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
        if(mapContainer != null)
        {
            mapContainer.setContainerListener(this);
        }



    }

    public void setCurrentRegion(MapLocalRegion region)
    {
        currentRegion = region;
    }

    public void loadMapTexture(string mapName)
    {
        // Loads maps/<name>_map from Resources; a missing asset leaves the material with no
        // texture, since the as cast yields null.
        mapElem.GetComponent<Renderer>().material.mainTexture = Resources.Load("maps/"+mapName+"_map") as Texture;
    }

    public void preShowContents(SimpleGUIContainer container)
    {
        updateContents();
    }

    public void postShowContents(SimpleGUIContainer container)
    {

    }


    public void preHideContents(SimpleGUIContainer container)
    {
    }


    public void selectionChanged(SimpleGUIContainer container)
    {
    }

    protected void updateContents()
    {
        reset();

        elemTime.setLabelText(MyGameMgr.getTimeDesc(MyGameMgr.gameTick));

        updatePlayerMarker();

        // Labels are built only when the loaded scene is the one the player's map data belongs to.
        if(PlayerDataMgr.instance.mapScene == Application.loadedLevelName)
        {
            List<LocationDef> list = LocationDefMgr.getLocationDefsByGroupId(groupId);
            foreach(LocationDef locDef in list)
            {
                createMapLabel(locDef.getText(), locDef.mapPos, locDef.id);
            }

            if(currentRegion != null)
            {
                WorldRegion[] arr = (WorldRegion[])FindObjectsOfType(typeof(WorldRegion));
                for(int i=0; i<arr.Length; i++)
                {
                    // Scene objects get a label only when calcMapPos returns true, which also
                    // writes their map position into tmpPos.
                    if(currentRegion.calcMapPos(arr[i].transform.position, out tmpPos) == true)
                    {
                        createMapLabel(LocationDefMgr.getLocationDef(arr[i].locationId).getText(), tmpPos, arr[i].locationId);
                    }
                }
            }



            if(currentRegion != null)
            {
                ZoneConnection[] arr = (ZoneConnection[]) FindObjectsOfType(typeof(ZoneConnection));
                for(int i=0; i<arr.Length; i++)
                {
                    if(arr[i].showOnLocalMap == false)
                        continue;


                    if(currentRegion.calcMapPos(arr[i].transform.position, out tmpPos) == true)
                    {
                        // Zone connections use their object name both as label and as id, so
                        // clicking one travels only if a location definition has that id.
                        createMapLabel(arr[i].gameObject.name, tmpPos, arr[i].gameObject.name);
                    }
                }
            }

        }
    }

    protected void updatePlayerMarker()
    {
        bool isQuestMarkerVisible = false;

        GameObject objMarker = PlayerDataMgr.instance.questMgr.getTrackedQuestMarker();
        Vector2 markerMapPos = Vector2.zero;

        if(currentRegion != null)
        {
            currentRegion.updateMapPos();
            // Short-circuits on a missing marker, so calcMapPos is only asked about a real object.
            isQuestMarkerVisible = objMarker != null && currentRegion.calcMapPos(objMarker.transform.position, out markerMapPos);
        }

            // Offsets the container by centre minus the player's GUI position: a player at (0.2,
            // 0.3) moves the container to (0.3, 0.2), bringing the player to the middle.
            Vector2 guiMapPos = calcGuiMapPos(PlayerDataMgr.instance.mapPos);

            //manually calc offset to not use container's auto-layout function
            mapContainer.setPositionGuiRelative(new Vector2(0.5f, 0.5f) - guiMapPos);

            //then adjust player mesh to match new offsets
            guiMapPos = calcGuiMapPos(PlayerDataMgr.instance.mapPos);
            playerElem.setPositionGuiRelative(guiMapPos);

            // Negates the actor's yaw around the world up axis to turn the marker about the
            // screen's z axis.
            playerElem.transform.rotation = Quaternion.Euler(0f, 0f, -PlayerInterface.instance.currentActor.myTransform.rotation.eulerAngles.y);

            if(isQuestMarkerVisible)
            {
                questMarkerElem.setPositionGuiRelative(calcGuiMapPos(markerMapPos));
                questMarkerElem.show(true);
            }
            else
            {
                questMarkerElem.hide(true);
            }
    }

    /// <summary>
    /// Turns a 0 to 1 map position into a fraction of the screen by scaling with the map element's
    /// size over the screen size, flipping y; a map 1000 wide on a 2000-wide screen maps x 0.5 to
    /// 0.25.
    /// </summary>
    public Vector2 calcGuiMapPos(Vector2 relMapPos)
    {
        return new Vector2(relMapPos.x * (mapElem.r.getWidth() / Screen.width), (1f-relMapPos.y) * (mapElem.r.getHeight()/ Screen.height));
    }

    protected void createMapLabel(string txt, Vector2 mapPos, string data)
    {
        SimpleQuad lbl = (SimpleQuad)mapContainer.getGuiPoolElement();
        lbl.setLabelText(txt);

        lbl.getTextElement().setTextColor(Color.cyan);
        lbl.relPos = calcGuiMapPos(mapPos);
        // Label width follows its text plus 1 unit of padding, while the height is fixed at 0.6.
        Vector2 btnSize = new Vector2(lbl.textLabel.getWorldSize().x+1f, 0.6f);
        lbl.setSize(btnSize);
        lbl.show(true);
        lbl.elemData2 = data;
    }

    protected void reset()
    {
        mapContainer.resetGuiPool();
    }

    public override void onEvent(SimpleGUIElement elem)
    {
        // elemData2 holds the id given in createMapLabel; ids with no location definition are
        // ignored.
        LocationDef locDef = LocationDefMgr.getLocationDef(elem.elemData2);
        if(locDef != null)
        {
            if(locDef.allowFastTravel)
            {
                SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
                GameMgr.instance.unpauseGame();
                MyGameMgr.getInstance().travelToLocation(locDef, 0.2f);
            }
        }
    }
}
