/*
 * Handles the main menu buttons and starts the game. Each command in onEvent sets createNew and
 * filenameToLoad on MainMenuInit.instance, then either switches GUI panels by tag or calls
 * initGame, which hides the GUI and starts a two-second fade. onFadeOutComplete then creates a new
 * game if asked, loads the chosen file, keeps the manager, player and camera alive across scenes
 * and launches the game loader. With no saves, the load button is left out of layout and hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuPanel : SimpleEventHandler, ContainerListener {

    public SimpleText txtAction;
    public SimpleGUIElement btnLoadGame;
    public SimpleGUIContainer containerLoadGameDetails;

    /// <summary>
    /// Keeps the last command so onFadeOutComplete can still see it after the fade.
    /// </summary>
    protected string actionData;

    protected SimpleGUIContainer myContainer;
	
	void Start() {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
	}
	
	public void preShowContents(SimpleGUIContainer container) {
		if (!MainMenuInit.instance.hasSaves) {
            // Left out of auto layout when no save exists, so the other buttons close up;
            // postShowContents then hides it.
            btnLoadGame.useAutoLayout = false;
		} else {
            btnLoadGame.useAutoLayout = true;
		}
	}
	
	public void postShowContents(SimpleGUIContainer container) {
		if (!MainMenuInit.instance.hasSaves) {
			btnLoadGame.stopAnimation();
			btnLoadGame.hide(true);
		}
	}

	public void preHideContents(SimpleGUIContainer container) {
	}

	public void selectionChanged(SimpleGUIContainer container) {
	}

	public override void onEvent (SimpleGUIElement elem) {
		actionData = elem.elemData1;
		
	    if (actionData == "New") {
			if (MainMenuInit.instance.hasSaves) {
				// When saves exist the player must confirm; the dialog's ConfirmNew or CancelNew
				// comes back through this method.
				GuiConfirmDialog.instance.showConfirmDialog(this, false, "Warning: Creating a new game will erase any game saved in the auto-save slot.", "ConfirmNew", string.Empty, "CancelNew", string.Empty, 1f);
			} else {
                MainMenuInit.instance.filenameToLoad = null;
				MainMenuInit.instance.createNew = true;
		        initGame();
			}	
	    } else if (actionData == "Quickstart") {
            // Quickstart is a new game that turns debug back on after MainMenuInit.Awake switched
            // it off.
            GameConfig.enableDebug = true;
            MainMenuInit.instance.filenameToLoad = null;
            MainMenuInit.instance.createNew = true;
            initGame();
        } else if (actionData == "Continue") {
            MainMenuInit.instance.filenameToLoad = null;
            // Continue leaves both flags off, so onFadeOutComplete hands a null filename to
            // GameConfig.loadGame.
            MainMenuInit.instance.createNew = false;
            initGame();
	    } else if (actionData == "Load") {
            MainMenuInit.instance.filenameToLoad = null;
            MainMenuInit.instance.createNew = false;
			SimpleGUI.instance.showOnlyElementsWithTag("GuiLoadGame");
        } else if (actionData == "Options") {
            SimpleGUI.instance.showOnlyElementsWithTag("GuiOptionsMainMenu");
		} else if (actionData == "ConfirmNew") {
			MainMenuInit.instance.filenameToLoad = null;
			MainMenuInit.instance.createNew = true;
			initGame();
		} else if (actionData == "CancelNew") {
			//do nothing
        } else if (actionData == "SelectGame") {
			// The chosen save row carries its filename in elemData2; a null name stops the load.
			MainMenuInit.instance.filenameToLoad = containerLoadGameDetails.getSelection().elemData2;
            if (MainMenuInit.instance.filenameToLoad != null) {
			    initGame();
            } else {
                print("save game file does not exist");
            }
		} else if (actionData == "EmailGame") {
			MainMenuInit.instance.filenameToLoad = "f054cf08-4d73-4e07-b564-220865b15bb4.sav";
			byte[] bytes = FileMgr.instance.getLocalBytes(MainMenuInit.instance.filenameToLoad);
			print ("saving game for email, bytes: "+bytes.Length);
			// Copies one save byte by byte through a FileMgr write stream, then writes that
			// stream's buffer to save.bin under persistentDataPath, replacing any earlier file.
			FileWriteStream stream = FileMgr.instance.getWriteStream();
			for (int i = 0; i < bytes.Length; i++) {
				stream.writeByte(bytes[i]);
			}
			stream.close();

			string path = Application.persistentDataPath + "/save.bin";
			Debug.Log("saving file: "+path);
			System.IO.FileStream f = new System.IO.FileStream(path, System.IO.FileMode.Create);
			System.IO.BinaryWriter w = new System.IO.BinaryWriter(f);
			w.Write(stream.ms.ToArray());
			w.Close();
			print ("wrote game for email, bytes: " + stream.ms.ToArray().Length);
		} else if (actionData == "EmailAll") {
			List<System.IO.FileInfo> files = FileMgr.instance.getFilesLocal();

			foreach (System.IO.FileInfo f in files) {
				byte[] bytes = FileMgr.instance.getLocalBytes(f.Name);
			}
			
			
		} else if (actionData == "Cancel") {
			MainMenuInit.instance.filenameToLoad = null;
			MainMenuInit.instance.createNew = false;
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_MAIN_MENU);
        } else if (actionData == "CM") {
        } else if (actionData == "Quit") {
            Application.Quit();
        }
	}
	
	public void initGame() {
        SimpleGUI.instance.hideAllElements();
		GuiFadeMgr.instance.fadeOut(0f, 2f, gameObject);
	}

    public void onFadeOutStart() {
    }

    public void onFadeOutComplete() {
        if (actionData == "Continue") {
        }

        CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;

        // A new game is created and then loaded from the auto-save filename, which is why the
        // "New" warning speaks of the auto-save slot.
        if (MainMenuInit.instance.createNew) {
            GameConfig.createNewGame();

			MainMenuInit.instance.filenameToLoad = FileMgr.instance.getAutoSaveFilename();
        }

		string filename = MainMenuInit.instance.filenameToLoad;
		// The pending name is cleared before loading, so a later return to the menu starts with
		// none.
		MainMenuInit.instance.filenameToLoad = null;
        GameConfig.loadGame(filename);

        Camera.main.GetComponent<Animation>().Stop();

        CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		
        // These three objects are kept so the player, manager and camera survive the scene switch
        // the loader makes.
        DontDestroyOnLoad(MyGameMgr.getInstance().gameObject);
        DontDestroyOnLoad(PlayerInterface.instance.currentActor.gameObject);
        DontDestroyOnLoad(Camera.main.gameObject);

        GameConfig.launchGameLoader();
    }
}
