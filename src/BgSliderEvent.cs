/*
 * Keeps the wheel angle in the static currentSelectLevelGroupRotationZ and copies it to the
 * transform, clamped to 40–149 degrees, after every change. The stored value itself may drift
 * slightly past those limits. A drag adds to the angle directly, and releasing starts an easing
 * glide that spends the last drag delta. Pressing stops any glide and zeroes that delta, so old
 * motion does not carry into a new touch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns the level-group wheel about Z from drags on this object. The statics are shared with
/// EventHelper, so both objects turn the same wheel and share one glide. The glide runs on the main
/// page's logic, so whichever of them is pressed or dragged next can stop it.
/// </summary>
public class BgSliderEvent : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler {
    /// <summary>
    /// Each glide frame moves sensitivity/10 times the frames still left, so 0.008 degrees per
    /// remaining frame.
    /// </summary>
    public static float sliderSensitivity = .08f;
    public static float moveSensitivity = .6f;
    /// <summary>
    /// Caps a glide at 150 frames either way, so a full glide turns 0.008 × (149 + … + 0) ≈ 89.4
    /// degrees.
    /// </summary>
    public static int sliderDistanceMax = 150;

    /// <summary>
    /// Holds the last drag delta.x in pixels, which the release reads as the glide length in
    /// frames.
    /// </summary>
    public static float mouseAxisChangePerFrame;
    /// <summary>
    /// Both scripts share this handle and start and stop it on mainPageLogic, because StopCoroutine
    /// must be called on the behaviour that started the coroutine.
    /// </summary>
    public static Coroutine cor;

    Transform selectLevelGroup;
    public static float currentSelectLevelGroupRotationZ;

    float delX;

    void Start(){
        selectLevelGroup = GameData.trueUIManager.mainPage.Find ("SelectLevelGroup");
        // EventHelper never sets this angle, so it depends on this seed from the transform.
        currentSelectLevelGroupRotationZ = selectLevelGroup.rotation.eulerAngles.z;
    }

    public void OnPointerUp(PointerEventData eventData){

        GameData.mainPageLogic.ProgressTextGroupFade();

        if(cor != null){
            GameData.mainPageLogic.StopCoroutine(cor);
            cor = null;
        }
        cor = GameData.mainPageLogic.StartCoroutine (SlideALittleBit (sliderSensitivity));

    }

    IEnumerator SlideALittleBit(float sensitivity){
        
        
        // The fraction is truncated: a delta of 3.7 gives 3 frames that step 0.016, 0.008 and 0
        // degrees, so motion eases to a stop, and a delta under one pixel gives no glide.
        int perFrameCount = (int)mouseAxisChangePerFrame;
        if (perFrameCount > sliderDistanceMax) {
            perFrameCount = sliderDistanceMax;
        }
        if (perFrameCount < -sliderDistanceMax) {
            perFrameCount = -sliderDistanceMax;
        }

        while (perFrameCount != 0) {

            if (perFrameCount > 0) {
                perFrameCount--;

                // The check comes before the step, so the value can land a little under 40; the
                // clamp below hides it.
                if (currentSelectLevelGroupRotationZ > 40) {
                    currentSelectLevelGroupRotationZ -= (sensitivity / 10) * Mathf.Abs(perFrameCount);
                }
            }

            if (perFrameCount < 0) {
                perFrameCount++;
                if(currentSelectLevelGroupRotationZ < 149f){
                    currentSelectLevelGroupRotationZ += (sensitivity / 10) * Mathf.Abs(perFrameCount);
                }
            }

            selectLevelGroup.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Clamp(currentSelectLevelGroupRotationZ, 40, 149)));

            yield return new WaitForEndOfFrame();
        }
        mouseAxisChangePerFrame = 0;

    }

    public void OnDrag(PointerEventData eventData){
        if (cor != null) {
            GameData.mainPageLogic.StopCoroutine (cor);
        }
        mouseAxisChangePerFrame = eventData.delta.x;

        // Past a limit, only a drag back toward the range is applied. Within the range, 10 pixels
        // to the right subtracts 0.6 degrees.
        if (currentSelectLevelGroupRotationZ > 149f) {
            if (eventData.delta.x > 0) {
                currentSelectLevelGroupRotationZ += -(moveSensitivity / 10.0f) * eventData.delta.x;
            }
        }

        else if (currentSelectLevelGroupRotationZ < 40) {
            if (eventData.delta.x < 0) {
                currentSelectLevelGroupRotationZ += -(moveSensitivity / 10.0f) * eventData.delta.x;
            }
        }

        else if (currentSelectLevelGroupRotationZ <= 149f && currentSelectLevelGroupRotationZ >= 40) {
            currentSelectLevelGroupRotationZ += -(moveSensitivity / 10.0f) * eventData.delta.x;
        }

        selectLevelGroup.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Clamp(currentSelectLevelGroupRotationZ, 40f, 149f)));

    }


    public void OnPointerDown(PointerEventData eventData){
        mouseAxisChangePerFrame = 0f;
        if (cor != null) {
            GameData.mainPageLogic.StopCoroutine (cor);
            cor = null;
        }

        GameData.mainPageLogic.ProgressTextGroupShow();

    }




}
