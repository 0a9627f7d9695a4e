/*
 * Animates two arcs on this object's material toward the current actor's health and mana
 * percentages, through _Arc and _Arc2. After each level load it takes PlayerInterface's current
 * actor and starts the update coroutine, which moves each shown value 5 points per frame toward
 * its clamped target and waits half a second once both match. updateStatusImmediate sets both at
 * once; forceReset drops both to zero so the next passes fill up from empty.
 */
using UnityEngine;
using System.Collections;

public class StatusBarPortrait : MonoBehaviour {

	/// <summary>
	/// Scratch value reused for health and then mana on each pass.
	/// </summary>
	public int varPercent; //ONLY variables the decendants use to specify the value that they use to determine percent (via overriding the getPercent function)
    public GameActor actor;

    protected SimpleQuad quad;
    protected int displayedPercentHealth;
    protected int displayedPercentMana;
	/// <summary>
	/// True when either arc moved on this pass; picks a one-frame wait over the half-second one.
	/// </summary>
	protected bool hasUpdate;

    void Awake() {
        quad = (SimpleQuad)GetComponent(typeof(SimpleQuad));
        varPercent = 100;
        // Starting at zero makes the first passes fill the arcs up from empty.
        displayedPercentHealth = 0;
        displayedPercentMana = 0;
    }
	
	void OnLevelWasLoaded(int index) {
        actor = PlayerInterface.instance.currentActor;
		StartCoroutine(doUpdateStatus());
	}
	
	public int getPercentHealth() {
        return (int)(((float)actor.currentHealth / (float)actor.getMaxHealth()) * 100);
    }

    public int getPercentMana() {
        return (int)(((float)actor.currentMana / (float)actor.getMaxMana()) * 100);
    }
	
	public void forceReset() {
		displayedPercentHealth = 0;
        displayedPercentMana = 0;
	}

    protected IEnumerator doUpdateStatus() {		
		yield return null; //initial wait for one frame to let the creature's status be computed gui a moment			
		//Always update the heath bar status
		while (true) {
			hasUpdate = false;
			
			//Handle Health
			varPercent = getPercentHealth();
            varPercent = Mathf.Clamp(varPercent, 0, 100);
			if (varPercent != displayedPercentHealth) {
                hasUpdate = true;

                // Steps of 5, capped at the target: from 50 toward 62 the shown value goes 55, 60,
                // 62 over three frames.
                if (varPercent > displayedPercentHealth) {
                    displayedPercentHealth += 5;
                    if (displayedPercentHealth > varPercent) {
                        displayedPercentHealth = varPercent;
                    }
                } else {
                    displayedPercentHealth -= 5;
                    if (displayedPercentHealth < varPercent) {
                        displayedPercentHealth = varPercent;
                    }
                }
                // The shader gets a 0 to 1 fraction, so 62 percent is sent as 0.62.
                GetComponent<Renderer>().material.SetFloat("_Arc", displayedPercentHealth * 0.01f);
			}

            //Handle Mana
            varPercent = getPercentMana();
            varPercent = Mathf.Clamp(varPercent, 0, 100);
            if (varPercent != displayedPercentMana) {
                hasUpdate = true;

                if (varPercent > displayedPercentMana) {
                    displayedPercentMana += 5;
                    if (displayedPercentMana > varPercent) {
                        displayedPercentMana = varPercent;
                    }
                } else {
                    displayedPercentMana -= 5;
                    if (displayedPercentMana < varPercent) {
                        displayedPercentMana = varPercent;
                    }
                }
                GetComponent<Renderer>().material.SetFloat("_Arc2", displayedPercentMana * 0.01f);
            }

			if (hasUpdate) {
				yield return null;
			} else {
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
	
	/// <summary>
	/// Skips the stepping and sets both arcs to their clamped targets in one call.
	/// </summary>
	public void updateStatusImmediate() {
		//Health
		varPercent = getPercentHealth();
		varPercent = Mathf.Clamp(varPercent, 0, 100);
		displayedPercentHealth = varPercent;
        GetComponent<Renderer>().material.SetFloat("_Arc", displayedPercentHealth * 0.01f);
		
		//Mana
        varPercent = getPercentMana();
        varPercent = Mathf.Clamp(varPercent, 0, 100);
        displayedPercentMana = varPercent;
        GetComponent<Renderer>().material.SetFloat("_Arc2", displayedPercentMana * 0.01f);
	}		
}
