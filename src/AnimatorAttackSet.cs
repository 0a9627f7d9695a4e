using UnityEngine;


/// <summary>
/// Each attack style gets two lists of state names, used with the shared transition time.
/// </summary>
[System.Serializable]
public class AnimatorAttackSet {
  public int attackStyle;

  /// <summary>
  /// The names of animator states.
  /// </summary>
  public string[] stateNames1;
  public string[] stateNames2;

  /// <summary>
  /// Transition time to get to this action.
  /// </summary>
  public float transitionTime = 0.2f; //How long would be taken for the transition happens.
}
