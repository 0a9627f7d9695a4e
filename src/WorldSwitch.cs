using UnityEngine;

/// <summary>
/// A lever or button in the world. Activating it flips its state, opens or closes its gates and
/// shows or hides its objects. The state is kept as the SWITCH achievement count of switchId (1 on,
/// 0 off), so SWITCH conditions see a switch that has been turned on.
/// </summary>
public class WorldSwitch : MonoBehaviour
{
	public static string ANIM_ON = "on";
	public static string ANIM_OFF = "off";

	public string switchId;
	public bool state;
	public bool allowSwitchOff;
	public Gate[] gates;
	public GameObject[] objToggle;
	public GameObject objAnimate;
	public string msgOn;
	public string msgOff;

	void Start()
	{
		if (GameMgr.instance == null) {
			return;
		}
		if (Util.isValid(switchId) && PlayerDataMgr.instance.achievementMgr.getAchievementQuantity(getAchievementId()) > 0) {
			state = true;
		}
		applyState(false);
	}

	protected string getAchievementId()
	{
		return AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.SWITCH, switchId);
	}

	public void onActivate()
	{
		if (state && !allowSwitchOff) {
			return;
		}
		if (!KeyLock.tryActivate(gameObject)) {
			return;
		}
		setState(!state);
	}

	public void setState(bool b)
	{
		if (state == b) {
			return;
		}
		state = b;

		if (Util.isValid(switchId)) {
			int count = Mathf.Max(0, PlayerDataMgr.instance.achievementMgr.getAchievementQuantity(getAchievementId()));
			PlayerDataMgr.instance.achievementMgr.incrementAchievement(getAchievementId(), (state ? 1 : 0) - count);
		}
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}
		string msg = state ? msgOn : msgOff;
		if (Util.isValid(msg)) {
			MyGameMgr.getInstance().showMessage(msg);
		}
		applyState(true);
	}

	protected void applyState(bool animate)
	{
		if (gates != null) {
			for (int i = 0; i < gates.Length; i++) {
				if (gates[i] == null || gates[i].isOpen == state) {
					continue;
				}
				if (state) {
					gates[i].open(animate);
				}
				else {
					gates[i].close(animate);
				}
			}
		}
		if (objToggle != null) {
			for (int i = 0; i < objToggle.Length; i++) {
				if (objToggle[i] != null) {
					objToggle[i].SetActive(state);
				}
			}
		}
		if (objAnimate != null && objAnimate.GetComponent<Animation>() != null) {
			string clip = state ? ANIM_ON : ANIM_OFF;
			if (objAnimate.GetComponent<Animation>()[clip] != null) {
				objAnimate.GetComponent<Animation>().CrossFade(clip, animate ? 0.1f : 0f);
			}
		}
	}
}
