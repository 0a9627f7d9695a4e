/*
 * TextInfo holds one caption: its text id, display time, alignment and voice clips. EventGameText
 * turns each entry into its own show-text event, in array order, and every event gets the same
 * allowContinue flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class TextInfo
{
    // Text id.
    public string txtId;

    // Shown.
    public float duration = 6.0f;
    public TextInfoAlign align = TextInfoAlign.CENTER;

    // Sounds.
    public AudioClip audioClip;
    /// <summary>
    /// These alternatives are passed along with audioClip, all three to every event.
    /// </summary>
    public AudioClip audioClipFemale;
    public AudioClip audioClipTroll;

    public enum TextInfoAlign
    {
        LEFT,
        CENTER,
        RIGHT
    }
}

[AddComponentMenu("CutScenes/EventGameText")]
public class EventGameText : CutSceneEventSimple
{
    //--------- EventGameText ---------
    public TextInfo[] textInfo;
    public bool allowContinue;

    //--------- Methods ---------
    public override bool hasMultiple() { return true; }

    public override List<CutSceneEvent> createEvents()
    {
        List<CutSceneEvent> list = new List<CutSceneEvent>();

        for (int i = 0; i < textInfo.Length; i++)
        {
            // Each id is resolved to text when the events are built, and the speaker name is left
            // empty.
            EvtShowText evt = EvtShowText.create(string.Empty, GameTextMgr.getGameTextDef(textInfo[i].txtId).getText(), textInfo[i].duration,
                                 textInfo[i].audioClip, textInfo[i].audioClipFemale, textInfo[i].audioClipTroll, textInfo[i].align); 
            evt.allowContinue = allowContinue;
            list.Add(evt);
        }

        return list;
    }
}
