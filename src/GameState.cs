using System;
using System.IO;
using UnityEngine;

public class GameState {
    public static float timeLastLoadGame = 0;
    public static float timeLastSaveGame = 0;

    /**
     * Version history:
     * 1 - Initial save format.
     */
    public static int SAVE_VERSION_1 = 1;
    public static string SAVE_GAME_CODE = "Aralon2";

    public static int MAX_SAVES_PER_SLOT = 5;

    // save game
    public static void saveGame(string filename) {

        // If player is dead, DON'T save the game!!!!!
        if (PlayerDataMgr.instance.mainActor.isDead) {
            return;
        }

        // Write order must match the reads in loadGameDesc, loadGameDataMgr and loadGame: version,
        // date, description, data, game code.
        FileWriteStream fileWriteStream = FileMgr.instance.getWriteStream();

        // save version
        fileWriteStream.writeInt(SAVE_VERSION_1);

        // save date
        fileWriteStream.writeString(DateTime.Now.ToShortDateString());
        Debug.Log("***********Date time saved:" + DateTime.Now.ToShortDateString());

        // save desc
        string desc = GameConfig.getSaveGameDesc();
        fileWriteStream.writeString(desc);
        Debug.Log("Desc: " + desc);

        // we're about to save -- ask the current scene to do any housekeeping it needs.
        GameMgr.instance.notifySaveGame();

        // Non-persistent data is cleared before writing so it never reaches the save.
        GameDataMgr.dataMgr.clearNonPersistentData();

        // save data objects to buffer
        GameDataMgr.dataMgr.saveToStream(fileWriteStream);

        // write save_code
        fileWriteStream.writeString(SAVE_GAME_CODE);

        // close file stream "file handle"
        fileWriteStream.close();
        FileMgr.instance.saveStreamLocal(fileWriteStream, filename);

        // done
        Debug.Log("Saved game to file: " + filename);

        // used for enabling/disabling items
        timeLastSaveGame = Time.time;
    }

    // Loads the save game description.  This is the string that the user sees.
    public static string loadGameDesc(FileReadStream stm) {

        // skip version, date
        stm.readInt();
        // The date is read and discarded.
        stm.readString();

        // read desc
        string result = stm.readString();

        // close file
        stm.close();

        return result;
    }


    // loadGameDataMgr returns a new DataMgr based on the contents of the given stream.
    public static DataMgr loadGameDataMgr(FileReadStream stm) {

        // A null stream is only logged; the next read still fails.
        if (stm == null) {
            Debug.Log("loadGameDataMgr: Stream is null");
        }

        // skip version
        int i = stm.readInt();
        Debug.Log("loadGameDataMgr Version Int : " + i);
        
        string date = stm.readString();
        // skip desc
        string desc = stm.readString();
        Debug.Log("loadGameDataMgr Desc : " + desc);

        // load game data
        DataMgr mgr = new DataMgr();
        mgr.loadFromStream(stm);

        // close file
        stm.close();

        return mgr;
    }

    // Load game load and resore game state from file.  Potentially share code with saveToFile.
    public static bool loadGame(string filename) {
        Debug.Log("load game file: " + filename);
        FileReadStream stm = FileMgr.instance.getReadStreamLocal(filename);

        // skip version
        stm.readInt();

        // skip date
        stm.readString();

        // skip desc
        stm.readString();

        // Clear all previous data before the new data is loaded
        GameDataMgr.dataMgr.clearAllData();

        // load game data
        GameDataMgr.dataMgr.loadFromStream(stm);

        // read game code
        string game_code = stm.readString();

        // close file
        stm.close();

        // make sure the game code matches
        if (game_code != SAVE_GAME_CODE) {
            // The stream is closed either way; listeners get no load notice on a code mismatch.
            return false;
        }

        // Call to allow everybody who's listening to do start any post-load computations they need.
        GameMgr.instance.notifyLoadGame();

        //Clear Event whenever loading game...
        GameEventLog.instance.clear();

        // used for enabling/disabling items
        timeLastLoadGame = Time.time;

        // Loaded game successfully
        return true;
    }
}
