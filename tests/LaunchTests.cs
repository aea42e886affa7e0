/*
 * Starts the loading scene on a first launch and on a later launch, then checks the tickets,
 * language, store type, ad setup calls and camera layout it leaves behind. Scene timing is checked
 * by counting engine frames.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchAppliesSettingsResetsTicketsAsksForAdsAndOpensTheHubAfterOnePointTwoSeconds()
	{
		TestHost.Start("loading");
		Assert.Equal(5, PlayerPrefs.GetInt("TIMEITEM"));
		Assert.Equal(-1, PlayerPrefs.GetInt("LoadGame"));
		Assert.Equal(LanguageType.English, CommonStaticData.LANGUAGE_TYPE);
		Assert.Equal(StoreType.GooglePlay, CommonStaticData.STORE_TYPE);
		Assert.Contains("SetUpAd", AndroidJavaObject.calls);
		Assert.Equal(new Rect(0, 0.05f, 1, 0.9f).ToString(), Camera.main.rect.ToString());
		Assert.Equal(3, Camera.allCameras.Length);
		// After 65 frames the scene is still loading, and by 75 frames it is in the result scene.
		// The switch falls between the two, about 1.2 seconds in.
		Engine.Frames(65);
		Assert.Equal("loading", Engine.sceneName);
		Engine.Frames(10);
		Assert.Equal("result", Engine.sceneName);
		Assert.Equal(new Rect(0, 0.05f, 1, 0.9f).ToString(), Camera.main.rect.ToString());
		Assert.Equal(3, Camera.allCameras.Length);
	}

	[Fact]
	public void LaterLaunchKeepsTicketsAndPaidAdsOffInKorean()
	{
		// FIRST_START 100 marks an earlier launch, so the stored 2 tickets are kept rather than
		// reset to 5. INAPP_SHOW_AD -1 keeps the ad setup call from being made.
		TestHost.Start("loading", "FIRST_START i 100\nINAPP_SHOW_AD i -1\nTIMEITEM i 2", language: SystemLanguage.Korean);
		Assert.Equal(2, PlayerPrefs.GetInt("TIMEITEM"));
		Assert.Equal(LanguageType.Korean, CommonStaticData.LANGUAGE_TYPE);
		Assert.DoesNotContain("SetUpAd", AndroidJavaObject.calls);
	}
}
