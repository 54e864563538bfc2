// Stands in for the ad and analytics SDKs (the SDK manager, its root object and the Polymer ad API).
// No ad network is here: the switches are off, no ad is ever delivered and no callback is ever made.
using System;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    public static bool csjSwitch;
    public static bool upltvSwitch;
    public static bool umengSwitch;
    public static bool appFlyerSwitch;

    public enum CsjFullVideoActionID { 通关 }
    public enum CsjRewardVideoActionID { 点火次数 }
    public enum PolyFullVideoActionID { 失败, 通关 }
    public enum PolyRewardVideoActionID { 点火次数增加 }

    public SDKRoot sdkRoot = new SDKRoot();

    public void CsjCancelVideo() { }
    public void CsjShowFullScreenVideo(CsjFullVideoActionID id, Action reward, Action skip, Action complete, Action fail) { }
    public void CsjShowRewardVideo(CsjRewardVideoActionID id, Action reward, Action skip = null, Action fail = null) { }
    public void ShowPolyFullVideo(PolyFullVideoActionID id, Action<string, string> callback) { }
    public void ShowPolyRewardVideo(PolyRewardVideoActionID id, Action<string, string> callback) { }
    public void AppFlyerInit(string appId, string devKey) { }
}

public class SDKRoot
{
    public static int iconWidth = 150;
    public static int iconHeight = 150;

    public void ShowIconAd_Self(int x, int y) { }
    public void CloseIconAd_Self() { }
    public void UmengStartLevel(string level) { }
    public void UmengFinishLevel(string level) { }
    public void UmengFailLevel(string level) { }
}

namespace Polymer
{
    public static class PolyBaseApi
    {
        public static void initPolyAdSDK(int type) { }
    }
}
