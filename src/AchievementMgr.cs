/*
 * Keeps a table of named counters keyed by string id, stores them in a DataTable, and reports
 * social achievement progress through Unity's Social API. Callers raise counters with
 * incrementAchievement and read them with verifyAchievement or getAchievementQuantity. Each lookup
 * goes through getAchievement, which rewrites the shared scratchAch field. The kill, reputation
 * and quest hooks return at once unless isSocialActive is set, and otherwise turn game events into
 * percentages for reportAchievement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class AchievementMgr : GameBehaviour {
  /// <summary>
  /// Each name becomes the prefix of a unique id built by getAchievementUniqueId.
  /// </summary>
  public enum AchType { KILL, DIALOG, LOCATION, GATHER, LOOT, SWITCH }

  /// <summary>
  /// While false, no hook reports anything to Social.
  /// </summary>
  public static bool isSocialActive = false;
  /// <summary>
  /// DataTable key for the number of records saveData wrote; loadData reads it back, defaulting to
  /// 0.
  /// </summary>
  public static string PROP_ACHIEVEMENT_COUNT = "AchieveCount";

  /// <summary>
  /// The KILL ids equal getAchievementUniqueId(AchType.KILL, npcId) for the same npc, e.g.
  /// "KILL_Boar".
  /// </summary>
  protected static string ACH_DEMON_LORD = "KILL_DemonLord";
  protected static string ACH_YETI = "KILL_Yeti";
  protected static string ACH_GOBLIN = "KILL_GoblinGrunt";
  protected static string ACH_BOAR = "KILL_Boar";
  protected static string ACH_CARNOSAUR = "KILL_Carnosaur";
  protected static string ACH_TROLL = "KILL_Troll";
  protected static string ACH_ORC = "KILL_OrcGuard";

  protected static string ACH_CARROWEN = "Carrowen3";
  protected static string ACH_PELLEMON = "Pellemon3";

  /// <summary>
  /// Reputation tiers reported by onReputationChanged at 400, 600, 800 and 1000.
  /// </summary>
  protected static string ACH_RESPECTED = "Respected";
  protected static string ACH_HONORABLE = "Honorable";
  protected static string ACH_NOBLE = "Noble";
  protected static string ACH_LEGENDARY = "Legendary";

  /// <summary>
  /// Shared scratch reference overwritten by most lookups; read it only right after the call that
  /// set it.
  /// </summary>
  protected Achievement scratchAch;
  protected Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

  public static string getAchievementUniqueId(AchType type, string baseId) {
    return type.ToString() + "_" + baseId;
  }

  public void clear() {
    achievements.Clear();
  }

  /// <summary>
  /// Afterwards the id is in the dictionary and scratchAch points at its record.
  /// </summary>
  public void ensureAchievement(string id) {
    scratchAch = getAchievement(id);
    if (scratchAch == null) {
      scratchAch = createAchievement(id);
    }
  }

  public void incrementAchievement(string id) {
    incrementAchievement(id, 1);
  }

  /// <summary>
  /// A missing id starts at 0 before amount is added; amount is not checked, so a negative value
  /// lowers the count.
  /// </summary>
  public void incrementAchievement(string id, int amount) {
    ensureAchievement(id);
    Achievement a = getAchievement(id);
    a.nData += amount;
  }

  /// <summary>
  /// With quantity 0 this is false for an absent id and true for a stored record with a
  /// non-negative count.
  /// </summary>
  public bool verifyAchievement(string id) {
    return verifyAchievement(id, 0);
  }

  public bool verifyAchievement(string id, int quantity) {
    scratchAch = getAchievement(id);
    if (scratchAch == null) {
      return false;
    }
    if (scratchAch.nData >= quantity) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Returns -1 for an unknown id, so callers can tell it apart from a stored count of 0.
  /// </summary>
  public int getAchievementQuantity(string id) {
    scratchAch = getAchievement(id);
    if (scratchAch == null) {
      return -1;
    }
    return scratchAch.nData;
  }

  protected Achievement getAchievement(string id) {
    scratchAch = null;
    if (achievements.TryGetValue(id, out scratchAch)) {
      return scratchAch;
    }
    return null;
  }

  /// <summary>
  /// Dictionary.Add throws on a duplicate id, which ensureAchievement avoids by looking first; the
  /// id also becomes the record's sData.
  /// </summary>
  protected Achievement createAchievement(string id) {
    Achievement a = new Achievement(id);
    achievements.Add(id, a);
    return a;
  }

  /// <summary>
  /// Example: index 2 and suffix "nData" give "Achieve.2.nData".
  /// </summary>
  protected string getBaseDataId(int index, string suffix) {
    return "Achieve." + index + "." + suffix;
  }

  /// <summary>
  /// Indexes follow dictionary enumeration order, 0 to count-1, matching the loop in loadData.
  /// </summary>
  public void saveData(DataTable dt) {
    dt.setInt(PROP_ACHIEVEMENT_COUNT, achievements.Count);
    int i = 0;
    foreach (KeyValuePair<string, Achievement> entry in achievements) {
      dt.setString(getBaseDataId(i, "id"), entry.Key);
      dt.setString(getBaseDataId(i, "sData"), entry.Value.sData);
      dt.setInt(getBaseDataId(i, "nData"), entry.Value.nData);
      i++;
    }
  }

  /// <summary>
  /// Adds to the existing dictionary without clearing it, and Dictionary.Add throws on an id
  /// already present, so call clear first if records may exist.
  /// </summary>
  public void loadData(DataTable dt) {
    int achieveCount = dt.getInt(PROP_ACHIEVEMENT_COUNT, 0);
    LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "loading " + achieveCount + " achievements");
    for (int i = 0; i < achieveCount; i++) {
      string id = dt.getString(getBaseDataId(i, "id"));
      string sData = dt.getString(getBaseDataId(i, "sData"));
      int nData = dt.getInt(getBaseDataId(i, "nData"), 0);
      Achievement a = new Achievement(sData);
      a.nData = nData;
      achievements.Add(id, a);
      LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "loading ach" + id);
    }
  }

  public void onNpcKilled(string npcId) {
    if (!isSocialActive) {
      return;
    }
    if (npcId == "Boar") {
      reportAchievement(ACH_BOAR, getSlayerPercent(npcId, 5));
    } else if (npcId == "GoblinGrunt") {
      reportAchievement(ACH_GOBLIN, getSlayerPercent(npcId, 10));
    } else if (npcId == "OrcGuard") {
      reportAchievement(ACH_ORC, getSlayerPercent(npcId, 10));
    } else if (npcId == "Troll") {
      reportAchievement(ACH_TROLL, getSlayerPercent(npcId, 5));
    } else if (npcId == "DemonLord") {
      reportAchievement(ACH_DEMON_LORD, 100);
    } else if (npcId == "Yeti") {
      reportAchievement(ACH_YETI, 100);
    } else if (npcId == "Carnosaur") {
      reportAchievement(ACH_CARNOSAUR, 100);
    }
  }

  /// <summary>
  /// Example: 3 kills toward 5 gives (3/5)*100 = 60, and 7 kills caps at 100; the float casts
  /// prevent integer division from giving 0.
  /// </summary>
  protected int getSlayerPercent(string npcId, int totalRequired) {
    int kills = getAchievementQuantity(getAchievementUniqueId(AchType.KILL, npcId));
    if (kills >= totalRequired) {
      return 100;
    }
    return (int)(((float)kills / (float)totalRequired) * 100);
  }

  /// <summary>
  /// Tiers are checked separately, so 650 reports both Respected and Honorable, and every call
  /// reports each tier reached again.
  /// </summary>
  public void onReputationChanged(int reputation) {
    if (!isSocialActive) {
      return;
    }
    if (reputation >= 400) {
      reportAchievement(ACH_RESPECTED, 100);
    }
    if (reputation >= 600) {
      reportAchievement(ACH_HONORABLE, 100);
    }
    if (reputation >= 800) {
      reportAchievement(ACH_NOBLE, 100);
    }
    if (reputation >= 1000) {
      reportAchievement(ACH_LEGENDARY, 100);
    }
  }

  public void onQuestCompleted(string questId) {
    if (!isSocialActive) {
      return;
    }
    if (questId == "Carrowen1") {
      reportAchievement(ACH_CARROWEN, 33);
    } else if (questId == "Carrowen2") {
      reportAchievement(ACH_CARROWEN, 67);
    } else if (questId == "Carrowen3") {
      reportAchievement(ACH_CARROWEN, 100);
    }

    if (questId == "Pellemon1") {
      reportAchievement(ACH_PELLEMON, 33);
    } else if (questId == "Pellemon2") {
      reportAchievement(ACH_PELLEMON, 67);
    } else if (questId == "Pellemon3") {
      reportAchievement(ACH_PELLEMON, 100);
    }
  }
  protected string getSocialAchievementDesc(string id) {
    if (id == ACH_DEMON_LORD) {
      return "Demon Slayer";
    } else
    if (id == ACH_YETI) {
      return "Yeti Brutalizer";
    } else
    if (id == ACH_GOBLIN) {
      return "Goblin Master";
    } else
    if (id == ACH_BOAR) {
      return "Boar Hunter";
    } else
    if (id == ACH_CARNOSAUR) {
      return "Carnosaur King";
    } else
    if (id == ACH_TROLL) {
      return "Troll Slayer";
    } else
    if (id == ACH_ORC) {
      return "Orc Master";
    } else
    if (id == ACH_CARROWEN) {
      return "Knight of House Carrowen";
    } else
    if (id == ACH_PELLEMON) {
      return "Knight of House Pellemon";
    } else
    if (id == ACH_RESPECTED) {
      return "Respected Reputation";
    } else
    if (id == ACH_HONORABLE) {
      return "Honorable Reputation";
    } else
    if (id == ACH_NOBLE) {
      return "Noble Reputation";
    } else
    if (id == ACH_LEGENDARY) {
      return "Legendary Reputation";
    }
    return string.Empty;
  }

  /// <summary>
  /// On a successful report of 100, the "SOCIAL_" record is checked before ensureAchievement
  /// creates it, so the announcement fires only the first time; that record is saved with the rest,
  /// so it also blocks repeats after loading.
  /// </summary>
  protected void reportAchievement(string id, int progress) {
    Social.ReportProgress(id, progress, (result) => {
      if (result) {
        Debug.Log("Successfully reported achievement progress");
        if (progress >= 100) {
          if (!verifyAchievement("SOCIAL_" + id)) {
            GameEventLog.instance.onGameEvent("NEW ACHIEVEMENT\n" + getSocialAchievementDesc(id));
          }
          ensureAchievement("SOCIAL_" + id);
        }
      } else {
        Debug.Log("Failed to report achievement");
      }
    });
  }
}
