/*
 * Repeats BgSliderEvent's press, drag and release handling, acting only on BgSliderEvent's static
 * angle, delta and glide handle. It also adds a click that opens a level group chosen by this
 * object's sibling index. A flag set while dragging and cleared on press keeps a drag from
 * counting as a click. An unlocked click runs a mask transition whose callback either opens the
 * level select page or starts the saved level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventHelper : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler, IPointerClickHandler {
    /// <summary>
    /// Drags and glides rotate this transform; this object itself is never turned.
    /// </summary>
    Transform selectLevelGroup;

    bool isDrag;
    float delX;

    void Start(){
        selectLevelGroup = GameData.trueUIManager.mainPage.Find ("SelectLevelGroup");
    }

    public void OnPointerUp(PointerEventData eventData){

        GameData.mainPageLogic.ProgressTextGroupFade();

        if(BgSliderEvent.cor != null){
            GameData.mainPageLogic.StopCoroutine(BgSliderEvent.cor);
            BgSliderEvent.cor = null;
        }
        BgSliderEvent.cor = GameData.mainPageLogic.StartCoroutine (SlideALittleBit (BgSliderEvent.sliderSensitivity));

    }

    IEnumerator SlideALittleBit(float sensitivity){
        
        // Uses the same truncation, ±150 clamp and easing as BgSliderEvent, so a glide is
        // identical whichever object was released.
        int perFrameCount = (int)BgSliderEvent.mouseAxisChangePerFrame;
        Debug.Log (perFrameCount);

		if (perFrameCount > BgSliderEvent.sliderDistanceMax) {
            perFrameCount = BgSliderEvent.sliderDistanceMax;
        }
        if (perFrameCount < -BgSliderEvent.sliderDistanceMax) {
            perFrameCount = -BgSliderEvent.sliderDistanceMax;
        }

        while (perFrameCount != 0) {

            if (perFrameCount > 0) {
                perFrameCount--;

                if (BgSliderEvent.currentSelectLevelGroupRotationZ > 40) {
                    BgSliderEvent.currentSelectLevelGroupRotationZ -= (sensitivity / 10) * Mathf.Abs(perFrameCount);
                }
            }

            if (perFrameCount < 0) {
                perFrameCount++;
                if(BgSliderEvent.currentSelectLevelGroupRotationZ < 149f){
                    BgSliderEvent.currentSelectLevelGroupRotationZ += (sensitivity / 10) * Mathf.Abs(perFrameCount);
                }
            }

            selectLevelGroup.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Clamp(BgSliderEvent.currentSelectLevelGroupRotationZ, 40, 149)));

            yield return new WaitForEndOfFrame();
        }
        BgSliderEvent.mouseAxisChangePerFrame = 0;

    }

    public void OnDrag(PointerEventData eventData){
		// OnPointerDown resets this, so it marks only a drag within the current press.
		isDrag = true;
        if (BgSliderEvent.cor != null) {
            GameData.mainPageLogic.StopCoroutine (BgSliderEvent.cor);
            BgSliderEvent.cor = null;
        }
        // Saved for the glide that OnPointerUp starts. As in BgSliderEvent, above 149 or below 40
        // a drag is applied only when it moves back toward the range.
        BgSliderEvent.mouseAxisChangePerFrame = eventData.delta.x;

        if (BgSliderEvent.currentSelectLevelGroupRotationZ > 149f) {
            if (eventData.delta.x > 0) {
                BgSliderEvent.currentSelectLevelGroupRotationZ += -(BgSliderEvent.moveSensitivity / 10.0f) * eventData.delta.x;
            }
        }

        else if (BgSliderEvent.currentSelectLevelGroupRotationZ < 40) {
            if (eventData.delta.x < 0) {
                BgSliderEvent.currentSelectLevelGroupRotationZ += -(BgSliderEvent.moveSensitivity / 10.0f) * eventData.delta.x;
            }
        }

        else if (BgSliderEvent.currentSelectLevelGroupRotationZ <= 149f && BgSliderEvent.currentSelectLevelGroupRotationZ >= 40) {
            BgSliderEvent.currentSelectLevelGroupRotationZ += -(BgSliderEvent.moveSensitivity / 10.0f) * eventData.delta.x;
        }

        selectLevelGroup.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Clamp(BgSliderEvent.currentSelectLevelGroupRotationZ, 40f, 149f)));

    }


    public void OnPointerDown(PointerEventData eventData){
        BgSliderEvent.mouseAxisChangePerFrame = 0f;
        if (BgSliderEvent.cor != null) {
            GameData.mainPageLogic.StopCoroutine (BgSliderEvent.cor);
            BgSliderEvent.cor = null;
        }

        GameData.mainPageLogic.ProgressTextGroupShow();
		isDrag = false;

    }

	public void OnPointerClick(PointerEventData eventData){
		// Unity can still send a click after a drag that ends on the pressed object, so this check
		// keeps a wheel swipe from opening a level.
		if (isDrag) {
			return;
		}

		GameData.soundManager.audioSource_Button.Play();

		// The first sibling is group 1, so sibling index 2 gives bigLevelID 3.
		int bigLevelID = transform.GetSiblingIndex() + 1;

		bool isLevelUnlock = LevelPlayerData.isBigLevelUnlock(bigLevelID);

		if (!isLevelUnlock) {
			// A locked group shows a notice and skips the transition.
			GameData.mainPageLogic.ShowNotice(.25f, 1f, bigLevelID);
			return;
		}

		// Progress is read inside the callback given to MaskChange, not at click time.
		GameObject.Find ("CanvasMaskPage").GetComponent<GameMaskLogic> ().MaskChange (0.3f, delegate {

            Debug.Log("677");
            GameData.sdkManager.sdkRoot.CloseIconAd_Self();

            LevelPlayerData.Level progressLevel = LevelPlayerData.GetPlayerProgress (bigLevelID);


			// With no saved progress, or progress whose unlock condition is 观看视频, the player goes
			// to this group's level select page; otherwise the saved level id is started directly.
			if (progressLevel == null || progressLevel.unlockCondition == LevelPlayerData.UnlockCondition.观看视频) {
                
				GameData.mainPageLogic.GotoSelectLevelPage(bigLevelID);
			}
			else {
                GameObject.Find("GameData").GetComponent<GameData>().OnStartLevel (progressLevel.id.ToString());
			}
				
		});

	}

}
