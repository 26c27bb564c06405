using UnityEngine;

/// <summary>
/// The ad banner's place on screen. menuWidget is the banner area (its parent is shown by the menu,
/// which fits its sprites); SetBanner shows or hides that area together with the ad SDK's banner.
/// Once ads are removed the banner stays hidden.
/// </summary>
public class BannerSetup : MonoBehaviour {

	public Transform menuWidget;

	public void SetBanner(bool value) {
		bool show = value && !AMEvents.Ad.Banner.IsAdDisabled();
		if (menuWidget) {
			menuWidget.gameObject.SetActive(show);
		}
		AMEvents.Ad.Banner.SetBannerVisible(show);
	}

	/// <summary>
	/// Shows the banner when the build has one, as the main menu does.
	/// </summary>
	public void SetBanner() {
		SetBanner(AMConfigsParser.AMBuildParamsInside.hasBanner);
	}
}
