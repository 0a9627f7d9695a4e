/*
 * At Start, sets the sibling SimpleGUIMesh to show icon iconId, using the game's shared icon
 * manager when none is assigned.
 */
using UnityEngine;

public class IconAutoConfigure : MonoBehaviour
{
    public int iconId;
    public IconConfigMgr iconConfig;
    
	void Start ()
	{
        if (iconConfig == null)
        {
            iconConfig = MyGameMgr.gameIconMgr;
        }
        SimpleGUIMesh mesh = GetComponent<SimpleGUIMesh>();
        if (mesh != null)
        {
            iconConfig.configure(mesh, iconId);
        }
	}
	
}
