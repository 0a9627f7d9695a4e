using UnityEngine;

/// <summary>
/// One hint of a tutorial, shown in the info panel with an optional flashing highlight. The step
/// is done once the player has closed the panel.
/// </summary>
public class TutorialStep
{
	public static string TITLE = "Tutorial";

	public string stepId;
	public string text;

	protected bool hasHilight;
	protected Vector2 hilightPos;

	public TutorialStep(string stepId, string text)
	{
		this.stepId = stepId;
		this.text = text;
	}

	/// <summary>
	/// Position of the highlight in relative screen units.
	/// </summary>
	public void setHilightInfo(Vector2 relPos)
	{
		hasHilight = true;
		hilightPos = relPos;
	}

	public virtual void onBegin()
	{
		if (InfoPanel.instance == null) {
			return;
		}
		InfoPanel.instance.showInfoMessage(TITLE, text);
		if (hasHilight) {
			InfoPanel.instance.showHilight(hilightPos, true);
		}
	}

	public virtual bool isDone()
	{
		if (InfoPanel.instance == null) {
			return true;
		}
		return !InfoPanel.instance.isShown();
	}

	public virtual void onEnd()
	{
		if (InfoPanel.instance != null && hasHilight) {
			InfoPanel.instance.hideHilight();
		}
	}
}
