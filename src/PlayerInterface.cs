/*
 * Turns touch and button input into movement and actions for the GameActor tagged "Player", and
 * keeps the on-screen controls, target and camera distance in step with it. Awake adds this object
 * as a listener of that actor, and the listener methods here update breath UI, camera, targeting
 * and movement. onActorFrame clamps and eases the camera distance, then runs updateTarget,
 * updateActions and updateVirtualStick in that order. The last of these rewrites the actor's
 * moveDir from the stick, a swipe direction or a tapped destination. Auto-move state set by
 * processAutoMove or processAutoMoveToPosition lasts until clearAutoMove, which several paths call
 * to give control back to the stick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerInterface : MonoBehaviour, ActorListener {
  public enum PlayerCommand { None, Attack, Dodge, Dismount, Activate, Item, Ability }

  /// <summary>
  /// Set in Awake; onPlayerCommand and checkForObstacle reach the actor through it.
  /// </summary>
  public static PlayerInterface instance;

  public float turnAggregate;
  public Transform tMoveHilight;
  public WorldIcon climbIcon;
  public Material matWorldHilight;
  public Mesh meshHilight;
  public SimplePushButton actionBtn;
  public SimpleButton.ButtonState actionBtnState;
  public VirtualStick stick;
  public ActionWheel actionWheel;
  public SimpleButton btnDodge;
  public SimpleButton btnAscend;
  public SimpleButton btnDescend;
  public SimpleButton btnInventory;
  public SimpleGUIElement elemCompass;
  public StatusBar breathStatus;
  public SimpleGUIElement elemBreathBackground;

  protected Transform tCamControl;
  protected RaycastHit hitInfo;
  protected LayerCullConfig layerCull;
  protected float timeLastIdle;
  protected float timeLastLook;
  protected Vector3 vTmp;
  /// <summary>
  /// Last time the target was in view or newly set; updateTarget measures the out-of-view grace
  /// from here.
  /// </summary>
  protected float timeTargetVisible;
  /// <summary>
  /// While true, updateTarget keeps an out-of-view target up to 7 s instead of 0.5 s.
  /// </summary>
  public bool targetLock;
  /// <summary>
  /// Normalized swipe direction, used at full power while autoMove is set.
  /// </summary>
  protected Vector2 dirAutoMove;
  protected Vector3 posAutoMoveDest;
  /// <summary>
  /// Power and screen-space direction for the current frame, filled by updateVirtualStick.
  /// </summary>
  public float movePower;
  protected Vector2 calcMoveDir;

  public Vector3 cameraOffset = new Vector3(0f, 1.5f, 0f);
  /// <summary>
  /// Desired distance, clamped in onActorFrame; cameraDistance eases toward it.
  /// </summary>
  public float targetCameraDistance = 5f;
  public float cameraDistance = 5f;
  public float rotationalDamping = 10f;
  public float positionDamping = 10f;
  public float autoTargetRange = 5f;

  public GameActor currentActor { get; set; }
  public float timeLastAttackAction { get; set; }
  public bool autoMove { get; set; }
  public bool autoMoveToPos { get; set; }

  /// <summary>
  /// When virtual buttons are on, updateActions clears isAttacking once this much time has passed
  /// since the last attack command: 1.5 s with a bow, 0.7 s otherwise.
  /// </summary>
  private float timeAttackDelay {
    get {
      if (currentActor.hasBowEquipped()) {
        return 1.5f;
      }
      return 0.7f;
    }
  }

  /// <summary>
  /// Needs a scene object tagged "Player" with a GameActor. The CamControl object and the main
  /// camera are kept across scene loads.
  /// </summary>
  void Awake() {
    instance = this;
    currentActor = GameObject.FindGameObjectWithTag("Player").GetComponent<GameActor>();
    currentActor.addListener(this);
    GameObject camControl = new GameObject("CamControl");
    tCamControl = camControl.transform;
    tCamControl.rotation = transform.rotation;
    DontDestroyOnLoad(camControl);
    DontDestroyOnLoad(Camera.main.gameObject);
    new CameraMgr(Camera.main);
    MyGameMgr.cullLayer(Camera.main, MyGameMgr.LAYER_HIDDEN);
  }

  /// <summary>
  /// Reads CameraMgr.instance, so a CameraMgr must exist by the time Start runs.
  /// </summary>
  void Start() {
    CameraMgr.instance.cameraModeId = CameraMgr.Mode.Free;
  }

  /// <summary>
  /// Cancels auto-move, realigns the camera control with the actor, picks up the new scene's
  /// LayerCullConfig and restarts the idle and look timers.
  /// </summary>
  void OnLevelWasLoaded() {
    clearAutoMove();
    if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY) {
      updateGuiIcons(true);
    }
    if (SwipeLook.instance != null) {
      SwipeLook.instance.clearLook();
      tCamControl.rotation = currentActor.myTransform.rotation;
      CameraMgr.instance.cameraMode.onReset();
    }
    layerCull = (LayerCullConfig)FindObjectOfType(typeof(LayerCullConfig));
    updateViewFactor();
    timeLastIdle = Time.time;
    timeLastLook = Time.time;
  }

  public void updateViewFactor() {
    if (layerCull != null) {
      layerCull.configureCulling(CameraMgr.instance.camMain);
    } else {
      LayerCullConfig.setDefaultCulling(CameraMgr.instance.camMain);
    }
  }

  public void onActorUpdate(GameActor actor) {
    // A hit within 0.7 units ahead, from a ray cast one unit above the actor's position against
    // the cancel mask, stops auto-move.
    if (Physics.Raycast(actor.myTransform.position + Vector3.up, actor.myTransform.forward, out hitInfo, 0.7f, MyGameMgr.layerMaskCancelAutoMove)) {
      clearAutoMove();
    }
    // updateStatusImmediate runs only on the frame the breath bar appears.
    if (actor.isSwimming && actor.isUnderwater) {
      if (!elemBreathBackground.isEnabled) {
        elemBreathBackground.show(true);
      }
      if (!breathStatus.getQuad().isEnabled) {
        breathStatus.getQuad().show(true);
        breathStatus.updateStatusImmediate();
      }
    } else {
      elemBreathBackground.hide(true);
      breathStatus.getQuad().hide(true);
    }
  }

  public void onLook() {
    StartCoroutine(doLook());
  }

  /// <summary>
  /// Sends onLook to each activatable object within 10 units, waiting one frame after each, then
  /// for 2 seconds draws a camera-facing highlight on each that bobs 0.5 units (sin(2t), one cycle
  /// every π seconds).
  /// </summary>
  protected IEnumerator doLook() {
    List<Collider> listNearby = new List<Collider>();
    Collider[] colliders = Physics.OverlapSphere(currentActor.myTransform.position, 10f, MyGameMgr.layerMaskWorld);
    for (int i = 0; i < colliders.Length; i++) {
      if (isActivatable(colliders[i].gameObject)) {
        colliders[i].gameObject.SendMessage("onLook", SendMessageOptions.DontRequireReceiver);
        listNearby.Add(colliders[i]);
        yield return null;
      }
    }

    float timeElapsed = 0f;
    while (timeElapsed < 2f) {
      Quaternion rot = Quaternion.LookRotation(-CameraMgr.instance.camMain.transform.forward);
      Vector3 offset = 0.5f * Mathf.Sin(timeElapsed * 2f) * Vector3.up;
      foreach (Collider c in listNearby) {
        // The null check skips objects destroyed during the coroutine; the current look target
        // gets no highlight.
        if (c != null && !SwipeLook.instance.isLookTarget(c.gameObject)) {
          Graphics.DrawMesh(meshHilight, c.bounds.center + offset, rot, matWorldHilight, MyGameMgr.LAYER_WORLD_OVERLAY, CameraMgr.instance.camMain);
        }
      }
      timeElapsed += Time.deltaTime;
      yield return null;
    }
  }

  /// <summary>
  /// A switch counts only if it cannot be switched off or is off now.
  /// </summary>
  protected bool isActivatable(GameObject obj) {
    if (obj.GetComponent<LootChestAuto>() != null) {
      return true;
    }
    if (obj.GetComponent<LootChest>() != null) {
      return true;
    }
    WorldSwitch worldSwitch = obj.GetComponent<WorldSwitch>();
    if (worldSwitch != null) {
      if (!worldSwitch.allowSwitchOff || !worldSwitch.state) {
        return true;
      }
    }
    if (obj.GetComponent<WorldDoorway>() != null) {
      return true;
    }
    if (obj.GetComponent<Gate>() != null) {
      return true;
    }
    if (obj.GetComponent<ZoneConnection>() != null) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Each call moves the wheel's hide time to 10 s from now; the wheel is shown only when the game
  /// is not paused, no cutscene runs and it is not already showing.
  /// </summary>
  public void readyActionWheel() {
    actionWheel.timeHideActionWheel = Time.time + 10f;
    if (!GameMgr.instance.isGamePaused() && !CutScene.cutSceneIsRunning && !actionWheel.isEnabled) {
      actionWheel.show(true);
    }
  }

  protected void updateActions() {
    if (MyGameMgr.optionVirtualButtons && Time.time - timeLastAttackAction > timeAttackDelay) {
      currentActor.isAttacking = false;
    }
    if (currentActor.gameModel.weaponInHand) {
      readyActionWheel();
    }
    // A cutscene hides the wheel even if readyActionWheel has just refreshed its timer.
    if (actionWheel.isEnabled && CutScene.cutSceneIsRunning) {
      actionWheel.hide(true);
    }
    if ((currentActor.isFlying || currentActor.isSwimming) && !currentActor.isDead) {
      if (!btnAscend.isEnabled) {
        btnAscend.show(true);
      }
      if (!btnDescend.isEnabled) {
        btnDescend.show(true);
      }
    } else {
      if (btnAscend.isEnabled) {
        btnAscend.hide(true);
      }
      if (btnDescend.isEnabled) {
        btnDescend.hide(true);
      }
    }
  }

  public void onActorFrame(GameActor actor) {
    // Limits: 2 to 5 while riding, 0 to 4 otherwise. Example: a target of 6 while riding becomes
    // 5; -1 on foot becomes 0.
    if (actor.isRiding) {
      if (targetCameraDistance > 5f) {
        targetCameraDistance = 5f;
      }
    } else if (targetCameraDistance > 4f) {
      targetCameraDistance = 4f;
    }
    if (targetCameraDistance < 0f) {
      targetCameraDistance = 0f;
    }
    if (currentActor.isRiding && targetCameraDistance < 2f) {
      targetCameraDistance = 2f;
    }
    // At 60 frames per second each frame closes about 13% (8/60) of the remaining gap.
    cameraDistance = Mathf.Lerp(cameraDistance, targetCameraDistance, 8f * Time.deltaTime);

    // Third person switches to first below 0.4 units and back at or above it; Free and Ride modes
    // are left unchanged.
    if (cameraDistance < 0.4f) {
      if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.Third) {
        CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
      }
    } else if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
      CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
    }

    if (currentActor.isDead) {
      clearAutoMove();
    }
    updateTarget();
    updateActions();
    updateVirtualStick();

    if (!MyGameMgr.optionVirtualButtons && currentActor.isAttacking && currentActor.gameModel.animatorGameModel.isActionReadyState()) {
      currentActor.turnTowardsTargetPos();
    }

    // In first person the climb icon sits 3 units in front of the camera; otherwise it sits on the
    // climb target's bounds, at the point nearest a spot 1.75 units above the actor.
    if (currentActor.objClimbTarget != null && !currentActor.isClimbing) {
      if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
        climbIcon.transform.position = CameraMgr.instance.tCamMain.position + CameraMgr.instance.tCamMain.forward * 3f;
      } else {
        climbIcon.transform.position = currentActor.objClimbTarget.GetComponent<Collider>().ClosestPointOnBounds(currentActor.myTransform.position + Vector3.up * 1.75f);
      }
      climbIcon.gameObject.SetActive(true);
      climbIcon.setInfo("Climb");
    } else {
      climbIcon.gameObject.SetActive(false);
    }
  }

  protected void updateTarget() {
    // A locked target stays up to 7 s out of view; an unlocked one drops after 0.5 s.
    if (currentActor.actorTarget != null) {
      if (currentActor.actorTarget.isDead) {
        currentActor.actorTarget = null;
        if (!MyGameMgr.optionVirtualButtons) {
          currentActor.isAttacking = false;
        }
      }
      if (currentActor.actorTarget != null) {
        if (currentActor.isInView(currentActor.actorTarget)) {
          timeTargetVisible = Time.time;
        } else if (Time.time - timeTargetVisible > 7f) {
          currentActor.actorTarget = null;
        } else if (!targetLock && Time.time - timeTargetVisible > 0.5f) {
          currentActor.actorTarget = null;
        }
      }
    }
    // Runs after the expiry checks, so a dropped target can be replaced in the same frame, but
    // only by an enemy in view.
    if (currentActor.actorTarget == null) {
      findTarget(true);
    }
  }

  public void onDeath(GameActor actor) {
    clearAutoMove();
    if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride) {
      CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
    }
    StartCoroutine(runDeath());
  }

  /// <summary>
  /// Hides every GUI element, waits 2 seconds, then shows the game-over elements.
  /// </summary>
  IEnumerator runDeath() {
    SimpleGUI.instance.hideAllElements();
    yield return new WaitForSeconds(2f);
    SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME_OVER);
  }

  /// <summary>
  /// With false nothing changes; ascend and descend follow isSwimming only.
  /// </summary>
  public void updateGuiIcons(bool updateVisibilityNow) {
    if (updateVisibilityNow) {
      if (!MyGameMgr.optionVirtualButtons) {
        actionBtn.hide(true);
        stick.hide(true);
        btnDodge.hide(true);
      }
      if (currentActor.isSwimming) {
        btnAscend.show(true);
        btnDescend.show(true);
      } else {
        btnAscend.hide(true);
        btnDescend.hide(true);
      }
    }
  }

  /// <summary>
  /// Does nothing while a target exists. The search radius is maxAttackRange clamped to 4–25, so 2
  /// becomes 4 and 40 becomes 25.
  /// </summary>
  protected void findTarget(bool onlyIfInView) {
    if (currentActor.actorTarget != null) {
      return;
    }
    // 9999 lies beyond any distance inside the clamped range, so the first enemy found always
    // replaces it.
    float closestDistance = 9999f;
    GameActor closestActor = null;
    float range = Mathf.Clamp(currentActor.maxAttackRange, 4f, 25f);
    Collider[] colliders = Physics.OverlapSphere(currentActor.myTransform.position, range, MyGameMgr.layerMaskActor);
    for (int i = 0; i < colliders.Length; i++) {
      GameActor actor = colliders[i].gameObject.GetComponent<GameActor>();
      if (actor == null || actor.gameObject == currentActor.gameObject) {
        continue;
      }
      if (onlyIfInView && !currentActor.isInView(actor)) {
        continue;
      }
      if (currentActor.isEnemy(actor)) {
        // Distance from the actor to the collider's point nearest a spot one unit ahead of the
        // actor.
        float distance = Vector3.Distance(colliders[i].ClosestPointOnBounds(currentActor.myTransform.position + currentActor.myTransform.forward), currentActor.myTransform.position);
        if (distance < closestDistance) {
          closestDistance = distance;
          closestActor = actor;
        }
      }
    }
    if (closestActor != null) {
      currentActor.actorTarget = closestActor;
    }
  }

  /// <summary>
  /// Ignored while dead; None and Activate reach the unknown-command print.
  /// </summary>
  public void onPlayerCommand(PlayerCommand command, string sData1, string sData2, int nData, float fData) {
    if (currentActor.isDead) {
      return;
    }
    if (command == PlayerCommand.Dismount) {
      if (currentActor.isRiding) {
        currentActor.dismount(false);
      }
    } else if (command == PlayerCommand.Item) {
      ItemDef itemDef = ItemDefMgr.getItemDef(sData1);
      Inventory.EquipSlot slot = itemDef.slot;
      if (slot != Inventory.EquipSlot.None) {
        ItemInstance equipped = currentActor.inventory.getEquippedItem(slot);
        if (equipped != null && equipped.def.id == sData1) {
          currentActor.inventory.unequip(slot);
          updateGuiIcons(true);
          return;
        }
        ItemInstance item = currentActor.inventory.findItembyId(sData1);
        if (item != null) {
          currentActor.equipItem(item);
          if (item.def.isWeapon()) {
            currentActor.timeInCombat = Time.time + GameActor.COMBAT_TIME;
            currentActor.isCombatReady = true;
          }
        }
        updateGuiIcons(true);
      } else if (itemDef.hasTalentActivation()) {
        ItemInstance item = currentActor.inventory.findItembyId(itemDef.id);
        if (item != null) {
          currentActor.prepareTalentActivation(TalentDefMgr.getTalentDef(item.def.talentId).talentLevels[item.def.talentLevel], item.def.id);
          if (item.def.charges != -1) {
            currentActor.inventory.consumeItemInstance(item);
          }
        }
      }
    } else if (command == PlayerCommand.Attack) {
      currentActor.timeInCombat = Time.time + GameActor.COMBAT_TIME;
      currentActor.isCombatReady = true;
      readyActionWheel();
      clearAutoMove();
      // A fishing pole attacks with no target. With a weapon in hand, a missing or out-of-range
      // target is replaced by the nearest enemy, whether in view or not.
      if (currentActor.hasFishingPoleEquipped()) {
        currentActor.actorTarget = null;
        timeLastAttackAction = Time.time;
        currentActor.isAttacking = true;
      } else if (currentActor.gameModel.weaponInHand) {
        timeLastAttackAction = Time.time;
        if (currentActor.actorTarget != null) {
          float distance = currentActor.getDistance(currentActor.actorTarget);
          if (distance > currentActor.maxAttackRange) {
            currentActor.actorTarget = null;
            findTarget(false);
          }
        } else {
          findTarget(false);
        }
        // The attack starts only if the moveDir that updateVirtualStick last wrote is zero.
        if (currentActor.moveDir.magnitude == 0f) {
          currentActor.isAttacking = true;
          currentActor.faceTargetPos();
        }
      }
    } else if (command == PlayerCommand.Ability) {
      currentActor.prepareTalentActivation(currentActor.talentMgr.getCurrentTalentLevel(sData1));
    } else if (command == PlayerCommand.Dodge) {
      // Dodge order: dismount when riding, else climb when a climb target exists, else dodge when
      // the animator is action-ready.
      if (instance.currentActor.isRiding) {
        instance.currentActor.dismount(false);
      } else if (instance.currentActor.objClimbTarget != null) {
        instance.currentActor.climb();
      } else if (instance.currentActor.gameModel.animatorGameModel.isActionReadyState()) {
        checkForObstacle();
        instance.currentActor.dodge();
      }
    } else {
      print("Unknown action: " + command.ToString());
    }
  }

  /// <summary>
  /// True only when a ray at step-offset height hits within 0.5 units ahead and a ray one unit up
  /// does not; both rays overwrite hitInfo.
  /// </summary>
  protected bool checkForObstacle() {
    Vector3 origin = instance.currentActor.myTransform.position + Vector3.up * instance.currentActor.getCharacterController().stepOffset;
    if (Physics.Raycast(origin, instance.currentActor.myTransform.forward, out hitInfo, 0.5f, MyGameMgr.layerMaskWorld)) {
      origin = instance.currentActor.myTransform.position + Vector3.up;
      if (Physics.Raycast(origin, instance.currentActor.myTransform.forward, out hitInfo, 0.5f, MyGameMgr.layerMaskWorld)) {
        return false;
      }
      return true;
    }
    return false;
  }

  /// <summary>
  /// Clears actor direction, auto-move, stick and swipe input.
  /// </summary>
  public void stopMovement() {
    currentActor.moveDir = Vector3.zero;
    clearAutoMove();
    stick.forceReset();
    SwipeLook.instance.resetInputDeltas();
    SwipeLook.instance.resetSwipeTouches();
  }

  /// <summary>
  /// Cancels any move-to-position; the swipe is normalized, so only its direction matters.
  /// </summary>
  public void processAutoMove(Vector2 vSwipe) {
    autoMove = true;
    autoMoveToPos = false;
    dirAutoMove = vSwipe.normalized;
  }

  /// <summary>
  /// Ignored while climbing or dead. Outside cutscenes the highlight is shown at the destination;
  /// it is then tilted to the surface normal at its position when one is found.
  /// </summary>
  public void processAutoMoveToPosition(Vector3 posAutoMoveDest) {
    if (currentActor.isClimbing || currentActor.isDead) {
      return;
    }
    this.posAutoMoveDest = posAutoMoveDest;
    autoMove = false;
    autoMoveToPos = true;
    if (!CutScene.cutSceneIsRunning) {
      tMoveHilight.GetComponent<Renderer>().enabled = true;
      tMoveHilight.position = posAutoMoveDest;
    }
    Vector3 normal;
    if (MyGameMgr.getInstance().getWorldNormal(tMoveHilight.position, out normal)) {
      tMoveHilight.rotation = Quaternion.FromToRotation(Vector3.up, normal);
    } else {
      tMoveHilight.rotation = Quaternion.Euler(Vector3.up);
    }
  }

  /// <summary>
  /// Also hides the destination highlight.
  /// </summary>
  public void clearAutoMove() {
    autoMove = false;
    autoMoveToPos = false;
    tMoveHilight.GetComponent<Renderer>().enabled = false;
  }

  public void updateVirtualStick() {
    // moveDir starts at zero every frame, so branches that set nothing leave the actor still.
    currentActor.moveDir = Vector3.zero;
    if (stick == null) {
      return;
    }
    if (CutScene.cutSceneIsRunning) {
      stick.isGrabbed = false;
      stick.power = 0f;
    }
    if (autoMove) {
      movePower = 1f;
      calcMoveDir.x = dirAutoMove.x;
      calcMoveDir.y = dirAutoMove.y;
    } else {
      movePower = stick.power;
      calcMoveDir.x = stick.vDir.x;
      calcMoveDir.y = stick.vDir.y;
    }
    // Grabbing the stick cancels auto-move, but this frame still uses the values chosen above.
    if (stick.isGrabbed && (autoMove || autoMoveToPos)) {
      clearAutoMove();
    }

    // While sailing, horizontal input turns the ship 3 × x × power degrees per second, and the
    // actor gets no move direction.
    if (Galleon.isSailing && Galleon.tShip != null) {
      Vector3 angles = Galleon.tShip.eulerAngles;
      angles.y += Time.deltaTime * 3f * calcMoveDir.x * movePower;
      Galleon.tShip.eulerAngles = angles;
    } else if (autoMoveToPos) {
      // Moves toward the destination on the horizontal plane at full power until within 0.25
      // units, then ends auto-move.
      if (!currentActor.isAtPositionIgnoreY(posAutoMoveDest, 0.25f)) {
        movePower = 1f;
        currentActor.moveDir = posAutoMoveDest - currentActor.myTransform.position;
        currentActor.moveDir.y = 0f;
        currentActor.moveDir.Normalize();
      } else {
        clearAutoMove();
      }
    } else if (movePower < 0.1f) {
      currentActor.myTransform.position = currentActor.myTransform.position;
    } else {
      // Camera-relative: stick (0, 1) at power 0.5 gives a vector of length 0.5 along the camera's
      // forward, flattened to the ground.
      currentActor.moveDir = calcMoveDir.y * CameraMgr.instance.tCamMain.forward + calcMoveDir.x * CameraMgr.instance.tCamMain.right;
      currentActor.moveDir.y = 0f;
      currentActor.moveDir.Normalize();
      currentActor.moveDir *= movePower;
      if (currentActor.isClimbing) {
        currentActor.moveDir = Vector3.zero;
        movePower = 0f;
      }
    }
  }

  public Transform getCamControlTransform() {
    return tCamControl;
  }

  /// <summary>
  /// A new target restarts the visibility clock, so updateTarget's grace counts from now; losing
  /// the target releases targetLock.
  /// </summary>
  public void onActorTargetChanged(GameActor actor, GameActor actorTargetPrevious) {
    if (actor.actorTarget != null) {
      timeTargetVisible = Time.time;
    } else {
      targetLock = false;
    }
  }
}
