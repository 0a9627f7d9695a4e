/*
 * Extension methods on a humanoid Animator that plant the feet on colliders below them through
 * Unity's foot IK goals. Each overload casts a ray straight down from hip height at each foot
 * goal's horizontal position and moves that goal to the hit point, raised by an offset. The
 * toe-aware overloads then cast a second ray under the toe and turn the foot toward the ground
 * there. The overloads differ in how IK weights are chosen (fixed, per foot, from pivotWeight, or
 * from shared curves), in layer filtering and ray length, and in whether ankle-to-ground distances
 * are returned. The rays, hits and weight curves are all static, so every animator that calls in
 * shares and overwrites them; the IK setters used here belong inside the OnAnimatorIK callback.
 */
using System;
using UnityEngine;

public static class MFP
{
    /// <summary>
    /// L_Y and R_Y are the heel rays, rebuilt at the top of every overload before they are cast.
    /// </summary>
    private static UnityEngine.Ray L_Y;
    private static UnityEngine.Ray R_Y;
    /// <summary>
    /// L_Z and R_Z hold the toe rays only in the overloads that need no scratch tip transforms; the
    /// other overloads cast local toe rays instead.
    /// </summary>
    private static UnityEngine.Ray L_Z;
    private static UnityEngine.Ray R_Z;

    /// <summary>
    /// Hit results of the four casts. They are static, so the values written for one animator are
    /// what the next caller's code sees until it casts again; FootPlacementV2 reads LYH and RYH
    /// after both feet are done to build its return value.
    /// </summary>
    private static RaycastHit LYH;
    private static RaycastHit RYH;
    private static RaycastHit LZH;
    private static RaycastHit RZH;

    /// <summary>
    /// Simplest form: both feet get full position weight, rotation weight is not touched, every
    /// cast uses the default raycast layers at unlimited range, and each target is the hit raised
    /// by Offset. Passing Do as false returns before any weight or target is set.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float Offset)
    {
        if (Do == false) { return; }
        // Weights are set before the targets; a foot whose ray later misses still carries weight 1
        // but receives no new target from this call.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);

        // GetBoneTransform returns null on a non-humanoid avatar, and the hips position is read
        // right below, so the animator must use a humanoid rig.
        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        // The ray starts at hip height above the foot goal, not at the foot, so ground that sits
        // higher than the animated foot, such as a step, is still below the origin and can be hit;
        // the direction is straight down along negative y.
        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // With no distance or mask this cast checks the default raycast layers at unlimited range;
        // on a miss this foot gets no target at all.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH))
        {
            // Only y is raised: a hit at (2, 0.5, 3) with Offset 0.1 gives the target (2, 0.6, 3).
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + Offset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);

            // Cyan runs from the hips to the ray origin and green from the origin to the hit;
            // Debug.DrawLine shows in the editor's Scene view, and in the Game view only when
            // gizmos are on.
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);
        }
        // The right foot is cast and placed independently, so one foot can be planted while the
        // other misses and is left to the animation.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + Offset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);

            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);
        }
    }

    /// <summary>
    /// Toe-aware form with a single inverted blend: Weight 0 gives full IK and 1 gives none, so
    /// 0.25 sets position and rotation weight to 0.75 on both feet. L_Toe and R_Toe supply the
    /// points sampled by the toe rays. L_Tip and R_Tip are scratch transforms whose world position
    /// and rotation are overwritten on every hit to work out the foot rotation, so they should not
    /// be objects whose pose matters elsewhere.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset, float Weight, Transform L_Toe, Transform R_Toe, Transform L_Tip, Transform R_Tip)
    {
        if (Do == false) { return; }

        // Rotation weight is set here because this form also writes a rotation target; without it
        // the rotation computed below would have no effect.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f - Weight);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1f - Weight);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f - Weight);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1f - Weight);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        // Same heel rays as the simple form: each starts at hip height directly above its foot
        // goal.
        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Heel cast on the default layers at unlimited range; the whole toe step below runs only
        // when this heel ray hits.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            // The toe probe takes x and z from the toe bone but y from the foot goal just placed,
            // so it starts level with the heel target whatever height the toe has in the
            // animation.
            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            // Raising the start by twice HeelOffset keeps the probe above ground that rises
            // between heel and toe; with the foot goal at y 0.1 and HeelOffset 0.1 the toe ray
            // starts at y 0.3.
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            Ray Temp_LZ = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            // If the toe ray misses, the foot keeps the heel position set above but gets no
            // rotation target from this call.
            if (UnityEngine.Physics.Raycast(Temp_LZ, out LZH))
            {
                // The tip is moved onto the foot goal so that LookAt below measures the direction
                // from the foot goal to the toe point.
                L_Tip.position = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                L_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                L_Tip.rotation = Quaternion.FromToRotation(L_Tip.up, LYH.normal);
                // LookAt sets the tip's whole rotation: its forward axis points at the toe hit
                // raised by FeetOffset, with world up as the up hint.
                L_Tip.LookAt(FixToe_L);
                // Quaternion.Slerp clamps t to 0..1 and Time.time counts seconds since startup, so
                // after the first second this writes the tip's rotation itself; only during that
                // first second is it blended with the current goal rotation.
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), L_Tip.rotation, Time.time));

                // Cyan runs from the foot goal to the raised toe ray origin and green from there
                // to the toe hit.
                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // The right foot repeats the left's heel-then-toe sequence with R_Toe and R_Tip, using
        // RYH.normal for its own tip.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);
            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            // Right toe probe, built the same way: toe bone x and z, foot goal y.
            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            Ray Temp_RZ = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Without a right toe hit, R_Tip keeps its pose from the last frame it was updated.
            if (UnityEngine.Physics.Raycast(Temp_RZ, out RZH))
            {
                R_Tip.position = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                R_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                // The right tip's rotation is finished by LookAt on the next line, which points
                // its forward axis at the right toe hit.
                R_Tip.rotation = Quaternion.FromToRotation(R_Tip.up, RYH.normal);
                R_Tip.LookAt(FixToe_R);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), R_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }
    }

    /// <summary>
    /// Per-foot weights used directly rather than inverted: x drives the left foot and y the right,
    /// both for position and rotation, so Weight (1, 0.5) gives the left foot full weight and the
    /// right foot half. Apart from the weights, the steps match the single-weight toe form.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset, Vector2 Weight, Transform L_Toe, Transform R_Toe, Transform L_Tip, Transform R_Tip)
    {
        if (Do == false) { return; }

        // A zero component switches that foot's IK off entirely, though its rays are still cast
        // and its targets still written.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, Weight.x);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, Weight.x);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, Weight.y);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, Weight.y);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Heel cast on the default layers at unlimited range; the toe step depends on this hit.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            // The toe probe reads the foot goal height back after the SetIKPosition just above, so
            // it starts from the placed heel height.
            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            Ray Temp_LZ = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            // The toe cast also uses the default layers with no length limit, so it can reach
            // ground far below the foot.
            if (UnityEngine.Physics.Raycast(Temp_LZ, out LZH))
            {
                L_Tip.position = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                L_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                L_Tip.rotation = Quaternion.FromToRotation(L_Tip.up, LYH.normal);
                L_Tip.LookAt(FixToe_L);
                // The goal rotation is blended toward the tip rotation with Time.time as t; see
                // the clamping note for the single-weight toe form.
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), L_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // Right foot: same sequence, weighted by Weight.y.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);
            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            // Right toe probe: toe bone x and z at the placed foot goal height.
            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            Ray Temp_RZ = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // The right toe hit feeds FixToe_R, the point the right tip is turned to face.
            if (UnityEngine.Physics.Raycast(Temp_RZ, out RZH))
            {
                R_Tip.position = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                R_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                R_Tip.rotation = Quaternion.FromToRotation(R_Tip.up, RYH.normal);
                R_Tip.LookAt(FixToe_R);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), R_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }
    }

    /// <summary>
    /// Splits position and rotation weights, with x of each vector driving the left foot and y the
    /// right. PositionWeight (1, 1) with RotationWeight (0, 0), for example, plants both feet while
    /// leaving their rotation to the animation.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset, Vector2 PositionWeight, Vector2 RotationWeight, Transform L_Toe, Transform R_Toe, Transform L_Tip, Transform R_Tip)
    {
        if (Do == false) { return; }

        // Left foot position and rotation weights come from different vectors, so each can be
        // blended on its own.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, PositionWeight.x);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, RotationWeight.x);

        // Right foot reads the y components of both vectors.
        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, PositionWeight.y);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, RotationWeight.y);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Heel cast on the default layers at unlimited range, as in the other unmasked forms.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            Ray Temp_LZ = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            // The toe hit decides the direction the foot points; the heel normal used a line below
            // decides nothing once LookAt runs.
            if (UnityEngine.Physics.Raycast(Temp_LZ, out LZH))
            {
                L_Tip.position = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                L_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                L_Tip.rotation = Quaternion.FromToRotation(L_Tip.up, LYH.normal);
                L_Tip.LookAt(FixToe_L);
                // This rotation target is scaled by RotationWeight.x when the IK pass applies it.
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), L_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // Right foot follows, scaled by the y components.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);
            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            Ray Temp_RZ = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Right toe cast; a miss leaves only the right heel position in effect for this call.
            if (UnityEngine.Physics.Raycast(Temp_RZ, out RZH))
            {
                R_Tip.position = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                R_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                R_Tip.rotation = Quaternion.FromToRotation(R_Tip.up, RYH.normal);
                R_Tip.LookAt(FixToe_R);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), R_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }
    }

    /// <summary>
    /// Places the feet the same way as the split-weight form, then returns, for each foot, the
    /// distance from its ankle bone to its heel hit minus half of HeelOffset. Passing Do as false
    /// returns Vector2.zero without touching the animator.
    /// </summary>
    public static Vector2 FootPlacementV2(this Animator animator, bool Do, float HeelOffset, float FeetOffset, Vector2 PositionWeight, Vector2 RotationWeight, Transform L_Toe, Transform R_Toe, Transform L_Tip, Transform R_Tip)
    {
        if (Do == false) { return Vector2.zero; }

        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, PositionWeight.x);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, RotationWeight.x);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, PositionWeight.y);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, RotationWeight.y);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // The left heel hit stored here in LYH is read again at the end to measure the left
        // component of the return value.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            Ray Temp_LZ = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            if (UnityEngine.Physics.Raycast(Temp_LZ, out LZH))
            {
                L_Tip.position = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                L_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                L_Tip.rotation = Quaternion.FromToRotation(L_Tip.up, LYH.normal);
                L_Tip.LookAt(FixToe_L);
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), L_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // The right heel hit in RYH supplies the right component of the return value.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);
            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            Ray Temp_RZ = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            if (UnityEngine.Physics.Raycast(Temp_RZ, out RZH))
            {
                R_Tip.position = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                R_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                R_Tip.rotation = Quaternion.FromToRotation(R_Tip.up, RYH.normal);
                R_Tip.LookAt(FixToe_R);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), R_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }

        // The ankles are the humanoid LeftFoot and RightFoot bones, read after both feet are
        // processed.
        Transform LeftAnkle = animator.GetBoneTransform(HumanBodyBones.LeftFoot);
        Transform RightAnkle = animator.GetBoneTransform(HumanBodyBones.RightFoot);
        // Vector3.Distance is a straight-line length, not height alone: a left ankle 0.15 directly
        // above its hit with HeelOffset 0.1 gives 0.15 − 0.05 = 0.10 for x.
        return new Vector2(Vector3.Distance(LeftAnkle.position, LYH.point) - HeelOffset / 2, Vector3.Distance(RightAnkle.position, RYH.point) - HeelOffset / 2);
    }

    /// <summary>
    /// Masked form of the simplest overload: full position weight on both feet and a target Offset
    /// above the first hit on the layers in Mask.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float Offset, LayerMask Mask)
    {
        if (Do == false) { return; }
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Mask.value passes the layer bits as the int Raycast takes, and Mathf.Infinity keeps the
        // ray unbounded, so only the filtering differs from the unmasked form.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + Offset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);

            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);
        }
        // Right heel cast with the same mask; colliders on other layers are passed through as if
        // absent.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + Offset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);

            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);
        }
    }

    /// <summary>
    /// Single-weight toe form with an int layer mask and a 2-unit length on both heel and toe
    /// casts. Heel rays start at hip height, so ground more than 2 units below the hips is not hit
    /// and that foot gets no target.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset, float Weight, Transform L_Toe, Transform R_Toe, Transform L_Tip, Transform R_Tip, int layerMask)
    {
        if (Do == false) { return; }

        // As in the unmasked single-weight form, Weight 0 means full IK: Weight 0.4 gives 0.6 on
        // both feet.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f - Weight);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1f - Weight);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f - Weight);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1f - Weight);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // For a character whose hips stand 1 unit above flat ground, this ray hits at distance 1,
        // well inside the 2-unit limit.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH, 2f, layerMask))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            Ray Temp_LZ = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            // The toe ray also stops 2 units from its start, which sits twice HeelOffset above the
            // foot goal, so it reaches 2 − 2·HeelOffset below the goal.
            if (UnityEngine.Physics.Raycast(Temp_LZ, out LZH, 2f, layerMask))
            {
                L_Tip.position = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                L_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                L_Tip.rotation = Quaternion.FromToRotation(L_Tip.up, LYH.normal);
                L_Tip.LookAt(FixToe_L);
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), L_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // Right heel cast under the same 2-unit limit and layer mask.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH, 2f, layerMask))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);
            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            Ray Temp_RZ = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Right toe cast with the same limit; a miss skips the right foot's rotation.
            if (UnityEngine.Physics.Raycast(Temp_RZ, out RZH, 2f, layerMask))
            {
                R_Tip.position = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                R_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                R_Tip.rotation = Quaternion.FromToRotation(R_Tip.up, RYH.normal);
                R_Tip.LookAt(FixToe_R);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), R_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }
    }

    /// <summary>
    /// Per-foot Vector2 weights as in the unmasked variant, with heel and toe rays both filtered by
    /// Mask at unlimited range.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset, Vector2 Weight, Transform L_Toe, Transform R_Toe, Transform L_Tip, Transform R_Tip, LayerMask Mask)
    {
        if (Do == false) { return; }

        // Weight.x drives both position and rotation of the left foot.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, Weight.x);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, Weight.x);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, Weight.y);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, Weight.y);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Heel cast limited to Mask; the toe step below is entered only on a hit.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            Ray Temp_LZ = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            // The toe ray uses the same mask as the heel, so ground under the toe on a layer
            // outside Mask is never considered.
            if (UnityEngine.Physics.Raycast(Temp_LZ, out LZH, Mathf.Infinity, Mask.value))
            {
                L_Tip.position = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                L_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                L_Tip.rotation = Quaternion.FromToRotation(L_Tip.up, LYH.normal);
                L_Tip.LookAt(FixToe_L);
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), L_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // Right foot uses Weight.y and the same masked casts.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);
            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            Ray Temp_RZ = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Masked right toe cast feeding the right tip's look target.
            if (UnityEngine.Physics.Raycast(Temp_RZ, out RZH, Mathf.Infinity, Mask.value))
            {
                R_Tip.position = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                R_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                R_Tip.rotation = Quaternion.FromToRotation(R_Tip.up, RYH.normal);
                R_Tip.LookAt(FixToe_R);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), R_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }
    }

    /// <summary>
    /// Masked form of the split position and rotation overload; every one of its four casts uses
    /// Mask at unlimited range.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset, Vector2 PositionWeight, Vector2 RotationWeight, Transform L_Toe, Transform R_Toe, Transform L_Tip, Transform R_Tip, LayerMask Mask)
    {
        if (Do == false) { return; }

        // PositionWeight.x and RotationWeight.x scale the left foot's position and rotation
        // targets separately.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, PositionWeight.x);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, RotationWeight.x);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, PositionWeight.y);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, RotationWeight.y);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Masked left heel cast at unlimited range.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            Ray Temp_LZ = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            // Masked left toe cast; its hit, raised by FeetOffset, becomes the point the left tip
            // faces.
            if (UnityEngine.Physics.Raycast(Temp_LZ, out LZH, Mathf.Infinity, Mask.value))
            {
                L_Tip.position = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                L_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                L_Tip.rotation = Quaternion.FromToRotation(L_Tip.up, LYH.normal);
                L_Tip.LookAt(FixToe_L);
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), L_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // Right foot mirrors the left with the y components.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);
            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            Ray Temp_RZ = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Masked right toe cast.
            if (UnityEngine.Physics.Raycast(Temp_RZ, out RZH, Mathf.Infinity, Mask.value))
            {
                R_Tip.position = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                R_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                R_Tip.rotation = Quaternion.FromToRotation(R_Tip.up, RYH.normal);
                R_Tip.LookAt(FixToe_R);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), R_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }
    }

    /// <summary>
    /// Weights come from pivotWeight instead of parameters, and the foot rotation is built directly
    /// with SetLookRotation, so the method needs the toe transforms but no scratch tip transforms.
    /// Its toe rays are stored in the shared L_Z and R_Z fields.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset, Transform L_Toe, Transform R_Toe, LayerMask Mask)
    {
        if (Do == false) { return; }

        // pivotWeight below 0.51 turns the left foot fully on and above 0.49 turns the right on:
        // at 0.3 only the left is placed, at 0.7 only the right, and between 0.49 and 0.51 both
        // are, so no value leaves both feet without weight.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, animator.pivotWeight < 0.51f ? 1f : 0f);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, animator.pivotWeight < 0.51f ? 1f : 0f);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, animator.pivotWeight > 0.49f ? 1f : 0f);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, animator.pivotWeight > 0.49f ? 1f : 0f);

        // Requires a humanoid rig, as the hips bone is read at once.
        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Masked left heel cast at unlimited range.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);

            // If the animated ankle bone sits below the target height, position weight is forced
            // to 1 even when pivotWeight switched this foot off, so a foot whose heel ray hit is
            // pulled up rather than left under the ground: with target y 0.1 and ankle y 0.04 the
            // foot is raised.
            if (animator.GetBoneTransform(HumanBodyBones.LeftFoot).position.y < Temp_L.y)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
            }

            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            // Toe probe from the toe bone's x and z at the foot goal height, as in the other
            // toe-aware forms.
            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            // Stored in the static L_Z rather than a local, so it is shared across calls.
            L_Z = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            if (UnityEngine.Physics.Raycast(L_Z, out LZH, Mathf.Infinity, Mask.value))
            {
                // The foot goal position read back here is the start of the look direction toward
                // the toe.
                Vector3 Temp_P_L = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                Quaternion TempR_L = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                // SetLookRotation makes forward the heel-to-toe direction and up as close to the
                // ground normal under the heel as that forward allows, so the foot pitches with
                // the slope between heel and toe and rolls with the surface tilt.
                TempR_L.SetLookRotation(FixToe_L - Temp_P_L, LYH.normal);
                // Because Slerp clamps t and Time.time is above 1 after the first second, this
                // normally writes TempR_L unchanged.
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), TempR_L, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // Right foot: same masked heel cast and ankle check, weighted from pivotWeight.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);

            // The right ankle check can also force weight 1 when pivotWeight is at or below 0.49.
            if (animator.GetBoneTransform(HumanBodyBones.RightFoot).position.y < Temp_R.y)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);
            }

            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            // Right toe probe at the right toe bone's x and z.
            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            // Right toe ray kept in the static R_Z field.
            R_Z = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Masked right toe cast at unlimited range.
            if (UnityEngine.Physics.Raycast(R_Z, out RZH, Mathf.Infinity, Mask.value))
            {
                Vector3 Temp_P_R = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                Quaternion TempR_R = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                // The right foot's up hint is the normal under the right heel.
                TempR_R.SetLookRotation(FixToe_R - Temp_P_R, RYH.normal);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), TempR_R, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }
    }

    /// <summary>
    /// Masked counterpart of the other FootPlacementV2: the same split weights and scratch-tip
    /// rotation, all four casts filtered by Mask at unlimited range, and the same ankle-to-hit
    /// distances returned.
    /// </summary>
    public static Vector2 FootPlacementV2(this Animator animator, bool Do, float HeelOffset, float FeetOffset, Vector2 PositionWeight, Vector2 RotationWeight, Transform L_Toe, Transform R_Toe, Transform L_Tip, Transform R_Tip, LayerMask Mask)
    {
        if (Do == false) { return Vector2.zero; }

        // Left weights from the x components, right from the y components.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, PositionWeight.x);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, RotationWeight.x);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, PositionWeight.y);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, RotationWeight.y);

        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // The left heel hit written here is measured against the left ankle when the method
        // returns.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);
            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 FixTemp_L = new Vector3(NewTemp_L.x, NewTemp_L.y + (HeelOffset * 2.0f), NewTemp_L.z);
            Ray Temp_LZ = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));


            // Masked left toe cast; a miss leaves only the heel position in effect.
            if (UnityEngine.Physics.Raycast(Temp_LZ, out LZH, Mathf.Infinity, Mask.value))
            {
                L_Tip.position = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                L_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                L_Tip.rotation = Quaternion.FromToRotation(L_Tip.up, LYH.normal);
                L_Tip.LookAt(FixToe_L);
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.LeftFoot), L_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // The right heel hit written here is measured against the right ankle when the method
        // returns.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);
            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 FixTemp_R = new Vector3(NewTemp_R.x, NewTemp_R.y + (HeelOffset * 2.0f), NewTemp_R.z);
            Ray Temp_RZ = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Masked right toe cast.
            if (UnityEngine.Physics.Raycast(Temp_RZ, out RZH, Mathf.Infinity, Mask.value))
            {
                R_Tip.position = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                R_Tip.rotation = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                R_Tip.rotation = Quaternion.FromToRotation(R_Tip.up, RYH.normal);
                R_Tip.LookAt(FixToe_R);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, Quaternion.Slerp(animator.GetIKRotation(AvatarIKGoal.RightFoot), R_Tip.rotation, Time.time));

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }

        // Ankle bones are looked up only after both feet are placed.
        Transform LeftAnkle = animator.GetBoneTransform(HumanBodyBones.LeftFoot);
        Transform RightAnkle = animator.GetBoneTransform(HumanBodyBones.RightFoot);
        // Right ankle 0.3 from its hit with HeelOffset 0.2 gives y = 0.3 − 0.1 = 0.2; both
        // components use the static hit fields filled by this call's heel casts.
        return new Vector2(Vector3.Distance(LeftAnkle.position, LYH.point) - HeelOffset / 2, Vector3.Distance(RightAnkle.position, RYH.point) - HeelOffset / 2);
    }

    /// <summary>
    /// Curves that map pivotWeight to each foot's position weight. They are static and shared by
    /// every animator; the curve-driven overloads rebuild both whenever either is null, so custom
    /// curves must be set on both sides before the first such call.
    /// </summary>
    public static AnimationCurve L_Weight { get; set; }
    public static AnimationCurve R_Weight { get; set; }

    /// <summary>
    /// Curve-driven form: position weights come from L_Weight and R_Weight, the toe bones come from
    /// the rig, casts use the default layers at unlimited range, and rotation is kept only while
    /// the current base-layer clip is an idle clip.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset)
    {
        if (Do == false) { return; }

        // Turns off the animator's automatic foot stabilization during transitions and blending;
        // it stays off after this returns.
        animator.stabilizeFeet = false;



        if (L_Weight == null || R_Weight == null)
        {
            // The default curves cross at pivotWeight 0.5, where both give 0.6, with the left
            // falling and the right rising across 0..1; their keys sit at −0.1 and 1.1, so
            // pivotWeight values of 0 and 1 fall inside the curves rather than on their end keys.
            L_Weight = new AnimationCurve(new Keyframe(-0.10f, 1.10f), new Keyframe(1.10f, 0.10f));
            R_Weight = new AnimationCurve(new Keyframe(-0.10f, 0.10f), new Keyframe(1.10f, 1.10f));
        }

        // pivotWeight is 0 when the body pivots on the left foot and 1 on the right, so these
        // curves give the more weight to whichever foot bears the pivot.
        float L = L_Weight.Evaluate(animator.pivotWeight);
        float R = R_Weight.Evaluate(animator.pivotWeight);

        // These weights can still be raised to 1 below when an ankle sits under its target.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, L);
        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, R);

        // Rotation weight starts at 1 and is dropped to 0 at the end unless an idle clip is
        // playing.
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);



        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);
        // These replace the toe transforms taken as parameters in other overloads.
        Transform L_Toe = animator.GetBoneTransform(HumanBodyBones.LeftToes);
        Transform R_Toe = animator.GetBoneTransform(HumanBodyBones.RightToes);


        // Heel rays from hip height, as in every overload.
        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Left heel cast on the default layers at unlimited range.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);

            // Same ankle-below-target check as the pivot-switched form; with the default curves a
            // left weight of about 0.6 at a mid pivot becomes 1 here if the ankle is under the
            // target.
            if (animator.GetBoneTransform(HumanBodyBones.LeftFoot).position.y < Temp_L.y)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
            }

            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 Temp_n_L = new Vector3(NewTemp_L.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, NewTemp_L.z);
            Vector3 FixTemp_L = new Vector3(Temp_n_L.x, Temp_n_L.y + (HeelOffset * 2.0f), Temp_n_L.z);
            // Toe ray from the toe bone's x and z, twice HeelOffset above the foot goal, stored in
            // the shared L_Z.
            L_Z = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));

            // Unmasked toe cast at unlimited range.
            if (UnityEngine.Physics.Raycast(L_Z, out LZH))
            {

                Vector3 Temp_P_L = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                Quaternion TempR_L = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                // Forward runs from the foot goal to the raised toe hit, with the heel's ground
                // normal as the up hint.
                TempR_L.SetLookRotation(FixToe_L - Temp_P_L, LYH.normal);
                // Written directly with no Slerp, unlike the parameter-weighted forms.
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, TempR_L);

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // Right foot: same cast, ankle check and toe step.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);

            // Forces right position weight to 1 when the right ankle bone is below its target.
            if (animator.GetBoneTransform(HumanBodyBones.RightFoot).position.y < Temp_R.y)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);
            }

            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 Temp_n_R = new Vector3(NewTemp_R.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, NewTemp_R.z);
            Vector3 FixTemp_R = new Vector3(Temp_n_R.x, Temp_n_R.y + (HeelOffset * 2.0f), Temp_n_R.z);
            // Right toe ray stored in the shared R_Z.
            R_Z = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Unmasked right toe cast.
            if (UnityEngine.Physics.Raycast(R_Z, out RZH))
            {
                Vector3 Temp_P_R = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                Quaternion TempR_R = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                TempR_R.SetLookRotation(FixToe_R - Temp_P_R, RYH.normal);
                // The right rotation target is written directly, with no blending.
                animator.SetIKRotation(AvatarIKGoal.RightFoot, TempR_R);

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }

        // Clips playing in the current state of layer 0, the base layer; the length check guards
        // the index on the next line.
        AnimatorClipInfo[] CurrentClipInfo = animator.GetCurrentAnimatorClipInfo(0);
        // The name test is case-insensitive through ToLower: a first clip named "Idle_Breath"
        // keeps rotation weight 1, while "Walk" or no clip at all drops both feet to 0, so the
        // rotations set above apply only while idling.
        if (CurrentClipInfo.Length == 0 || CurrentClipInfo[ 0 ].clip.name.ToLower().Contains("idle") == false)
        {
            animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0f);
            animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0f);
        }
    }

    /// <summary>
    /// Masked twin of the curve-driven form: the same weights, stabilization and idle check, with
    /// all four rays filtered by Mask at unlimited range.
    /// </summary>
    public static void FootPlacement(this Animator animator, bool Do, float HeelOffset, float FeetOffset, LayerMask Mask)
    {
        if (Do == false) { return; }

        // Foot stabilization is turned off here as in the unmasked curve form.
        animator.stabilizeFeet = false;


        // If either curve is null, both are replaced, including one set earlier through
        // FP_LeftCurve or FP_RightCurve.
        if (L_Weight == null || R_Weight == null)
        {
            L_Weight = new AnimationCurve(new Keyframe(-0.10f, 1.10f), new Keyframe(1.10f, 0.10f));
            R_Weight = new AnimationCurve(new Keyframe(-0.10f, 0.10f), new Keyframe(1.10f, 1.10f));
        }

        // Both curves are evaluated at the same pivotWeight; at 0.5 the defaults give 0.6 each.
        float L = L_Weight.Evaluate(animator.pivotWeight);
        float R = R_Weight.Evaluate(animator.pivotWeight);

        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, L);
        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, R);

        // Rotation weight starts at 1 and the idle check at the end may reset it.
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);


        Transform HipPoint = animator.GetBoneTransform(HumanBodyBones.Hips);
        // GetBoneTransform returns null for toes not mapped on the avatar, and the toe position is
        // read further down, so the rig needs mapped toe bones.
        Transform L_Toe = animator.GetBoneTransform(HumanBodyBones.LeftToes);
        Transform R_Toe = animator.GetBoneTransform(HumanBodyBones.RightToes);

        L_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.LeftFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.LeftFoot).z), new Vector3(0f, -1f, 0f));
        R_Y = new UnityEngine.Ray(new Vector3(animator.GetIKPosition(AvatarIKGoal.RightFoot).x, HipPoint.position.y,
                                     animator.GetIKPosition(AvatarIKGoal.RightFoot).z), new Vector3(0f, -1f, 0f));

        // Masked left heel cast at unlimited range.
        if (UnityEngine.Physics.Raycast(L_Y, out LYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_L = new Vector3(LYH.point.x, LYH.point.y + HeelOffset, LYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.LeftFoot, Temp_L);

            // A hit foot whose ankle sits below its target gets full position weight whatever the
            // curve gave.
            if (animator.GetBoneTransform(HumanBodyBones.LeftFoot).position.y < Temp_L.y)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
            }

            Debug.DrawLine(HipPoint.position, L_Y.origin, Color.cyan);
            Debug.DrawLine(L_Y.origin, LYH.point, Color.green);


            Vector3 NewTemp_L = new Vector3(L_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, L_Toe.position.z);
            Vector3 Temp_n_L = new Vector3(NewTemp_L.x, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, NewTemp_L.z);
            Vector3 FixTemp_L = new Vector3(Temp_n_L.x, Temp_n_L.y + (HeelOffset * 2.0f), Temp_n_L.z);
            L_Z = new UnityEngine.Ray(FixTemp_L, new Vector3(0f, -1f, 0f));

            // Masked left toe cast.
            if (UnityEngine.Physics.Raycast(L_Z, out LZH, Mathf.Infinity, Mask.value))
            {

                Vector3 Temp_P_L = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
                Quaternion TempR_L = animator.GetIKRotation(AvatarIKGoal.LeftFoot);

                Vector3 FixToe_L = new Vector3(LZH.point.x, LZH.point.y + FeetOffset, LZH.point.z);
                // Look rotation from the foot goal toward the raised toe hit, with the heel's
                // surface normal as up.
                TempR_L.SetLookRotation(FixToe_L - Temp_P_L, LYH.normal);
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, TempR_L);

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.LeftFoot), FixTemp_L, Color.cyan);
                Debug.DrawLine(FixTemp_L, LZH.point, Color.green);
            }
        }
        // Right foot under the same mask.
        if (UnityEngine.Physics.Raycast(R_Y, out RYH, Mathf.Infinity, Mask.value))
        {
            Vector3 Temp_R = new Vector3(RYH.point.x, RYH.point.y + HeelOffset, RYH.point.z);
            animator.SetIKPosition(AvatarIKGoal.RightFoot, Temp_R);

            if (animator.GetBoneTransform(HumanBodyBones.RightFoot).position.y < Temp_R.y)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);
            }

            Debug.DrawLine(HipPoint.position, R_Y.origin, Color.cyan);
            Debug.DrawLine(R_Y.origin, RYH.point, Color.green);


            Vector3 NewTemp_R = new Vector3(R_Toe.position.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, R_Toe.position.z);
            Vector3 Temp_n_R = new Vector3(NewTemp_R.x, animator.GetIKPosition(AvatarIKGoal.RightFoot).y, NewTemp_R.z);
            Vector3 FixTemp_R = new Vector3(Temp_n_R.x, Temp_n_R.y + (HeelOffset * 2.0f), Temp_n_R.z);
            R_Z = new UnityEngine.Ray(FixTemp_R, new Vector3(0f, -1f, 0f));


            // Masked right toe cast.
            if (UnityEngine.Physics.Raycast(R_Z, out RZH, Mathf.Infinity, Mask.value))
            {
                Vector3 Temp_P_R = animator.GetIKPosition(AvatarIKGoal.RightFoot);
                Quaternion TempR_R = animator.GetIKRotation(AvatarIKGoal.RightFoot);

                Vector3 FixToe_R = new Vector3(RZH.point.x, RZH.point.y + FeetOffset, RZH.point.z);
                TempR_R.SetLookRotation(FixToe_R - Temp_P_R, RYH.normal);
                // Right rotation target written directly, without Slerp.
                animator.SetIKRotation(AvatarIKGoal.RightFoot, TempR_R);

                Debug.DrawLine(animator.GetIKPosition(AvatarIKGoal.RightFoot), FixTemp_R, Color.cyan);
                Debug.DrawLine(FixTemp_R, RZH.point, Color.green);
            }
        }

        // This check runs after the rotation weights were set to 1, so for non-idle clips the zero
        // here is the weight in effect; moving it before that setup would let the setup restore 1.
        AnimatorClipInfo[] CurrentClipInfo = animator.GetCurrentAnimatorClipInfo(0);
        if (CurrentClipInfo.Length == 0 || CurrentClipInfo[ 0 ].clip.name.ToLower().Contains("idle") == false)
        {
            // Only rotation weights are zeroed; the position weights and targets set above still
            // apply.
            animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0f);
            animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0f);
        }
    }

    /// <summary>
    /// Replaces the shared left curve for every animator; the animator argument only gives the
    /// extension-method syntax. If R_Weight is still null at the next curve-driven call, both
    /// curves, this one included, are replaced by the defaults.
    /// </summary>
    public static void FP_LeftCurve(this Animator animator, AnimationCurve Value)
    {
        L_Weight = Value;
    }
    /// <summary>
    /// Right-side counterpart; set it together with FP_LeftCurve before the first curve-driven call
    /// so that neither is overwritten by the defaults.
    /// </summary>
    public static void FP_RightCurve(this Animator animator, AnimationCurve Value)
    {
        R_Weight = Value;
    }
}
