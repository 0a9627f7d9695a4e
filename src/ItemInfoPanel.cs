using UnityEngine;

/// <summary>
/// Item details beside the inventory lists: name, basic info and price at the given gold factor,
/// or a gold amount. txt is the bottom element that action buttons are placed under.
/// </summary>
public class ItemInfoPanel : MonoBehaviour
{
	public static ItemInfoPanel instance;

	public SimpleText txt;
	public SimpleGUIElement elemTitle;

	protected Vector2 posInfo;

	void Awake()
	{
		instance = this;

		// Made here when the panel is set up without a text element.
		if (txt == null)
		{
			GameObject go = new GameObject("ItemInfoText");
			go.transform.parent = transform;
			txt = go.AddComponent<SimpleText>();
			txt.startHidden = true;
		}
	}

	void Start()
	{
		posInfo = txt.relPos;
	}

	public SimpleGUIElement getBottomElement()
	{
		return txt;
	}

	public void clear()
	{
		txt.setText(string.Empty);
		txt.hide(true);
		if (elemTitle != null)
		{
			elemTitle.setLabelText(string.Empty);
			elemTitle.hide(true);
		}
	}

	/// <summary>
	/// The price line follows ItemInstance.getBasicItemInfo: a sell price below the buy factor;
	/// at the buy factor or above the buy price is added here.
	/// </summary>
	public void showItemInfo(ItemInstance item, float goldFactor)
	{
		if (item == null)
		{
			clear();
			return;
		}

		string s = item.def.name;
		if (item.currentQuantity > 1) s += " (" + item.currentQuantity + ")";
		if (elemTitle != null)
		{
			elemTitle.setLabelText(s);
			elemTitle.show(true);
			s = string.Empty;
		}
		else
		{
			s += "\n";
		}

		s += item.getBasicItemInfo(goldFactor);
		if (goldFactor >= GuiInventory.GOLD_FACTOR_BUY)
		{
			s += "\nBuy: " + item.getGoldValue(goldFactor) + " gold";
		}

		txt.setPositionGuiRelative(posInfo);
		txt.setText(s);
		txt.show(true);
	}

	/// <summary>
	/// Shows a gold amount at a GUI-relative position.
	/// </summary>
	public void showGoldInfo(Vector2 pos, int amount)
	{
		if (elemTitle != null) elemTitle.hide(true);
		txt.setText(amount + " gold pieces");
		txt.show(true);
		txt.setPositionGuiRelative(pos);
		// The panel keeps its own place for item info.
		txt.relPos = posInfo;
	}
}
