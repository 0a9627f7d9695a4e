/*
 * Shows cut-scene title and body text and forwards the player's taps to the active CutScene.
 * showText aligns and positions both quads for left, right or centred layout and picks the body
 * text's foreground and background colours. It also swaps gender placeholders in the body using
 * the current actor, then shows both quads. onEvent sends "TapContinue" and "Skip" to the scene
 * given by setCutScene and ignores events while none is set.
 */
using UnityEngine;


public class GuiCutSequence : SimpleEventHandler 
{	
	/// <summary>
	/// Assigned in Start, so it is null before this component starts.
	/// </summary>
	public static GuiCutSequence instance;
	
	public SimpleQuad elemTitleText;
	public SimpleQuad elemCutText;	
	
	/// <summary>
	/// Null means no active scene; onEvent returns early in that case.
	/// </summary>
	protected CutScene cs;				// active cut scene ?
	
    private void Start()
    {		
        instance = this;
    }
    
    public void setCutScene(CutScene cs)
    {
	    this.cs = cs;
    }
    
    public void showText(string sTitle, string s)
    {
		// Defaults to centred layout.
		showText (sTitle, s, TextInfo.TextInfoAlign.CENTER);
	}

	public void showText(string sTitle, string s, TextInfo.TextInfoAlign align)
	{
		Color backBGColor;
		Color backFGColor;
		// Each alignment branch overwrites this and assigns both colours, so all three are set
		// before use.
		float backCharSpacingPlus = 2.4f;

		if (align == TextInfo.TextInfoAlign.LEFT) {
            elemTitleText.getTextElement().setTextAlignment(TextAlignment.Left);
            elemCutText.getTextElement().setTextAlignment(TextAlignment.Left);

			elemTitleText.getTextElement().setTextAnchor(TextAnchor.MiddleLeft);
			elemCutText.getTextElement().setTextAnchor(TextAnchor.MiddleLeft);

            // X positions are fractions of the GUI width, and the current y is kept; left layout
            // puts both quads at 0.02.
            elemTitleText.setPositionGuiRelative(new Vector2 (0.02f, elemTitleText.relPos.y));
            elemCutText.setPositionGuiRelative(new Vector2 (0.02f, elemCutText.relPos.y));

            elemCutText.getTextElement().delayStutter = 0.02f;

			// careful adding text left aligned in unity - don't allow MainColor to override
			// setBackgroundColor will override everythnig including any embedded color commands
			// MainColor messes up one MainColor text command that comes after:
			//   time of day: cloudy<color=#BB3333ff> thunderstorms</color> and
			backBGColor = Color.black;
			backFGColor = new Color (0, 0, 0, 0);
			// Left layout uses a black background with a fully transparent foreground, per the
			// note above.
			backCharSpacingPlus = 4.0f;
		}
        else if (align == TextInfo.TextInfoAlign.RIGHT) {
            elemTitleText.getTextElement().setTextAlignment(TextAlignment.Right);
            elemCutText.getTextElement().setTextAlignment(TextAlignment.Left);

			elemTitleText.getTextElement().setTextAnchor(TextAnchor.MiddleRight);
			elemCutText.getTextElement().setTextAnchor(TextAnchor.MiddleLeft);

            elemTitleText.setPositionGuiRelative(new Vector2 (0.98f, elemTitleText.relPos.y));
			float dif = 0.45f;
			// On 4:3 screens the body starts at 0.34 instead of 0.45.
			if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3) {
				dif = 0.34f;	// move probably needs to change for 4x3 aspect !
			}
            elemCutText.setPositionGuiRelative(new Vector2 (dif, elemCutText.relPos.y));
            elemCutText.getTextElement().delayStutter = 0.02f;

			backBGColor = new Color (0, 0, 0, 0);
			backFGColor = Color.black;
			backCharSpacingPlus = 4.0f;
		}
        else {
            elemTitleText.getTextElement().setTextAlignment(TextAlignment.Center);
            elemCutText.getTextElement().setTextAlignment(TextAlignment.Left);

			elemTitleText.getTextElement().setTextAnchor(TextAnchor.MiddleCenter);
			elemCutText.getTextElement().setTextAnchor(TextAnchor.MiddleLeft);

            elemTitleText.setPositionGuiRelative(new Vector2 (0.5f, elemTitleText.relPos.y));
			float dif = 0.3f;	// move probably needs to change for 4x3 aspect !
			// Centred layout starts the body at 0.3, or 0.2 on 4:3 screens.
			if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3) {
				dif = 0.2f;	// move probably needs to change for 4x3 aspect !
			}
            elemCutText.setPositionGuiRelative(new Vector2 (dif, elemCutText.relPos.y));

            elemCutText.getTextElement().delayStutter = 0.02f;

			// Centred layout uses black at 0.6 alpha for both colours.
			backBGColor = new Color (0, 0, 0, 0.6f);
			backFGColor = new Color (0, 0, 0, 0.6f);
			backCharSpacingPlus = 2.4f;
		}

		// A null title becomes an empty label, so the title quad is still resized and shown.
		if (sTitle != null) {
			elemTitleText.setLabelText(sTitle);
		}
		else {
			elemTitleText.setLabelText(string.Empty);
		}
		elemTitleText.resizeToLabel(2.4f, 2.0f);	// fudge vert resizing so no background showing
		elemTitleText.show(true);

        // Placeholders are substituted only in the body text, not in the title.
        elemCutText.setLabelText(filterText(s));	// associated label corresponding to the scene key
		elemCutText.setColors(backFGColor, backBGColor);
		elemCutText.updateMesh();
		elemCutText.show(true);

	}

	protected string filterText(string s) {
		// For a male actor, "%GEN% drew %GEN_POSSESSIVE% sword" becomes "he drew his sword"; the
		// longer tokens do not contain "%GEN%", so replacing it first leaves them intact.
		string s2 = s.Replace("%GEN%", getGenderPronoun());
		s2 = s2.Replace("%GEN_POSSESSIVE%", getGenderPossessive());
		s2 = s2.Replace("%GEN_CONTRACTION%", getGenderContraction());
		
		return s2;
	}

	protected string getGenderPronoun() {
		// Any actor for which isMale is false gets the female forms.
		if (PlayerInterface.instance.currentActor.isMale()) {
			return "he";
		}
		return "she";
	}

	protected string getGenderPossessive() {
		if (PlayerInterface.instance.currentActor.isMale()) {
			return "his";
		}
		return "her";
	}
	
	protected string getGenderContraction() {
		if (PlayerInterface.instance.currentActor.isMale()) {
			return "he'll";
		}
		return "she'll";
	}
	
	public void hideText()
	{
        elemCutText.hide(true);
        elemTitleText.hide(true);
	}	
	
    public void showFullText()
    {
        elemCutText.hide(true);
        elemTitleText.hide(true);
    }    
    
    public override void onEvent(SimpleGUIElement elem)
    {
	    // Events can still arrive after the scene ends, so they are dropped when no scene is set.
	    if (cs == null) {	// cutscene may have ended and responding to late fingers
	    	return;
	    }

        // A null elemData1 is treated as empty, so it matches neither command.
        string sParm = elem.elemData1;
        if (sParm == null)
            sParm = string.Empty;

        // Values other than "TapContinue" and "Skip" are ignored.
        if (sParm == "TapContinue")
        {
			cs.onCutSceneContinue();
        }
        else if (sParm == "Skip")
        {
	    	cs.onSkip (); 
        }
    }
}
