/*
 * Keeps a static registry of four professions, keyed by name and built once by loadProfessionInfo.
 * Each ProfessionInfo holds a description and attribute bonuses. applyBonuses adds each bonus to
 * the matching base attribute of the actor that PlayerInterface.instance.currentActor points to at
 * call time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfessionInfo
{

    private static bool hasLoadedProfessions = false;
    /// <summary>
    /// These names match the keys that loadProfessionInfo adds to the professions table.
    /// </summary>
    public static string[] PROFESSIONS = new string[] { "Knight", "Axeman", "Scout", "War Mage" };
    public static Dictionary<string, ProfessionInfo> professions = new Dictionary<string, ProfessionInfo>();


    public string professionId;
    public string desc;

    // Bonuses given by profession
    public Dictionary<Attribute.AttributeId, float> attBonus = new Dictionary<Attribute.AttributeId, float>();


    public ProfessionInfo(string id, string desc)
    {
        professionId = id;
        this.desc = desc;
    }

    public static void loadProfessionInfo()
    {
        // Without this guard a second call would throw, because Dictionary.Add rejects the keys
        // already added.
        if (hasLoadedProfessions)
        {
            return;
        }
        hasLoadedProfessions = true;

        ProfessionInfo pInfo = new ProfessionInfo("Knight", "The Knight is skilled with bladed weapons and close combat.");
        // Only the Knight gets a bonus, STRENGTH by 3; the other three professions apply nothing.
        pInfo.attBonus.Add(Attribute.AttributeId.STRENGTH, 3f);
        professions.Add(pInfo.professionId, pInfo);

        pInfo = new ProfessionInfo("Axeman", "The Axeman is highly trained in the use of heavy spears to destroy his enemies.");
        professions.Add(pInfo.professionId, pInfo);

        pInfo = new ProfessionInfo("Scout", "The versatile Scout is master of the crossbow and has some training with bladed weapons.");
        professions.Add(pInfo.professionId, pInfo);

        pInfo = new ProfessionInfo("War Mage", "The War Mage excels at using both weapons and magical forces to defeat his opponents.");
        professions.Add(pInfo.professionId, pInfo);
    }

    public void applyBonuses()
    {
        // Apply attribute bonuses
        foreach (KeyValuePair<Attribute.AttributeId, float> entry in attBonus)
        {
            // Each entry goes to the attribute with the same id, through modifyBase and with the
            // stored value.
            PlayerInterface.instance.currentActor.attMgr.getAttribute(entry.Key).modifyBase(entry.Value);
        }

    }
}
