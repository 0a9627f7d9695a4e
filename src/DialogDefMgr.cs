using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class DialogDefMgr : MonoBehaviour {

	public static string[] resourceFiles = new string[] {"dialogDatabase", "dialogOther"};		// resource files contain dialog defs

	// members
	private static Dictionary<string, DialogDef> dictDialogDef = new Dictionary<string, DialogDef>();	// def id to dialog def

	private void Awake() {
		
	}
	
	// clear defined data
	public static void clearDefs() {
		dictDialogDef.Clear();
	}

	// req's audio resource (for web only)
	public static AudioClip getClip(string voiceClipName) {
		// Returns null when the clip is missing or not an AudioClip.
		return Resources.Load(DialogDef.RESOURCE_BASE + voiceClipName) as AudioClip;
	}
	
	// add dialog def
	public static void addDialogDef(DialogDef def) {
		// Defs without an id are never registered and cannot be looked up.
		if (def.id == null) {
			return;
		}
		// The first def registered under an id wins; later ones are only reported.
		if (dictDialogDef.ContainsKey(def.id)) {
			print("Dialog definition already exists for Dialog " + def.id);
		} else {
			dictDialogDef.Add(def.id, def);
		}
	}
	
	// retrieve dialog def
	public static DialogDef getDialogDef(string id) {
		if (id == null) {
			return null;
		}
		if (!dictDialogDef.ContainsKey(id)) {
			print("Key not found for dialog: " + id);
			return null;
		}
		return dictDialogDef[id];
	}
	
	// need to add links to dialog defs
	public static void addDialogOptionLinks() {
	
		// add links to child dialogs
		foreach (KeyValuePair<string, DialogDef> pair in dictDialogDef) {
			// root definitions have null parent
			if (pair.Value.parentDialogOption == null) {
				addDialogOptionLinks(pair.Value);
			}
		}
	}
	
	// add options to options from dialog def
	protected static void addDialogOptionLinks(DialogDef def) {
	
		// follow child dialog links
		foreach (DialogOption option in def.dialogOptions) {
			// Children are handled first, so a child's own linked options are added before its
			// parent's.
			if (option.getChildDialogDef() != null) {
				addDialogOptionLinks(option.getChildDialogDef());
			}
		}
	
		// add options from options from link 
		if (def.optionsLink != null) {
			DialogDef linkDef = getDialogDef(def.optionsLink);
			if (linkDef != null) {
				foreach (DialogOption linkOption in linkDef.dialogOptions) {
					// Linked options are shared, not copied; addDialogOption repoints their
					// parentDialogDef to this def. Running this twice adds them twice.
					def.addDialogOption(linkOption);
				}
			}
		}
	}
}
