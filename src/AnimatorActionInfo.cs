using UnityEngine;

/// <summary>
/// Animator action info (equip, unequip, etc)
/// 
/// xml config for each actorClassDef currently in ActorClassDef.xml under
/// ActorClassDef/animatorActionList
/// </summary>
[System.Serializable]
public class AnimatorActionInfo {
  /// <summary>
  /// Animation action type.
  /// </summary>
  public AnimatorGameModel.ActionID actionID;

  /// <summary>
  /// The name of animator state.
  /// </summary>
  public string stateName;

  /// <summary>
  /// Gets or sets the state hash.
  /// </summary>
  /// <value>
  /// The state hash.
  /// </value>
  public int stateHash {
    get;
    set;
  }

  /// <summary>
  /// Transition time to get to this action.
  /// </summary>
  public float transitionTime = 0.2f; //How long would be considered acceptable to transition the animation to this action.
}
