/*
 * Moves and scales the battle view's root transform each frame to combine zoom, camera follow and
 * screen shake, all in virtual-screen units. Setup calls go first: Initialize, then SetRoot. After
 * that, setters such as ZoomReset, the zoom settings, SetFollowTo, SetTargetFollowRoot and
 * SetScreenShake only change target values and start timers. Update does the work: it eases zoom
 * and follow toward their targets, adds a decaying shake on top, clamps the result to the field,
 * and writes the inverse scale and the negated position to root.
 */
using UnityEngine;
using System;

public class BattleScreenManager : RoutineManagerBase
{
    const float cZoomTime = 0.5f;
    float zoomTime;
    float zoomScale = 1.0f;
    float zoomScaleInv = 1.0f;
    float zoomLastScale = 1.0f;
    float zoomBase = 1.0f;
    float zoomFarMax = 0.0f;
    /// <summary>
    /// Reciprocal of the 0.5 s ease: each timer starts at 1, and subtracting deltaTime times 2
    /// empties it in half a second.
    /// </summary>
    const float cZoomTimeInv = 2.0f;

    Vector2 shakeScalar = new Vector2(0, 0);
    Vector2 shakeSpeed = new Vector2(1, 1);
    float shakeTime;
    /// <summary>
    /// Chosen so the shake timer, which runs from 1 to 0, lasts the requested number of seconds.
    /// </summary>
    float shakeTimeInverse = 1.0f;

    const float cFollowTime = 0.5f;
    float followTime;
    const float cFollowTimeInv = 2.0f;

    const float cMapHeight = 1050f;
    const float cFieldWidth = 750f;
    const float cFieldHeight = 1140f;

    /// <summary>
    /// Half-extent of the area the view may pan over; Initialize sets it to 750 * 0.5 * 1.75 =
    /// 656.25.
    /// </summary>
    float AreaWH = 0.0f;

    Transform root;
    Transform zoomRoot;

    float offset = 0.0f;
    float subOffset = 0.0f;
    float rootY = 0.0f;
    Vector2 field = Vector2.zero;

    Transform followRoot;
    Vector2 followPoint = Vector2.zero;
    Vector2 followTo = Vector2.zero;
    Vector2 followLastPoint = Vector2.zero;
    Vector2 followBase = Vector2.zero;

    /// <summary>
    /// Dirty flag that lets Update skip rewriting root when nothing changed; it is cleared after
    /// each write.
    /// </summary>
    bool update = true;

    public BattleScreenManager() { }

    // ------------------------------------------------------------------------------
    //
    //      Base
    //
    // ------------------------------------------------------------------------------

    public void Initialize()
    {
        float width = cFieldWidth;
        float height = cFieldHeight;
        AreaWH = cFieldWidth * 0.5f * 1.75f;

        // With the constants, 1050 / 1140 * 1.25 ≈ 1.151, the largest zoomScale Update allows,
        // meaning the farthest zoom-out.
        zoomFarMax = cMapHeight / height * 1.25f;
        rootY = (SystemConfig.virtualScreenHeight - cMapHeight) * 0.5f;
        // Comes to (1050 - 1140) * 0.5 = -45, which shifts the vertical clamp band in Update
        // through offset.
        subOffset = (cMapHeight - height) * 0.5f;

        field.x = width * 0.5f;
        field.y = height * 0.5f;

        offset = 0;

        zoomScale = 1.0f;
        zoomScaleInv = 1.0f;
        zoomLastScale = 1.0f;
        zoomTime = 0;
        zoomBase = 1.0f;

        shakeScalar = new Vector2(0, 0);
        shakeSpeed = new Vector2(1, 1);
        shakeTime = 0.0f;
        shakeTimeInverse = 1.0f;

        followRoot = null;
        followPoint = Vector2.zero;
        followTo = Vector2.zero;
        followLastPoint = Vector2.zero;
        followBase = Vector2.zero;
        followTime = 0;

        update = true;
    }

    // ------------------------------------------------------------------------------
    //
    //      Start
    //
    // ------------------------------------------------------------------------------

    public void SetRoot(Transform root)
    {
        this.root = root;
    }

    // ------------------------------------------------------------------------------
    //
    //      Manager
    //
    // ------------------------------------------------------------------------------

    public void ZoomReset()
    {
        // Dropping both targets makes Update ease from the current scale and point toward zoomBase
        // and followBase over 0.5 s.
        zoomRoot = null;
        zoomLastScale = zoomScale;
        zoomTime = 1.0f;

        followRoot = null;
        followLastPoint = followPoint;
        followTo = followBase;
        followTime = 1.0f;
    }

    public void BossZoomSetting(float mountX)
    {
        zoomBase = zoomFarMax;

        if (mountX == 0.0f)
        {
            followBase = Vector2.zero;
        }
        else if (mountX < 0.0f)
        {
            // Shifts the resting view toward the side mountX points to, by half the extra screen
            // width the zoom-out exposes.
            followBase = Vector2.left * (zoomFarMax - 1.0f) * SystemConfig.virtualScreenWidth * 0.5f;
        }
        else
        {
            followBase = Vector2.right * (zoomFarMax - 1.0f) * SystemConfig.virtualScreenWidth * 0.5f;
        }

        this.ZoomReset();
    }

    public void NormalZoomSetting()
    {
        zoomBase = 1.0f;

        this.ZoomReset();
    }

    public void SetFollowTo(Vector2 followTo)
    {
        followLastPoint = followPoint;
        this.followTo = followTo;
        followTime = 1.0f;
    }

    public void SetTargetFollowRoot(Transform followRoot, Transform zoomRoot)
    {
        this.followRoot = followRoot;
        this.zoomRoot = zoomRoot;
        // When zoomRoot or followRoot is null, the timers set here make Update ease back toward
        // zoomBase and followTo instead.
        zoomLastScale = zoomScale;
        zoomTime = 1.0f;

        followTime = 1.0f;
    }

    public void SetScreenShake(Vector2 shakeScalar, Vector2 shakeSpeed, float shakeTime)
    {
        this.shakeTime = 1.0f;
        // Durations below 0.1 s are raised to 0.1, so a zero duration cannot divide by zero.
        this.shakeTimeInverse = 1.0f / Mathf.Max(0.1f, shakeTime);

        this.shakeScalar = shakeScalar;
        this.shakeSpeed = shakeSpeed;
    }

    // ------------------------------------------------------------------------------
    //
    //      Update
    //
    // ------------------------------------------------------------------------------

    public void Update()
    {
        // Update does nothing before SetRoot or after Destroy.
        if (this.root == null) return;

        if (zoomRoot)
        {
            // Moves 30% of the remaining gap toward the target's x scale each frame, so the step
            // depends on frame rate. Zeroing zoomTime stops the timed ease from taking over.
            zoomLastScale = zoomScale = Mathf.Lerp(zoomLastScale, zoomRoot.localScale.x, 0.3f);
            update = true;
            zoomTime = 0;
        }
        else if (0.0f < zoomTime)
        {
            zoomTime = Mathf.Max(0, zoomTime - Time.deltaTime * cZoomTimeInv);
            zoomScale = Mathf.Lerp(zoomLastScale, zoomBase, GameBattle.GameUtility.EaseOutQuart(1.0f - zoomTime));
            update = true;
        }

        if (update)
        {
            // Even a tracked zoomRoot's scale is held to 0.5 through zoomFarMax. Root gets the
            // inverse, so a larger zoomScale shrinks the scene.
            zoomScale = Mathf.Clamp(zoomScale, 0.5f, zoomFarMax);
            zoomScaleInv = 1.0f / zoomScale;

            root.localScale = new Vector3(zoomScaleInv, zoomScaleInv, 1f);

            // Vertical centre of the clamp band; it moves with zoom so the map keeps its place on
            // screen.
            offset = rootY * (1.25f - zoomScale) - subOffset * zoomScale;
        }

        Vector2 point;

        if (followRoot)
        {
            // Turns the target's world position into virtual-screen units, then maps it through
            // the current zoom and follow point.
            point = followRoot.position * SystemConfig.virtualScreenHeight * 0.5f;
            FollowConvertToPoint(ref point);
            followPoint = point;
            update = true;
        }
        else if (0.0f < followTime)
        {
            followTime = Mathf.Max(0, followTime - Time.deltaTime * cFollowTimeInv);
            followPoint = Vector2.Lerp(followLastPoint, followTo, GameBattle.GameUtility.EaseOutQuart(1.0f - followTime));
            update = true;
        }

        // Shake is added to a copy only, so followPoint keeps no shake offset once the shake ends.
        point = this.followPoint;

        if (0.0f < shakeTime)
        {
            shakeTime = Mathf.Max(0, shakeTime - Time.deltaTime * shakeTimeInverse);

            // shakeTime runs from 1 to 0, so each unit of shakeSpeed gives one full sine cycle
            // over the shake. Amplitude fades with the eased shakeTime and reaches zero at the
            // end.
            float radian = shakeTime * 2 * Mathf.PI;
            float shake = GameBattle.GameUtility.EaseOutCubic(shakeTime);

            Vector2 move = new Vector2(
                Mathf.Sin(radian * shakeSpeed.x) * shakeScalar.x,
                Mathf.Sin(radian * shakeSpeed.y) * shakeScalar.y
            );

            point -= move * shake;

            update = true;
        }

        if (update)
        {
            // The pan range shrinks as the zoom grows. At zoom 1, x is 656.25 - 375 = 281.25 and y
            // is 656.25 - 570 = 86.25; a wider view gives a range of 0.
            Vector2 area = new Vector2(
                Mathf.Max(0, AreaWH - field.x * zoomScale),
                Mathf.Max(0, AreaWH - field.y * zoomScale)
            );

            // followPoint is clamped as well, so a later ease starts from an in-bounds point.
            followPoint.x = Mathf.Clamp(followPoint.x, -area.x, area.x);
            followPoint.y = Mathf.Clamp(followPoint.y, -area.y + offset, area.y + offset);

            point.x = Mathf.Clamp(point.x, -area.x, area.x);
            point.y = Mathf.Clamp(point.y, -area.y + offset, area.y + offset);

            // Dividing by the zoom keeps the pan in screen units after root is scaled by
            // zoomScaleInv.
            root.localPosition = -point * zoomScaleInv;
            update = false;
        }
    }

    // ------------------------------------------------------------------------------
    //
    //      Convert
    //
    // ------------------------------------------------------------------------------

    public void PointConvertToFollow(ref Vector2 point)
    {
        // Depends on the zoomScaleInv and followPoint that the last Update left.
        point = point * zoomScaleInv - followPoint * zoomScale;
    }

    public void PointConvertToFollow(ref Vector3 point)
    {
        point = point * zoomScaleInv - (Vector3)followPoint * zoomScale;
    }

    public void FollowConvertToPoint(ref Vector2 point)
    {
        // Update uses this to place a tracked transform's position. The shift adds the current
        // followPoint.
        point = point * zoomScale + followPoint;
    }

    public void FollowConvertToPoint(ref Vector3 point)
    {
        point = point * zoomScale + (Vector3)followPoint;
    }

    // ------------------------------------------------------------------------------
    //
    //      Finalize
    //
    // ------------------------------------------------------------------------------

    public void Destroy()
    {
        // Drops only the transform references; Update then returns at once until SetRoot is called
        // again.
        root = null;
        zoomRoot = null;
        followRoot = null;
    }
}
