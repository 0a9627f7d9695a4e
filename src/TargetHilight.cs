using UnityEngine;


/// <summary>
/// Displays the 2D healthbar above the targeted enemy. Will hide itself if there's no target.
/// </summary>
public class TargetHilight : MonoBehaviour {

  protected MeshRenderer myRenderer;
  public SimpleGUIElement targetHealthBar;
  protected StatusBar statusBarTargetHealth;
  public SimpleGUIElement targetHealthBarBg;
  public SimpleText textTarget;

  public GuiEffectList guiEffectList;
  
  /* 
	 * Color of the target hilight (enemy)
	 */
  public Color colEnemy;

  /* 
	 * Color of the target hilight (ally)
	 */
  public Color colFriendly;

  protected Vector3 vWorldNormal;
  protected Vector3 angles;

  protected Vector3 worldPos;
  protected Vector3 screenPos3d;
  protected Vector2 screenPos;
  protected Transform myTransform;
  protected int levelDiff;

  public float sizeFactor = 40f;

  /// <summary>
  /// Caches the renderer and the health bar's StatusBar. Start must run before LateUpdate, which
  /// uses both.
  /// </summary>
  void Start() {
    myTransform = transform;
    myRenderer = GetComponent <MeshRenderer>();

    statusBarTargetHealth = targetHealthBar.GetComponent<StatusBar>();
  }

  /// <summary>
  /// Hides the healthbar if there's no target.
  /// </summary>
  protected void hideHilight() {
    myRenderer.enabled = false;

    // The isEnabled checks avoid calling hide again on parts that are already hidden.
    if ( targetHealthBar.isEnabled ) {
      targetHealthBar.hide( true );
    }
    if ( targetHealthBarBg.isEnabled ) {
      targetHealthBarBg.hide( true );
    }
    if ( textTarget.isEnabled ) {
      textTarget.hide( true );
    }

    // Clears the effect list's actor so it stops tracking the old target.
    guiEffectList.actor = null;
    guiEffectList.myContainer.hide( true );
  }

  /// <summary>
  /// Gets called ONCE per frame after Update and animations. This is the final call
  /// so were going to hide the Healthbar if there's no target/cutscene is running etc.
  /// </summary>
  void LateUpdate () {

    //If cutscene is active or game is paused hide healthbar
    if ( CutScene.cutSceneIsRunning || GameMgr.instance.isGamePaused() ) {
      hideHilight();
    }
    //If the actor has a target show the healthbar
    else if ( PlayerInterface.instance.currentActor.actorTarget != null ) {



      //Get the position of the World Actor and transform into 2D screen position
            
      worldPos = PlayerInterface.instance.currentActor.actorTarget.myTransform.position + PlayerInterface.instance.currentActor.actorTarget.getCharacterController().height * Vector3.up;
      screenPos3d = CameraMgr.instance.camMain.WorldToScreenPoint( worldPos );
      // Screen coordinates are truncated to whole pixels.
      screenPos.x = (int)screenPos3d.x;
      screenPos.y = (int)screenPos3d.y;

      // A negative depth means the point is behind the camera, where the projected position is not
      // meaningful.
      if ( screenPos3d.z < 0 ) {
        // actor is behind the camera
        hideHilight();
        return;
      }

      // when in first person mode, we don't want to draw the effect or name under the cursor
      // draw them up top so they don't get in the way
      if ( CameraMgr.instance.cameraModeId == CameraMgr.Mode.First ) {
        // First person overrides the projected position with a fixed spot near the top middle.
        screenPos.x = Screen.width * 0.5f;
        screenPos.y = Screen.height * 0.2f;
      }

      myRenderer.enabled = true;
      // The marker mesh sits just above the target's feet to avoid clipping into the ground.
      myTransform.position = PlayerInterface.instance.currentActor.actorTarget.myTransform.position + Vector3.up * 0.03f;



      if ( PlayerInterface.instance.currentActor.isEnemy( PlayerInterface.instance.currentActor.actorTarget ) ) {
        if ( !targetHealthBar.isEnabled ) {
          targetHealthBar.show( true );
          // Refreshes the bar value only when it is first shown, so it does not show a stale
          // percentage.
          statusBarTargetHealth.updateStatusImmediate();
        }

        if ( !targetHealthBarBg.isEnabled ) {
          targetHealthBarBg.show( true );
        }
        targetHealthBar.setPositionScreenAbsolute( screenPos );  
        targetHealthBarBg.setPositionScreenAbsolute( screenPos );


        guiEffectList.setActor( PlayerInterface.instance.currentActor.actorTarget );
        if ( !guiEffectList.myContainer.isEnabled ) {
          guiEffectList.myContainer.show( true );
          guiEffectList.refreshDisplay();
        }
        
        // The effect list is aligned to the left edge of the bar background and placed 5% of
        // screen height above the anchor.
        guiEffectList.myContainer.setPositionScreenAbsolute( new Vector2( targetHealthBarBg.r.left + ( Screen.width * 0.01f ), screenPos.y + ( Screen.height*0.05f ) ) );
      } else {
        if ( targetHealthBar.isEnabled ) {
          targetHealthBar.hide( true );
        }
        if ( targetHealthBarBg.isEnabled ) {
          targetHealthBarBg.hide( true );
        }
        if ( guiEffectList.myContainer.isEnabled ) {
          guiEffectList.myContainer.hide( true );
        }
      }

      if ( !textTarget.isEnabled ) {
        textTarget.show( true );
      }
      textTarget.setText( PlayerInterface.instance.currentActor.actorTarget.name );
      textTarget.setPositionScreenAbsolute( screenPos + Vector2.up*(Screen.height*0.028f) );

      // Enemy name colour: red if more than one level above the player, cyan if more than one
      // below, yellow otherwise. Allies are always green.
      levelDiff = PlayerInterface.instance.currentActor.actorTarget.level - PlayerInterface.instance.currentActor.level;
      if ( PlayerInterface.instance.currentActor.isEnemy( PlayerInterface.instance.currentActor.actorTarget ) ) {
        if ( levelDiff > 1 ) {
          textTarget.setTextColor( Color.red );
        } else if ( levelDiff < -1 ) {
          textTarget.setTextColor( Color.cyan );
        } else {
          textTarget.setTextColor( Color.yellow );
        }

        // Accessing material gives this renderer its own material instance, so the tint does not
        // change other objects.
        myRenderer.material.SetColor( "_TintColor", colEnemy );
      }
      else {
        textTarget.setTextColor( Color.green );

        myRenderer.material.SetColor( "_TintColor", colFriendly );
      }
    } else {
      hideHilight();
    } 
  }
}
