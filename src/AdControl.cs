using System;

/// <summary>
/// The phone's ad service, through AndroidControl: interstitial ads and rewarded ads.
/// </summary>
public class AdControl : ControlsBase<AdControl>
{
    public void ShowAd(string adId, Action shown, Action failed)
    {
        ControlsBase<AndroidControl>.Instance.CallAndroidFunc("showAd", adId, shown, failed);
    }

    /// <summary>
    /// A rewarded ad: watched to the end, closed before it, or failed to show.
    /// </summary>
    public void ShowClickAd(string adId, Action watched, Action closed, Action failed)
    {
        ControlsBase<AndroidControl>.Instance.CallAndroidFunc("showClickAd", adId, () =>
        {
            ControlsBase<AndroidControl>.Instance.CallAndroidFunc("isRewarded", adId, watched, closed);
        }, failed);
    }
}
