using UnityEngine;

/// <summary>
/// A world chest: activating it opens the loot screen on its contents. The contents are rolled from
/// its loot definition the first time and saved with the game from then on.
/// </summary>
public class LootChest : GameBehaviourPersistent
{
	public static string TAG_GUI_LOOT = "GuiLoot";

	public string chestId;
	public string title;
	public string lootId;
	public string[] itemIds;
	public int gold;
	/// <summary>
	/// Items in an owned chest belong to someone, so taking them is stealing.
	/// </summary>
	public bool isOwned;

	public Inventory inventory = new Inventory();

	protected bool isFilled;

	void Awake()
	{
		if (GameMgr.instance != null) {
			GameMgr.registerGameBehaviour(this);
		}
	}

	override public string generateID()
	{
		return ID_PREFIX + Application.loadedLevelName + "_" + gameObject.name + "_" + transform.position.ToString("F1");
	}

	public override void onGameInit(GameBehaviour.InitLevel initLevel)
	{
		if (initLevel == InitLevel.THREE) {
			if (hasDataTable()) {
				inventory.loadData(getDataTable());
				isFilled = true;
			}
			else {
				fill();
			}
		}
	}

	public override void onGameSave()
	{
		fill();
		inventory.saveData(getDataTable());
	}

	/// <summary>
	/// Rolls the loot definition and adds the fixed items and gold, once.
	/// </summary>
	public void fill()
	{
		if (isFilled) {
			return;
		}
		isFilled = true;

		if (Util.isValid(lootId)) {
			LootDef lootDef = LootDefMgr.getLootDef(lootId);
			if (lootDef != null) {
				lootDef.fillInventory(inventory);
			}
		}
		if (itemIds != null) {
			for (int i = 0; i < itemIds.Length; i++) {
				ItemDef def = ItemDefMgr.getItemDef(itemIds[i]);
				if (def != null) {
					inventory.addItemInstance(def);
				}
			}
		}
		inventory.modifyGold(gold);
	}

	public Inventory getInventory()
	{
		fill();
		return inventory;
	}

	public string getChestId()
	{
		if (Util.isValid(chestId)) {
			return chestId;
		}
		return gameObject.name;
	}

	public string getTitle()
	{
		if (Util.isValid(title)) {
			return title;
		}
		return gameObject.name;
	}

	/// <summary>
	/// A locked chest stays shut until its KeyLock lets the player in. Opening records the LOOT
	/// achievement for the chest id.
	/// </summary>
	public void onActivate()
	{
		if (!KeyLock.tryActivate(gameObject)) {
			return;
		}
		fill();
		PlayerDataMgr.instance.achievementMgr.ensureAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOOT, getChestId()));
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}
		openLootGui(inventory, getTitle(), null, isOwned);
	}

	/// <summary>
	/// Shows the loot screen on an inventory and pauses the game; the screen's close unpauses.
	/// </summary>
	public static void openLootGui(Inventory inv, string title, GameActor pickPocketTarget, bool itemsTakenAreStolen)
	{
		GuiInventoryLoot.instanceLoot.setInventory(inv);
		GuiInventoryLoot.instanceLoot.configure(title, pickPocketTarget, itemsTakenAreStolen);
		SimpleGUI.instance.showOnlyElementsWithTag(TAG_GUI_LOOT);
		if (!GameMgr.instance.isGamePaused()) {
			GameMgr.instance.pauseGame();
		}
	}
}
