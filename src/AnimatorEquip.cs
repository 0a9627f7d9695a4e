using UnityEngine;

/// <summary>
/// Animator for NPCState.
/// </summary>
public class AnimatorEquip : AnimatorGameModel {
  protected GameModel gameModel;

  public AnimatorEquip() {
  }

  private void Start() {
    myTransform = transform;

    gameModel = gameObject.GetComponent<GameModel>();
    animator = gameObject.GetComponent<Animator>();
  }

  private void Update() {
    if ( GameMgr.instance == null ) {
      return;
    }

    // only do things in the update if playing
    if ( MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY ) {
      return;
    }

    // Drives the animator manually with real frame time, so it keeps stepping by that time
    // whenever this runs.
    animator.Update( SimpleGUI.instance.timeDeltaReal );

    if ( gameObject.layer != MyGameMgr.LAYER_HIDDEN ) {
    }
  }

}
