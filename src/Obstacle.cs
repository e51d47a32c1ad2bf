/*
 * Places an obstacle across a lane from x = -2.5 to 2.5 and, for moving patterns, sweeps it
 * between two bounds each frame. SetPattern goes through ResetToOriginalPos first. It then either
 * offsets x once, or fills move, speed, moveDirection and the leftPos/rightPos bounds. Update
 * reads those fields to translate the object, reverse it at a bound and spin an optional second
 * transform in step.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Lane half-width. The fixed offsets in SetPattern are thirds of it: 2.5 / 3 = 0.8333 and 2 ×
    /// 2.5 / 3 = 1.6667.
    /// </summary>
    private const float minX = -2.5f;
    private const float maxX = 2.5f;

    public enum Type
    {
        kNone = 0,
        type1 = 1,
        type2,
        type3,
        type4,
        type5,
        type6,
        type7,
        type8,
        type9,
        type10,
        type11,
        type12,
        type13,
        type14,
        type15
    }

    public Type type = Type.type1;

    public bool move;

    public float speed = 1.0f;

    /// <summary>
    /// +1 heads toward rightPos. The bound check in Update treats any other value as leftward,
    /// while the translation still scales by it.
    /// </summary>
    public int moveDirection = 1;

    /// <summary>
    /// Only the x of each bound is read, and Update compares it with the object's world x.
    /// </summary>
    public Vector3 leftPos;
    public Vector3 rightPos;

    Transform lTransform;


    public bool rotate;
    public Transform rotateTrans;

    /// <summary>
    /// Scaled by speed, deltaTime, moveDirection and directionMultiplier, so the spin reverses
    /// whenever the sweep reverses.
    /// </summary>
    public Vector3 eulerRotation = new Vector3(0.0f, 1.0f, 0.0f);

    public int directionMultiplier = 1;

    void Awake()
    {
        lTransform = transform;
    }

    /// <summary>
    /// Puts world x back to 0 and restores the motion defaults (stopped, rightward, speed 1). y and
    /// z keep their values.
    /// </summary>
    public void ResetToOriginalPos()
    {
        Vector3 pos = transform.position;
        pos.x = 0;
        transform.position = pos;
        move = false;
        moveDirection = 1;
        speed = 1.0f;
    }

    void Update()
    {
        if (move)
        {
            // Translate moves along the object's local right axis. For example, speed 3 at 60
            // frames per second moves 3 × 1/60 = 0.05 units per frame, so a full -2.5 to 2.5 sweep
            // takes about 1.7 s.
            lTransform.Translate(Vector3.right * speed * moveDirection * Time.deltaTime);
            if (rotate && (rotateTrans != null))
            {
                rotateTrans.rotation = rotateTrans.rotation * Quaternion.EulerAngles(eulerRotation * speed * Time.deltaTime * moveDirection * directionMultiplier);
            }
            // Direction flips only after the position reaches or passes a bound, so the object can
            // overshoot by up to one frame's step before turning back.
            if (moveDirection == 1)
            {
                if (lTransform.position.x >= rightPos.x)
                {
                    moveDirection = -1;
                }
            }
            else
            {
                if (lTransform.position.x <= leftPos.x)
                {
                    moveDirection = 1;
                }
            }
        }
    }

    /// <summary>
    /// Each call starts from the reset state, so no pattern inherits motion from the previous one.
    /// Pattern 0 and any number outside 1–32 leave the obstacle stopped at x = 0.
    /// </summary>
    public void SetPattern(int pattern)
    {
        ResetToOriginalPos();
        Vector3 pos = transform.position;
        switch (pattern) {
            case 0:// none



                break;
            case 1:// left
                pos.x += Random.Range(minX, 0.0f);
                transform.position = pos;
                break;
            case 2:// right
                pos.x += Random.Range(0.0f, maxX);
                transform.position = pos;
                break;
            case 3:// center - 1/3
                pos.x += -0.83333333f;
                transform.position = pos;
                break;
            case 4:// center + 1/3
                pos.x += 0.83333333f;
                transform.position = pos;
                break;
            case 5:// center - 2/3
                pos.x += -1.66666666f;
                transform.position = pos;
                break;
            case 6:// center + 2/3
                pos.x += 1.66666666f;
                transform.position = pos;
                break;
            case 7:// left
                pos.x += minX;
                transform.position = pos;
                break;
            case 8:// right
                pos.x += maxX;
                transform.position = pos;
                break;
            case 9:
            case 13:
            case 17:
            case 21:
            case 25:
            case 29://left & horizontal left to right
                // Patterns 9–32 form six speed tiers of four motion types each. The speed equals
                // the tier, (pattern - 9) / 4 + 1; for example, pattern 17 gives 8 / 4 + 1 = 3.
                move = true;
                moveDirection = 1;
                if (pattern == 9) speed = 1.0f;
                else if (pattern == 13) speed = 2.0f;
                else if (pattern == 17) speed = 3.0f;
                else if (pattern == 21) speed = 4.0f;
                else if (pattern == 25) speed = 5.0f;
                else if (pattern == 29) speed = 6.0f;
                leftPos = transform.localPosition;
                leftPos.x = minX;
                rightPos = transform.localPosition;
                rightPos.x = maxX;
                transform.localPosition = leftPos;
                break;
            case 10:
            case 14:
            case 18:
            case 22:
            case 26:
            case 30://left & horizontal right to left
                move = true;
                moveDirection = -1;
                if (pattern == 10) speed = 1.0f;
                else if (pattern == 14) speed = 2.0f;
                else if (pattern == 18) speed = 3.0f;
                else if (pattern == 22) speed = 4.0f;
                else if (pattern == 26) speed = 5.0f;
                else if (pattern == 30) speed = 6.0f;
                leftPos = transform.localPosition;
                leftPos.x = minX;
                rightPos = transform.localPosition;
                rightPos.x = maxX;
                // Starts at the right bound heading left, so the first reversal happens at x =
                // -2.5.
                transform.localPosition = rightPos;
                break;
            case 11:
            case 15:
            case 19:
            case 23:
            case 27:
            case 31://left & horizontal left to center
                move = true;
                moveDirection = 1;
                if (pattern == 11) speed = 1.0f;
                else if (pattern == 15) speed = 2.0f;
                else if (pattern == 19) speed = 3.0f;
                else if (pattern == 23) speed = 4.0f;
                else if (pattern == 27) speed = 5.0f;
                else if (pattern == 31) speed = 6.0f;
                leftPos = transform.localPosition;
                leftPos.x = minX;
                rightPos = transform.localPosition;
                // The right bound stops a third of the half-width past center, so this sweep
                // covers -2.5 to 0.8333.
                rightPos.x = 0.83333333f;
                transform.localPosition = leftPos;
                break;
            case 12:
            case 16:
            case 20:
            case 24:
            case 28:
            case 32://right & horizontal right to center
                move = true;
                moveDirection = -1;
                if (pattern == 12) speed = 1.0f;
                else if (pattern == 16) speed = 2.0f;
                else if (pattern == 20) speed = 3.0f;
                else if (pattern == 24) speed = 4.0f;
                else if (pattern == 28) speed = 5.0f;
                else if (pattern == 32) speed = 6.0f;
                leftPos = transform.localPosition;
                // Mirror of the previous group: the sweep covers -0.8333 to 2.5 and starts on the
                // right.
                leftPos.x = -0.83333333f;
                rightPos = transform.localPosition;
                rightPos.x = maxX;
                transform.localPosition = rightPos;
                break;
        }
    }
}
