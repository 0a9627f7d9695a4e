/*
 * Saves the second data string of each action button into a DataTable under a key built from the
 * button's index, and loads the strings back in the same index order. On Awake, an attached
 * SimpleGUIContainer is moved to the hidden position.
 */
using UnityEngine;

public class ActionPanel : BtnSwipeContainer
{
	public new static string PROP_ELEMDATA2 = "data2";

	public SimpleGUIElement[] actionButtons;

	private void Awake()
	{
		SimpleGUIElement component = base.gameObject.GetComponent<SimpleGUIContainer>();
		if (component != null)
		{
			component.relPos = posHidden;
		}
	}

	protected string getDataId(int index)
	{
		// Keys depend only on the array index, so reordering actionButtons changes which button
		// gets which saved string; index 2 gives "ActionPanel.2".
		return "ActionPanel." + index;
	}

	public void saveData(DataTable dt)
	{
		for (int i = 0; i < actionButtons.Length; i++)
		{
			dt.setString(getDataId(i), actionButtons[i].elemData2);
		}
	}

	public void loadData(DataTable dt)
	{
		for (int i = 0; i < actionButtons.Length; i++)
		{
			// A key that is missing from the table loads as an empty string.
			actionButtons[i].elemData2 = dt.getString(getDataId(i), string.Empty);
		}
	}
}
