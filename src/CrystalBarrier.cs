/*
 * Hides this barrier object when it is shattered, records the flag string as an achievement, and
 * switches on the assigned particle object.
 */
using UnityEngine;
using KGFUtils;

public class CrystalBarrier : MonoBehaviour
{
    public GameObject objParticles;

    public string flag;
    
	void Start ()
    { }
	
	void Update ()
    { }

    // used with mouse input gui
    private void onShatter()
    {
        PlayerDataMgr.instance.achievementMgr.ensureAchievement(flag);
        gameObject.SetActive(false);
        objParticles.SetActive(true);
    }
}
