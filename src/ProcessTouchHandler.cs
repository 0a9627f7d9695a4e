using UnityEngine;

/// <summary>
/// Receives one touch from InputHandler (SwipeShowActions.ProcessTouch).
/// </summary>
public delegate void ProcessTouchHandler(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta, float pressure, float maxPressure);
