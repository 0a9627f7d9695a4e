/*
 * Holds the talent system: requirement checks, talent definitions with per-rank levels, a static
 * registry of definitions, one-shot activations, and per-actor learned talents with cooldowns.
 * TalentDefMgr stores each TalentDef by id, and TalentMgr.addTalent looks definitions up there. A
 * TalentInstance's rank indexes its def's talentLevels, and a TalentActivation turns one
 * TalentLevel into a GameEffect. EffectRequirement checks against the acting actor gate both
 * activation (TalentDef.verifyEffectRequirements) and passive bonuses (TalentMgr.modifyValue).
 * ItemTestSet gives a list of items to an actor and equips them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A requirement on the character, checked against PlayerInterface.instance.currentActor rather
/// than an actor passed in.
/// </summary>
public class CharacterRequirement
{
	public enum ReqType
	{
		CharacterLevel,
		AttributeLevel,

	}

	public CharacterRequirement.ReqType reqType;
	public string sData;
	public int nData;


	public CharacterRequirement(CharacterRequirement.ReqType type, string sData, int nData)
	{
		reqType = type;
		this.sData = sData;
		this.nData = nData;
	}

	/// <summary>
	/// System.Enum.Parse is case-sensitive and throws on a name that is not a member, so data must
	/// spell the type exactly.
	/// </summary>
	public static CharacterRequirement.ReqType convertTypeName(string s)
	{
		return (CharacterRequirement.ReqType)System.Enum.Parse(typeof(CharacterRequirement.ReqType), s);
	}

	/// <summary>
	/// CharacterLevel passes when the level is at least nData. AttributeLevel compares the
	/// attribute's base value, not any modified value, so with nData 5 a base of 5 passes whatever
	/// bonuses apply. Any other type fails.
	/// </summary>
	public bool verify()
	{
		switch (reqType)
		{
			case ReqType.CharacterLevel:
				if (PlayerInterface.instance.currentActor.level >= nData)
				{
					return true;
				}
				else
				{
					return false;
				}

			case ReqType.AttributeLevel:
				// sData holds the attribute's name, converted by Attribute.convertAttributeId.
				Attribute att = PlayerInterface.instance.currentActor.attMgr.getAttribute(Attribute.convertAttributeId(sData));
				if (att.getBaseValue() >= nData)
				{
					return true;
				}
				else
				{
					return false;
				}

		}
		return false;
	}

}
/// <summary>
/// A condition on the acting actor, its weapons or its target, checked each time a talent is used
/// or a passive bonus is applied.
/// </summary>
public class EffectRequirement
{
	public enum ReqType
	{
		Melee,
		MeleeTwoHanded,
		MeleeDualWield,
		Bow,
		Shield,
		Staff,
		Stealth,
		Behind,
		Blocked,
		Parried,
		CriticalHit,
		Stunned,
		KnockedDown,
		NoCombat,
		Concentration,
		Distant,
	}

	public EffectRequirement.ReqType reqType;
	
	
	public EffectRequirement(EffectRequirement.ReqType type)
	{
		reqType = type;
	}
	
	public static EffectRequirement.ReqType convertTypeName(string s)
	{
		return (EffectRequirement.ReqType)System.Enum.Parse(typeof(EffectRequirement.ReqType), s);
	}

	/// <summary>
	/// True for the four types tied to a just-happened combat event or a target's state. verify
	/// passes Blocked, Parried and CriticalHit only within GameEventMgr.REQ_STATE_MAX_DELAY of that
	/// event.
	/// </summary>
	public bool isReactionary()
	{
		if (reqType == ReqType.Blocked ||
		    reqType == ReqType.Parried ||
		    reqType == ReqType.CriticalHit ||
		    reqType == ReqType.Stunned )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Shield, though a held item, is not counted here.
	/// </summary>
	public bool requiresWeaponInHand()
	{
		switch (reqType)
		{
			case ReqType.Melee:
			case ReqType.MeleeDualWield:
			case ReqType.MeleeTwoHanded:
			case ReqType.Bow:
			case ReqType.Staff:
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shows the failure message to the actor by default.
	/// </summary>
	public bool verify(GameActor srcActor)
	{
		return verify(srcActor, true);
	}

	/// <summary>
	/// Each case returns true when its condition holds. On failure most cases send a localized
	/// text, looked up by id in GameTextMgr, through onGameMessage when showMessage is set.
	/// CriticalHit, KnockedDown and Concentration fail silently, and an unlisted type fails.
	/// </summary>
	public bool verify(GameActor srcActor, bool showMessage)
	{
		switch (reqType)	
		{
			case ReqType.Melee:
				// The weapon must be both equipped and drawn (gameModel.weaponInHand), so a
				// sheathed sword fails this check.
				if (srcActor.hasMeleeWeaponEquipped() && srcActor.gameModel.weaponInHand)
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqMelee").getText());
				}
				return false;

			case ReqType.MeleeTwoHanded:
				// Needs a melee weapon, a two-handed item and a drawn weapon all at once.
				if (srcActor.hasMeleeWeaponEquipped() && 
				    srcActor.hasTwoHandedEquipped() && 
				    srcActor.gameModel.weaponInHand)
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqMeleeTwoHanded").getText());
				}
				return false;

			case ReqType.MeleeDualWield:
				if (srcActor.isDualWielding() && srcActor.gameModel.weaponInHand)
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqMeleeDualWield").getText());
				}
				return false;

			case ReqType.Bow:
				if (srcActor.hasBowEquipped() && srcActor.gameModel.weaponInHand)
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqBow").getText());
				}
				return false;

			case ReqType.Shield:
				if (srcActor.hasShieldEquipped())
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqShield").getText());
				}
				return false;

			case ReqType.Staff:
				if (srcActor.hasStaffEquipped())
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqStaff").getText());
				}
				return false;

			case ReqType.Stealth:
				// Passes only while the actor is sneaking.
				if (srcActor.isSneaking)
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqStealth").getText());
				}
				return false;

			// A positive dot product of the two forward vectors means both face within 90 degrees
			// of the same way. Together with the target being in view, this puts the actor behind
			// the target, facing it. Two actors both facing +z give a dot of 1.
			case ReqType.Behind:
				if (srcActor != null && 
				    srcActor.actorTarget != null &&
				    Vector3.Dot(srcActor.myTransform.forward, srcActor.actorTarget.myTransform.forward) > 0 &&
				    srcActor.isInView(srcActor.actorTarget))
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqBehind").getText());
				}
				return false;

			case ReqType.Blocked:
				// Passes while less than REQ_STATE_MAX_DELAY has passed since the actor's last
				// block, a short window for reacting to it.
				if (!srcActor.hasTimeElapsedSinceBlock(GameEventMgr.REQ_STATE_MAX_DELAY))
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqBlock").getText());
				}
				return false;

			case ReqType.Parried:
				if (!srcActor.hasTimeElapsedSinceParry(GameEventMgr.REQ_STATE_MAX_DELAY))
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqParried").getText());
				}
				return false;

			case ReqType.CriticalHit:
				if (!srcActor.hasTimeElapsedSinceCriticalHit(GameEventMgr.REQ_STATE_MAX_DELAY))
				{
					return true;
				}
				return false;

			// Checks that the target is stunned, not the acting actor. A target that is not
			// stunned also writes a debug log line.
			case ReqType.Stunned:
				if (srcActor != null && srcActor.actorTarget != null)
				{
					if (srcActor.actorTarget.isStunned())
					{
						return true;
					}
					else
					{
						Debug.Log("FAILED **** Actor " + srcActor.actorTarget.name + " is not stunned");
					}
				}
				
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqStunned").getText());
				}
				return false;

			case ReqType.KnockedDown:
				if (srcActor != null && srcActor.actorTarget != null &&
					srcActor.actorTarget.isKnockedDown())
				{
					return true;
				}
				return false;

			// Passes only when the actor is out of combat.
			case ReqType.NoCombat:
				if (!srcActor.isInCombat())
				{
					return true;
				}
				if (showMessage)
				{
					srcActor.onGameMessage(GameTextMgr.getGameTextDef("ReqNoCombat").getText());
				}
				return false;

			case ReqType.Concentration:
				// Needs timeSinceHit() to be at least 2, with no message on failure.
				if (srcActor.timeSinceHit() >= 2)
				{
					return true;
				}
				return false;

			// Needs the target at distance 2 or more. With no target this fails without a message,
			// and the too-close message is a literal English string, not localized text.
			case ReqType.Distant:
				if (srcActor != null && srcActor.actorTarget != null)
				{
					if (srcActor.getDistance(srcActor.actorTarget) >= 2)
					{
						return true;
					}
					else
					{
						if (showMessage)
						{
							srcActor.onGameMessage("Target is too close.");
						}
					}
				}
				return false;
		}

		return false;
	}

}
/// <summary>
/// One rank of a TalentDef. Each factor scales a base value of the definition, and the getters
/// truncate the product to an int. With minPower 7 and powerFactor 1.5, getMinPower gives (int)10.5
/// = 10.
/// </summary>
public class TalentLevel
{
	public TalentDef talentDef;
	public float durationFactor = 1;
	public float cooldownFactor = 1;
	public float powerFactor = 1;
	public float costFactor = 1;
	public float dataFactor = 1;
	public int chainEffectLevel = 1;
	public List<AttEffect> listTalentEffects = new List<AttEffect>();

	public TalentLevel(TalentDef talentDef)
	{
		this.talentDef = talentDef;
	}

	/// <summary>
	/// Builds the rich-text tooltip for this rank. It shows a duration line (Passive, Instant,
	/// Special for negative durations, Special Attack, or a number of seconds), a cooldown for
	/// non-passive talents, a range above 0, any health or energy cost, then getDescText.
	/// </summary>
	public string getDesc()
	{
		string s = string.Empty;
		
		s += "<color=white>" + LanguageMgr.getString("Duration") + ":</color> "; 

		if (talentDef.isPassive())
		{
			s += LanguageMgr.getString("Passive");
		}
		else
		{
			if (getDurationSeconds() == 0)
			{
				s += LanguageMgr.getString("Instant");
			}
			else if (getDurationSeconds() < 0)
			{
				s += LanguageMgr.getString("Special");
			}
			else if (AnimatorGameModel.isSpecialAttack(talentDef.actionId))
			{
				s += LanguageMgr.getString("Special Attack");
			}
			else
			{
				s += getDurationSeconds() + " " + LanguageMgr.getString("seconds");
			}
			
			s += "    " + "<color=white>" + LanguageMgr.getString("Cooldown") + ":</color> " + getCooldownSeconds() + " " + LanguageMgr.getString("seconds");
		}

		if (talentDef.range > 0)
		{
			s += "\n" + "<color=white>" + LanguageMgr.getString("Range") + ":</color> " + talentDef.range;
		}

		if (getHealthCost() > 0 || getManaCost() > 0)
		{
			s += "\n" + "<color=white>" + LanguageMgr.getString("Cost") + ":</color> ";

			if (getHealthCost() > 0)
			{
				s += getHealthCost() + " " + LanguageMgr.getString("Health");
			}
			if (getManaCost() > 0)
			{
				// The mana cost is labelled Energy.
				s += getManaCost() + " " + LanguageMgr.getString("Energy");
			}
		}

		s += "\n";

		s += getDescText();

		return s;
	}
	/// <summary>
	/// Replaces the placeholders in the localized text with this rank's scaled values. %DUR uses
	/// the doubled-tick seconds, %TICKS the raw tick count.
	/// </summary>
	public string getDescText()
	{
		string s = talentDef.getText();
		s = s.Replace("%MIN", string.Empty + getMinPower());
		s = s.Replace("%MAX", string.Empty + getMaxPower());
		s = s.Replace("%DUR", string.Empty + getDurationSeconds());
		s = s.Replace("%TICKS", string.Empty + getDurationTicks());
		s = s.Replace("%DATA", string.Empty + getData());
		s = s.Replace("%SDATA", string.Empty + talentDef.sData);

		int nLinesPerPage = 0;
		// Wraps the substituted text with width argument 60. Effect lines and chain text are
		// appended afterwards, so this call does not wrap them.
		s = SimpleText.splitText(60,s, out nLinesPerPage);

		if (listTalentEffects.Count > 0)
		{
			s += "\n";
			foreach (AttEffect eff in listTalentEffects)
			{
				s += "\n" + eff.ToString();
			}
		}

		// chainEffectLevel is 1-based: level 1 reads talentLevels[0] of the chained definition.
		// Its own getDescText is appended, and that text can chain again.
		if (Util.isValid(talentDef.chainEffectId))
		{
			TalentDef def = TalentDefMgr.getTalentDef(talentDef.chainEffectId);
			TalentLevel tl = null;

			if (def != null)
			{
				tl = def.talentLevels[this.chainEffectLevel - 1];
			}
			else
			{
				Debug.Log("chain Effect Id not found: " + talentDef.chainEffectId);
			}

			if (tl != null)
			{
				s += "\n\n<color=white>" + LanguageMgr.getString("Chain Effect") + "</color>\n" + tl.getDescText();
			}
		}

		return s;
	}
	public int getMinPower()
	{
		return (int)(talentDef.minPower * powerFactor);
	}
	public int getMaxPower()
	{
		return (int)(talentDef.maxPower * powerFactor);
	}
	public int getDurationTicks()
	{
		return (int)(talentDef.durationTicks * durationFactor);
	}
	/// <summary>
	/// Converts ticks after scaling by durationFactor. 3 ticks give 3*2-1 = 5 seconds, 0 gives 0,
	/// and negative ticks stay negative, which getDesc shows as Special.
	/// </summary>
	public int getDurationSeconds()
	{
		// half seconds are added!
		if (getDurationTicks() > 0)
		{
			return (getDurationTicks() * 2) - 1;
		}
		return getDurationTicks() * 2;
	}
	public int getCooldownSeconds()
	{
		return (int)(talentDef.timeCooldown * cooldownFactor);
	}
	public int getHealthCost()
	{
		return (int)(talentDef.healthCost * costFactor);
	}
	public int getManaCost()
	{
		return (int)(talentDef.manaCost * costFactor);
	}
	public int getData()
	{
		return (int)(talentDef.data * dataFactor);
	}

	/// <summary>
	/// Lists each effect followed by a newline, and is empty when the level has no effects.
	/// </summary>
	public override string ToString()
	{
		string s = string.Empty;
		foreach(AttEffect eff in listTalentEffects)
		{
			s += eff.ToString() + "\n";
		}
		return s;
	}
}
/// <summary>
/// Static data of a talent: targeting, costs, particle system names, chain effect, ordered rank
/// levels, requirements and text per language. childTalents stays empty until
/// TalentDefMgr.connectTalentElements fills it from each definition's parentTalentDef.
/// </summary>
public class TalentDef
{
	public enum TargetType
	{
		Self,
		Enemy,
		Friendly,
		World,
		NONE
	}

	public string id;
	public string name;
	public string talentTag;
	public Vector2 relPos;
	public string iconName;
	public string effectId;
	public string stackGroup;
	public int durationTicks;
	public float timeCooldown;
	public float range;
	public int minPower;
	public int maxPower;
	public int healthCost;
	public int manaCost;
	public int minLevel;
	public int data;
	public string sData;
	public AnimatorGameModel.ActionID actionId = AnimatorGameModel.ActionID.Instant;
	public TargetType targetType = TargetType.Self;
	public string psPrepare;
	public string psReleaseSelf;
	public string psReleaseTarget;
	public string psWorld;
	public string psHit;
	public string chainEffectId;
	public GameEventMgr.DamageType damageType;

	public TalentDef parentTalentDef;
	public List<TalentDef> childTalents = new List<TalentDef>();
	public List<TalentLevel> talentLevels = new List<TalentLevel>();
	public List<CharacterRequirement> listRequirements = new List<CharacterRequirement>();
	public List<EffectRequirement> listEffectReqs = new List<EffectRequirement>();

	protected Dictionary<string, string> dictText = new Dictionary<string, string>();

	public  TalentDef(string id, string name, string talentTag)
	{
		this.id = id;
		this.name = name;
		this.talentTag = talentTag;
	}

	public static TargetType convertTargetType(string s)
	{
		return (TargetType)System.Enum.Parse(typeof(TargetType), s);
	}
	
	/// <summary>
	/// A talent without an effect id is passive: it has nothing to activate and works only through
	/// TalentMgr.modifyValue.
	/// </summary>
	public bool isPassive()
	{
		if (!Util.isValid(effectId))
		{
			return true; 
		}
		return false;
	}

	public bool isInstant()
	{
		if (actionId == AnimatorGameModel.ActionID.Instant)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// rank is zero-based, and a negative rank means not learned. Rank 0 of 3 levels shows "(1 /
	/// 3)", and -1 shows "(0 / 3)". A passive talent is labelled Passive even if its action is
	/// Instant.
	/// </summary>
	public string getBaseDesc(int rank)
	{
		string result = string.Empty;
		
		result += "<b>" + name;
		if (rank >= 0)
		{
			result += "  (" + (rank+1) + " / " + talentLevels.Count + ")";
		}
		else
		{
			result += "  (0 / " + talentLevels.Count + ")";
		}
		result += "</b>\n";

		if (isPassive())
		{
			result += "Passive";
		}
		else if (isInstant())
		{
			result += "Instant Cast";
		}

		return result;
	}

	/// <summary>
	/// With currentLevel -1 only rank 0 is shown as the next rank, and at the last rank only the
	/// current one is shown.
	/// </summary>
	public string getTalentLevelDesc(int currentLevel)
	{
		string result = string.Empty;
		int nextLevel = currentLevel + 1;

		if (currentLevel >= 0)
		{
			// With a current rank that rank is shown first; the next rank follows while one
			// remains, and is rank 0 when nothing is learned.
			result += "<b><color=white>" + LanguageMgr.getString("Current Rank") + "</color></b>\n" + talentLevels[currentLevel].getDesc() + "\n\n\n";
		}
		if (nextLevel < talentLevels.Count)
		{
			result += "<b><color=white>" + LanguageMgr.getString("Next Rank") + "</color></b>\n" + talentLevels[nextLevel].getDesc();
		}

		return result;
	}

	public void addChildTalent(TalentDef def)
	{
		childTalents.Add(def);
	}

	public void setText(string txt)
	{
		setText(LanguageMgr.ENGLISH, txt);
	}
	
	/// <summary>
	/// Dictionary.Add throws if the language already has a text, so each language may be set once.
	/// </summary>
	public void setText(string language, string txt)
	{
		dictText.Add(language, txt);
	}
	
	/// <summary>
	/// The stored text is passed through LanguageMgr.getString before use.
	/// </summary>
	public string getText()
	{
		return LanguageMgr.getString(getText(LanguageMgr.currentLanguage));
	}
	
	/// <summary>
	/// Falls back to the English text, and returns null when neither exists.
	/// </summary>
	public string getText(string lang)
	{
		if (dictText.ContainsKey(lang))
		{
			return dictText[lang];
		}
		else if (dictText.ContainsKey(LanguageMgr.ENGLISH))
		{
			return dictText[LanguageMgr.ENGLISH];
		}
		return null;
	}

	public Texture getGuiIconTexture()
	{
		if (iconName == null)
		{
			return null;
		}
		return Resources.Load(TalentDefMgr.RESOURCE_BASE_ICONS + iconName) as Texture;
	}

	/// <summary>
	/// Checks the range first, only when range is above 0 and a target is set, as the straight
	/// distance between the two transform positions. The effect requirements then run in list order
	/// and stop at the first failure, so at most one message is shown.
	/// </summary>
	public bool verifyEffectRequirements(GameActor srcActor, bool showMessage)
	{
		if (srcActor == null)
		{
			Debug.Log("verify effect requirement actor is null!");
			return false;
		}

		if (this.range > 0)
		{
			if (srcActor != null && srcActor.actorTarget != null)
			{
				if (Vector3.Distance(srcActor.myTransform.position, srcActor.actorTarget.myTransform.position) > this.range)
				{
					if (showMessage)
					{
						srcActor.onGameMessage(GameTextMgr.getGameTextDef("TooFar").getText());
					}
					return false; 
				}
			}
		}

		foreach (EffectRequirement er in this.listEffectReqs)
		{
			if (!er.verify(srcActor, showMessage))
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// True if any effect requirement needs a weapon in hand.
	/// </summary>
	public bool requiresWeaponInHand()
	{
		foreach (EffectRequirement er in this.listEffectReqs)
		{
			if (er.requiresWeaponInHand())
			{
				return true;
			}
		}
		return false;
	}
}
/// <summary>
/// Static registry of talent definitions by id, shared by every TalentMgr.
/// </summary>
public class TalentDefMgr
{
	public static string[] resourceFiles =
	{
		"talentsDatabase"
	};

	private static Dictionary<string, TalentDef> dictTalentDef = new Dictionary<string, TalentDef>();

	public static string RESOURCE_BASE_ICONS = "iconsAbility/";
	/// <summary>
	/// Receives each lookup's result; getTalentDef sets it to null before every TryGetValue.
	/// </summary>
	protected static TalentDef scratchDef = null;

	public static void clearDefs()
	{
		dictTalentDef.Clear();
	}

	public static Texture getGuiIconTexture(string iconName)
	{
		if (iconName == null)
		{
			return null;
		}
		return Resources.Load(RESOURCE_BASE_ICONS + iconName) as Texture;
	}

	public static void addTalentDef(TalentDef def)
	{
		// On a duplicate id the first definition is kept and the new one is only printed.
		if (dictTalentDef.ContainsKey(def.id))
		{
			MonoBehaviour.print("Talent definition already exists: " + def.id);
		}
		else
		{
			dictTalentDef.Add(def.id, def);
		}
	}

	public static bool hasTalentDef(string id)
	{
		if (dictTalentDef.ContainsKey(id))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A null or empty id returns null without logging, while an unknown id is logged and returns
	/// null.
	/// </summary>
	public static TalentDef getTalentDef(string id)
	{
		if (id == null || id == string.Empty)
		{
			return null;
		}
		scratchDef = null;
		if (dictTalentDef.TryGetValue(id, out scratchDef))
		{
			return scratchDef;
		}

		Debug.Log("Talent def not found: " + id);

		return null;
	}

	public static List<TalentDef> getTalentDefsByTag(string talentTag)
	{
		List<TalentDef> list = new List<TalentDef>();

		foreach (TalentDef td in dictTalentDef.Values)
		{
			if (td.talentTag == talentTag)
			{
				list.Add(td);
			}
		}

		return list;
	}

	/// <summary>
	/// Call once, after all definitions are added. List.Add does not remove duplicates, so a second
	/// call lists every child twice.
	/// </summary>
	public static void connectTalentElements()
	{
		foreach (TalentDef td in dictTalentDef.Values)
		{
			if (td.parentTalentDef != null)
			{
				td.parentTalentDef.addChildTalent(td);
			}
		}
	}
}
/// <summary>
/// One use of a talent level by an actor. onPrepare starts the action and the prepare particles,
/// payCosts charges the actor, and onRelease applies the effect. A non-null itemId marks a use that
/// comes from an item.
/// </summary>
public class TalentActivation
{
	public GameActor sourceActor;
	public TalentLevel tl;
	public float timeCreated = 0.0f;
	public string itemId = null;
	public List<GameObject> listParticlesPrepare = new List<GameObject>();

	public TalentActivation(GameActor sourceActor, TalentLevel tl)
	{
		this.sourceActor = sourceActor;
		this.tl = tl;
		this.timeCreated = Time.time;
	}

	/// <summary>
	/// An action other than Instant must be accepted by the animator. Otherwise it returns false
	/// before any prepare particles are made.
	/// </summary>
	public bool onPrepare()
	{
		if (tl.talentDef.actionId != AnimatorGameModel.ActionID.Instant)
		{
			if (!sourceActor.gameModel.animatorGameModel.runAction(tl.talentDef.actionId))
			{
				return false; 
			}
		}
		
		if (Util.isValid(tl.talentDef.psPrepare))
		{
			listParticlesPrepare.AddRange(ParticleSystemDefMgr.getParticleSystemDef(tl.talentDef.psPrepare).createParticles(sourceActor));
		}

		return true;
	}

	/// <summary>
	/// Item uses cost nothing but fail if the actor is dead. Otherwise mana is paid first and
	/// health only if that succeeds. Health paid down to death also fails the use.
	/// </summary>
	public bool payCosts()
	{
		if (this.itemId != null)
		{
			if (sourceActor.isDead)
			{
				return false;
			}

			// items don't cost anything!
			return true;
		}
		else
		{
			bool success = true;
		
			if (!sourceActor.payManaCost(tl.getManaCost()))
			{
				success = false;
			}
			else if (!sourceActor.payHealthCost(tl.getHealthCost()))
			{
				success = false;
			}
			else if (sourceActor.isDead)
			{
				success = false;
			}
			return success;
		}
	}

	/// <summary>
	/// Self gives the effect to the source actor. Enemy gives it to the current target only if it
	/// is an enemy, and records a hit time on it. World sends one effect to the global effect
	/// manager. Friendly and NONE only play the self particles.
	/// </summary>
	public void onRelease()
	{
		if (Util.isValid(tl.talentDef.psReleaseSelf))
		{
			ParticleSystemDefMgr.getParticleSystemDef(tl.talentDef.psReleaseSelf).createParticles(sourceActor);
		}
		
		if (tl.talentDef.targetType == TalentDef.TargetType.Self || 
		    tl.talentDef.targetType == TalentDef.TargetType.Enemy)
		{
			List<GameActor> actorsHit = new List<GameActor>();

			if (tl.talentDef.targetType == TalentDef.TargetType.Self)
			{
				actorsHit.Add(sourceActor);
			}
			else if (tl.talentDef.targetType == TalentDef.TargetType.Enemy)
			{
				if (sourceActor.actorTarget != null && sourceActor.isEnemy(sourceActor.actorTarget))
				{
					actorsHit.Add(sourceActor.actorTarget);
					sourceActor.actorTarget.recordHitTime();
				}
			}
			
			foreach (GameActor actor in actorsHit)
			{		
				releaseOnActor(actor);
			}
		}
		else if (tl.talentDef.targetType == TalentDef.TargetType.World)
		{
			MyGameMgr.getInstance().gameEffectMgr.processGameEffect(createGameEffect());

			if (sourceActor.isPlayer())
			{
				GameEventLog.instance.onGameEvent(tl.talentDef.name, tl.talentDef.getGuiIconTexture());
			}
		}
	}

	public void releaseOnActor(GameActor actor)
	{
		if (Util.isValid(tl.talentDef.psReleaseTarget))
		{
			ParticleSystemDefMgr.getParticleSystemDef(tl.talentDef.psReleaseTarget).createParticles(actor);
		}
		
		actor.gameEffectMgr.processGameEffect(createGameEffect());

		if (actor.isPlayer())
		{
			GameEventLog.instance.onGameEvent(tl.talentDef.name, tl.talentDef.getGuiIconTexture());
		}
	}

	/// <summary>
	/// Builds a GameEffect from the definition and this rank's scaled values.
	/// </summary>
	public GameEffect createGameEffect()
	{		
		GameEffect eff = GameEffect.createGameEffectInstance(tl.talentDef.effectId, sourceActor);
		// Without a stack group the group is the source actor's ID and effect id. Effects from one
		// actor then share a group, and the same talent from another actor gets a group of its
		// own.
		if (!Util.isValid(tl.talentDef.stackGroup))
		{
			eff.stackGroup = sourceActor.ID + "_" + tl.talentDef.effectId;
		}
		else
		{
			eff.stackGroup = tl.talentDef.stackGroup;
		}

		eff.iconName = tl.talentDef.iconName;
		
		eff.chainEffectId = tl.talentDef.chainEffectId;
		eff.chainEffectLevel = tl.chainEffectLevel;
		
		eff.ticks = tl.getDurationTicks();
		eff.minPower = tl.getMinPower();
		eff.maxPower = tl.getMaxPower();
		eff.psHit = tl.talentDef.psHit;
		eff.psWorld = tl.talentDef.psWorld;
		eff.damageType = tl.talentDef.damageType;
		eff.data = tl.getData();
		eff.range = tl.talentDef.range;
		eff.sData = tl.talentDef.sData;
		
		if (tl.listTalentEffects.Count > 0)
		{
			// The level's effect list is assigned, not copied, so every effect from this rank
			// shares one list.
			eff.listAttEffects = tl.listTalentEffects;
		}
		
		// The prepare particles move to the first effect created: they are copied into it and
		// cleared here, so a later call gets none.
		if (listParticlesPrepare.Count > 0)
		{
			eff.listParticlesPrepare = new List<GameObject>();
			eff.listParticlesPrepare.AddRange(listParticlesPrepare);
			listParticlesPrepare.Clear();
		}

		return eff;
	}
}
/// <summary>
/// A learned talent of an actor. rank -1 means not yet ranked, and gameTimeReset starts at -9999 so
/// the talent is ready at once.
/// </summary>
public class TalentInstance
{
	public TalentDef def;
	public int rank = -1;
	public float gameTimeReset = -9999f;

	public TalentInstance(TalentDef def)
	{
		this.def = def;
		this.rank = -1;
	}

	// adjust time based on talent cooldown.

	public float gameTimeReady
	{
		// Indexes talentLevels by rank, so rank must be 0 or more when this is read.
		get
		{
			// 0 cooldown will return gameTimeReset
			return (gameTimeReset + def.talentLevels[rank].getCooldownSeconds());
		}
	}

	/// <summary>
	/// The fraction of the cooldown that has passed, clamped to 0..1, and 1 when the cooldown is 0.
	/// With a reset at 100, a 10 second cooldown and the time now 104, ready is 110, so 1 - (6/10)
	/// = 0.4.
	/// </summary>
	public float getReadyFactor()
	{
		if (gameTimeReady - gameTimeReset <= 0)
		{
			return 1.0f;
		}

		return 1.0f - Mathf.Clamp((gameTimeReady - MyGameMgr.gameTimeSeconds) 
		                          / (gameTimeReady - gameTimeReset), 0, 1.0f);
	}
	
	/// <summary>
	/// Strictly after gameTimeReady, so at exactly the ready time it is not yet ready.
	/// </summary>
	public bool isReady()
	{
		if (MyGameMgr.gameTimeSeconds > gameTimeReady)
		{
			return true; 
		}
		return false;
	}

	public float timeUntilReady()
	{
		return gameTimeReady - MyGameMgr.gameTimeSeconds;
	}

	public void reset()
	{
		gameTimeReset = MyGameMgr.gameTimeSeconds;
	}
}
/// <summary>
/// Holds an actor's learned talents and unspent points, and as an AttributeModifier adds passive
/// talent bonuses to attribute values.
/// </summary>
public class TalentMgr : MonoBehaviour, AttributeModifier
{
	public static string PROP_TALENT_POINTS_TO_SPEND = "TalentPointsToSpend";
	public static string PROP_TALENT_COUNT = "TalentCount";

	protected List<TalentInstance> talents = new List<TalentInstance>();
	public int talentPointsToSpend = 0;
	protected float valScratch;

	protected GameActor myActor;

	/// <summary>
	/// For each held talent, the current rank's effects on the queried attribute are applied only
	/// if the talent is passive. Its requirements are checked without messages, and any requirement
	/// is skipped while Time.timeScale is 0. It reads talentLevels[ti.rank], so each held instance
	/// needs a rank of 0 or more.
	/// </summary>
	public void modifyValue(AttributeModifierInfo modInfo)
	{
		foreach (TalentInstance ti in talents)
		{
			foreach (AttEffect ae in ti.def.talentLevels[ti.rank].listTalentEffects)
			{
				if (ae.attId == modInfo.attId && ti.def.isPassive())
				{
					if (myActor == null)
					{
						myActor = gameObject.GetComponent<GameActor>();
					}

					// passive effect - reqs must be fullfilled 
					if (ti.def.verifyEffectRequirements(myActor, false) || Time.timeScale == 0)
					{
						modInfo.applyMod(ae.amount);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the level at the held rank, or null if the talent is not held.
	/// </summary>
	public TalentLevel getCurrentTalentLevel(string id)
	{
		foreach (TalentInstance ti in talents)
		{
			if (ti.def.id == id)
			{
				return ti.def.talentLevels[ti.rank];
			}
		}
		return null;
	}

	protected string getDataId(int index, string suffix)
	{
		return "Talent." + index + "." + suffix;
	}

	public void clear()
	{
		talents.Clear();
	}
	
	public bool hasTalent(string id)
	{
		if (getTalentInstance(id) == null)
		{
			return false;
		}
		return true;
	}

	public TalentInstance getTalentInstance(string id)
	{
		foreach (TalentInstance ti in talents)
		{
			if (ti.def.id == id)
			{
				return ti;
			}
		}
		return null;
	}

	/// <summary>
	/// Adds an instance at rank -1 only if the id is not held yet, and in both cases returns the
	/// held instance.
	/// </summary>
	public TalentInstance addTalent(string id)
	{
		if (!hasTalent(id))
		{
			TalentDef def = TalentDefMgr.getTalentDef(id);
			TalentInstance ti = new TalentInstance(def);
			talents.Add(ti);
		}

		return getTalentInstance(id);
	}

	/// <summary>
	/// Adds the talent if needed and raises its rank by one unless it is at the last level. A new
	/// talent goes from -1 to 0. talentPointsToSpend is not changed here.
	/// </summary>
	public void increaseTalentRank(string id)
	{
		if (!hasTalent(id))
		{
			addTalent(id);
		}

		if (canIncreaseTalentRank(id))
		{
			TalentInstance ti = getTalentInstance(id);
			ti.rank++;
		}
	}

	/// <summary>
	/// With 3 levels, rank 2 gives newRank 3, which is not below 3, so the rank cannot be raised.
	/// </summary>
	public bool canIncreaseTalentRank(string id)
	{
		int rank = -1;

		TalentInstance ti = getTalentInstance(id);
		if (ti != null)
		{
			rank = ti.rank;
		}

		int newRank = rank + 1;
		
		if (newRank >= TalentDefMgr.getTalentDef(id).talentLevels.Count)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A held talent is always unlocked. Otherwise the actor needs the definition's minLevel, and,
	/// if the talent has a parent, that parent at its last rank.
	/// </summary>
	public bool isTalentUnlocked(string id)
	{
		if (hasTalent(id))
		{
			return true;
		}

		if (myActor == null)
		{
			myActor = gameObject.GetComponent<GameActor>();
		}

		if (myActor.level < TalentDefMgr.getTalentDef(id).minLevel)
		{
			return false;
		}

		TalentDef def = TalentDefMgr.getTalentDef(id);

		if (def.parentTalentDef == null)
		{
			return true;
		}

		if (isTalentMaxed(def.parentTalentDef.id))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Maxed means the rank equals the last level index. An unheld talent is never maxed.
	/// </summary>
	public bool isTalentMaxed(string id)
	{
		TalentInstance ti = getTalentInstance(id);
		if (ti == null)
		{
			return false;
		}

		if (ti.rank == ti.def.talentLevels.Count - 1)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Writes the talents in list order under keys such as "Talent.0.id", "Talent.0.rank" and
	/// "Talent.0.reset", after the point and talent counts.
	/// </summary>
	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_TALENT_POINTS_TO_SPEND, talentPointsToSpend);
		dt.setInt(PROP_TALENT_COUNT, talents.Count);
		
		int index = 0;
		foreach(TalentInstance ti in talents)
		{
			dt.setString(getDataId(index, "id"), ti.def.id);
			dt.setInt(getDataId(index, "rank"), ti.rank);
			dt.setFloat(getDataId(index, "reset"), ti.gameTimeReset);
			index++;
		}
	}

	/// <summary>
	/// Does not clear first: ids already held are reused and their rank and reset time overwritten.
	/// Restored reset times keep their cooldowns measured against MyGameMgr.gameTimeSeconds.
	/// </summary>
	public void loadData(DataTable dt)
	{
		talentPointsToSpend = dt.getInt(PROP_TALENT_POINTS_TO_SPEND); 
		int talentCount = dt.getInt(PROP_TALENT_COUNT, 0);

		for (int i = 0; i < talentCount; i++)
		{
			string id = dt.getString(getDataId(i, "id"));
			int rank = dt.getInt(getDataId(i, "rank"));
			float reset = dt.getFloat(getDataId(i, "reset"));
			TalentInstance ti = addTalent(id);
			ti.rank = rank;
			ti.gameTimeReset = reset;
		}
	}
}
/// <summary>
/// A named list of item ids to give to an actor and equip together. Without a name it takes the
/// first item's definition name, which needs at least one item.
/// </summary>
public class ItemTestSet
{
	protected string setName;
	public Texture icon;
	public string iconName;
	public List<string> listItems = new List<string>();

	public ItemTestSet()
	{
	}

	public ItemTestSet(string name)
	{
		this.setName = name;
	}
	
	public string getSetName()
	{
		if (setName != null)
		{
			return setName;
		}
		return ItemDefMgr.getItemDef(listItems[0]).name;
	}

	/// <summary>
	/// Returns this so calls can be chained.
	/// </summary>
	public ItemTestSet addItem(string s)
	{
		listItems.Add(s);
		return this;
	}

	/// <summary>
	/// Each item is added to the inventory if missing and then equipped. The actor is put into a
	/// combat-ready state lasting GameActor.COMBAT_TIME, and the first item's icon becomes the
	/// set's icon.
	/// </summary>
	public void equip(GameActor actor)
	{
		icon = null;
		iconName = string.Empty;
		
		foreach (string s in listItems)
		{
			if (actor.inventory.findItembyId(s) == null)
			{
				actor.inventory.addItemInstance(ItemDefMgr.getItemDef(s));
			}
			
			ItemInstance ii = actor.inventory.findItembyId(s);
			Debug.Log("Equip: " + ii.def.id + " - " + ii.def.name);
			actor.equipItem(ii);
			actor.recordAttackTime();
			
			actor.timeInCombat = Time.time + GameActor.COMBAT_TIME;
			actor.isCombatReady = true;
			
			if (icon == null)
			{
				icon = ii.getGuiIconTexture();
				iconName = ii.def.iconName;
			}
		}
	}
}
