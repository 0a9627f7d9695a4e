/*
 * Lists saved games and lets the player load, delete or upload them. Showing the panel calls
 * refreshDisplay, which asks FileMgr for files; handleGetFiles then fills pooled quads with each
 * valid save's name and play time and keeps its FileMgrResult as data. Picking a quad runs
 * onSelect, which shows level and location, stores the filename in elemData2 and requests the
 * file; handleGetFile draws its screenshot if that save is still selected. onEvent handles delete
 * and upload in two steps, first raising a confirm dialog whose confirm button comes back here as
 * "DeleteGameConfirm" or "UploadGameConfirm".
 */
using UnityEngine;

public class GuiGameList : SimpleEventHandler, ContainerListener {
    
    // Cloud save filename
    public static string CLOUD_FILE = "cloudSave.sav";

    // UI components (set by Unity Editor)
    public SimpleText txtInfo;
    public SimpleQuad quadScreenshot;
    public SimpleGUIElement elemDownloadButton;
    public SimpleGUIElement elemLoadButton;
    public SimpleGUIElement elemUploadButton;
    public SimpleGUIElement elemDeleteButton;

    // Data fields
    protected SimpleGUIElement currentSelection;
    protected SimpleGUIContainer myContainer;
        
    // unity event method sequence
    void Awake() {
        // The container on this same object supplies the pooled save quads and calls this panel
        // back as its listener.
        myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
        if (myContainer != null) {
            myContainer.setContainerListener(this);
        }
    }

    // Called before container is shown
    public void preShowContents(SimpleGUIContainer container) {
        refreshDisplay();
     }
    
    // Called after container is shown
    public void postShowContents(SimpleGUIContainer container) { }
    
    // Called before container is hidden
    public void preHideContents(SimpleGUIContainer container) {
        // ends up clearing all screenshot quads as well.  simpler than creating 
        // an object dependency for this page.
        myContainer.resetGuiPool(false);
    }

    // Called when new container selection is made
    public void selectionChanged(SimpleGUIContainer container) {
        print("load game list selection changed");   
        // The container's selection can be null, which makes onSelect hide the info and action
        // buttons.
        currentSelection = container.getSelection();
        onSelect();
    }
                            
    // called when a saved game is selected.
    protected virtual void onSelect() { 
        if(currentSelection != null) {			
            print ("onSelect: " + currentSelection.gameObject.name);
            elemLoadButton.getTextElement().setTextColor(Color.white);        
            // Marks the chosen quad as the active child so it stays highlighted.
            myContainer.setActiveChild(currentSelection, false);

            // load file metdata for this game
            // load infom graphics, etc            
            FileMgrResult result = (FileMgrResult)currentSelection.getDataObject();			            
            // The level and location are parsed from the save's description string, not from the
            // file itself.
            string strLevel = GameConfig.extractPlayerLevel(result.desc);
            string strLocName = GameConfig.extractPlayerLocation(result.desc);            
            txtInfo.setText("Level "+ strLevel+"\n"+strLocName);
            
            // elemData2 keeps the filename for the delete and upload handlers in onEvent.
            currentSelection.elemData2 = result.filename;
            // The reply is asynchronous and may arrive after the selection has changed;
            // handleGetFile checks for that.
            FileMgr.instance.getFileAsync(handleGetFile, result.filename);                                        
            elemLoadButton.show(true);
            elemDeleteButton.show(true);
            // Upload is offered only when iCloud is available; load and delete always appear.
            if (FileMgr.iCloudAvailable == true) {
                elemUploadButton.show(true);
            } else {
                elemUploadButton.hide(true);
            }
        }
        else {
            print("onSelect: null");
            txtInfo.setText(string.Empty);
            quadScreenshot.hide(true);
            elemLoadButton.hide(true);            
            elemDeleteButton.hide(true);            
            elemUploadButton.hide(true);
        }
    }
    
    // def
    public SimpleGUIElement getCurrentSelection() {
        return currentSelection;
    }
    
    // returns the next gui element in pool
    protected SimpleQuad getNextQuad() {        
        return (SimpleQuad)myContainer.getGuiPoolElement();
    }

    // refresh game contents
    public void refreshDisplay() {
        // Download is offered only when iCloud is available.
        if(FileMgr.iCloudAvailable) {
            elemDownloadButton.show(true);
        }
        else {
            elemDownloadButton.hide(true);
        }
        
        // Selection and pooled quads are cleared at once, while the new list arrives later through
        // handleGetFiles.
        myContainer.clearSelection();
        myContainer.resetGuiPool(false);
        FileMgr.instance.getFilesAsync(handleGetFiles);
    }
        
    /// <summary>
    /// FileMgrResultHandler interface methods - reads and displayresults async
    /// </summary>    
    private void handleGetFiles(bool success, string msg, FileMgrResult[] results) {
        // suppress if container disabled
        if (myContainer.isEnabled == false)
            return;

        // Invalid results take no quad, so quad order follows only the valid saves in result
        // order.
        for (int i=0; i< results.Length; i++) {
            if (results[i].isValid) {
                SimpleQuad quad = getNextQuad();
                string strDesc = results[i].desc;
                string strName = GameConfig.extractPlayerName(strDesc);
                string strGameTime = GameConfig.extractGameTime(strDesc);                
				string txt = strName + "\n" + strGameTime;
                // The auto-save slot gets a suffix, e.g. "Name\nTime  (Auto Save)".
                if(results[i].filename == FileMgr.instance.getAutoSaveFilename()) {
                    txt += "  (Auto Save)";
                }
                
                quad.setLabelText(txt);
                quad.setDataObject(results[i]);
            }            
        }            
        // Layout runs once, after all quads have their labels.
        myContainer.layout();        
    }    
    
    // if file still selected, parse screenshot
    private void handleGetFile(bool success, string msg, FileMgrResult[] results) {
        // suppress if container disabled
        if (myContainer.isEnabled == false || currentSelection == null)
            return;
        
        // Only the first result is read.
        if(results[0].isValid && results[0].stream != null) {
            FileMgrResult result = (FileMgrResult)currentSelection.getDataObject();
            // if same file name is being shown            
            if(results[0].filename == result.filename) {
                // read the file into a data mgr for access to data structures
                DataMgr dataMgr = GameState.loadGameDataMgr(results[0].stream);
                
                // pull header data from data Mgr
                DataTable dataTable = dataMgr.getDataTable(PlayerDataMgr.DATA_TABLE_NAME);
                byte[] bytes = dataTable.getByteArray(PlayerDataMgr.PROP_SCREENSHOT);
                print("Loaded screenshot data size : " + bytes.Length); 
                Texture2D tex = (Texture2D)quadScreenshot.GetComponent<Renderer>().material.mainTexture;
                // LoadImage decodes the stored image bytes into the screenshot quad's existing
                // texture in place.
                tex.LoadImage(bytes); 
                quadScreenshot.show(true);
            }
        }
    }
    
    public void handleCloudDownload(bool success, string msg, FileMgrResult[] results) {
        if(success) {
            Debug.Log("cloud download successful, Bytes read: " + results[0].bytes.Length);
            // name the cloud file slot the same as a local slot
            string filename = FileMgr.instance.getNewSaveFilename();
            FileMgr.instance.saveLocalBytes(results[0].bytes, filename);
            // Rebuilding the list makes the downloaded save appear.
            refreshDisplay();
        }
        else {
            Debug.Log("cloud download failed: " + msg);            
        }        
    }
            
    /// <summary>
    /// onEvent handler
    /// </summary>
    public override void onEvent(SimpleGUIElement elem) {
        // Events are told apart by the string in the sender's elemData1.
        if(elem.elemData1 == "DeleteGame") {
            if(getCurrentSelection() == null) {
                print("Selection is null, return");
                return;
            }
            print("DeleteGameFile: " + getCurrentSelection().elemData2);
            // Nothing is deleted yet; the dialog's confirm button raises "DeleteGameConfirm" back
            // to this handler.
            GuiConfirmDialog.instance.showConfirmDialog(this, false, 
                "Delete this game?", null, "DeleteGameConfirm", "Cancel", 1f);
        } else if(elem.elemData1 == "DeleteGameConfirm") {
            if(getCurrentSelection() == null) {
                print("Selection is null, return");
                return;
            }
            print("DeleteGameConfirmFile: " + getCurrentSelection().elemData2);
            // The file named in elemData2 by onSelect is deleted, then the list is rebuilt.
            FileMgr.instance.deleteFile(getCurrentSelection().elemData2);
            refreshDisplay();
        } else if(elem.elemData1 == "UploadGame") {
            if(getCurrentSelection() == null) {
                print("Selection is null, return");
                return;
            }
            print("Upload Game: " + getCurrentSelection().elemData2);
            
            GuiConfirmDialog.instance.showConfirmDialog(this, false, 
                "Upload this game to iCloud?", null, "UploadGameConfirm", "Cancel", 1f);
                
        } else if(elem.elemData1 == "UploadGameConfirm") {
            if(getCurrentSelection() == null) {
                print("Selection is null, return");
                return;
            }
            print("UploadGameConfirmFile: " + getCurrentSelection().elemData2);
            // overwrite the same filename in cloud
            // cloud filename = local filename                        
            FileMgrResult result = (FileMgrResult)currentSelection.getDataObject();
            
            // The selected local save's bytes are written to the cloud under CLOUD_FILE, not under
            // the local filename.
            FileMgr.instance.saveCloudBytes(
                FileMgr.instance.getLocalBytes(getCurrentSelection().elemData2),CLOUD_FILE);
            refreshDisplay();    
        } else if(elem.elemData1 == "DownloadGame") {
            // This case only logs a message.
            print("Download Game from cloud");
        }
    }
}
