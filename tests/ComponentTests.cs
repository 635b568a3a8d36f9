/*
 * Checks single components one at a time by creating each on a fresh object with Scene.New,
 * advancing simulated time with Scene.Run or a single Host.Step frame, and then reading the
 * component's effect on its own transform, renderer or texture, or on static game state such as
 * the AdMobAndroid and Simulator fields. Every test except the math one calls Scene.Empty before
 * building its objects, because these statics and the Input fields persist from one test to the
 * next. Tests that run for an interval assert both a moment before and a moment after a timed
 * change, so a change in timing shows up as a failure on one side or the other.
 */
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void AdsPlaceTheBannerAndShowTheInterstitialOnlyOnce()
	{
		Scene.Empty();
		AdmobLauncher banner = Scene.New<AdmobLauncher>();
		banner.adIdBanner = "banner";
		Scene.New<AdmobLauncher>().adType = AdmobLauncher.AdType.INTERSTITIAL;
		Scene.Run(0.5f);
		Assert.Equal("com.garlato.banner", AdMobAndroid.appId);
		Assert.Equal("banner", AdMobAndroid.bannerUnitId);
		Assert.Equal(AdMobAdPlacement.BOTTOM_CENTER, AdMobAndroid.bannerPlacement);
		// The second interstitial launcher, created after the first has shown its ad, must leave
		// the count at one, so the ad is shown only once across separate launchers.
		Assert.Equal(1, AdMobAndroid.interstitialShowings);
		Scene.New<AdmobLauncher>().adType = AdmobLauncher.AdType.INTERSTITIAL;
		Scene.Run(0.5f);
		Assert.Equal(1, AdMobAndroid.interstitialShowings);
	}

	[Fact]
	public void TimedRemovalAndABonusExpiryThatForfeitsTheBonus()
	{
		Scene.Empty();
		AutoDestruct effect = Scene.New<AutoDestruct>();
		DestroyOutOfCamera plain = Scene.New<DestroyOutOfCamera>();
		Simulator.SCORE_BONUS = 5;
		Simulator.IS_PERFECT = true;
		Scene.Run(0.9f);
		// At 0.9 seconds the effect is still alive and by 1.1 seconds it is gone, so its lifetime
		// falls between the two; the plain remover is gone by then too but leaves the bonus of 5
		// untouched.
		Assert.True(effect);
		Scene.Run(0.2f);
		Assert.False(effect);
		Assert.False(plain);
		Assert.Equal(5, Simulator.SCORE_BONUS);

		// Only a remover marked with bonusAccount forfeits the bonus when it goes, zeroing
		// SCORE_BONUS and clearing IS_PERFECT.
		Scene.New<DestroyOutOfCamera>().bonusAccount = true;
		Scene.Run(1.1f);
		Assert.Equal(0, Simulator.SCORE_BONUS);
		Assert.False(Simulator.IS_PERFECT);
	}

	[Fact]
	public void EffectsSpinFadeLoopAndKeepToThePlane()
	{
		Scene.Empty();
		Addtorque spin = Scene.New<Addtorque>();
		spin.torqueY = 90;
		spin.timeStopTorque = 1;
		Renderer glow = Scene.New<Renderer>();
		AlphaControl alpha = glow.gameObject.AddComponent<AlphaControl>();
		alpha.rate = 1;
		alpha.alphaSpeed = 2;
		alpha.minAlpha = 0.2f;
		alpha.maxAlpha = 0.8f;
		LoopingHAnimationController looping = Scene.New<LoopingHAnimationController>();
		looping.animation = looping.gameObject.AddComponent<Animator>();
		looping.rate = 1;
		ZToZero flat = Scene.New<ZToZero>();
		flat.transform.position = new Vector3(1, 2, 5);

		Scene.Run(0.5f);
		float first = glow.material.color.a;
		Assert.Equal(new Vector3(1, 2, 0), flat.transform.position);
		// At 90 degrees per second for 0.5 seconds the spin reaches 90 × 0.5 = 45 degrees, checked
		// to one decimal place; by 3 seconds in total it has stopped, since timeStopTorque is 1,
		// so the angle stays between 90 and the 93.1 slack.
		Assert.Equal(45, spin.transform.localEulerAngles.y, 1);
		Assert.Equal("horizontal-loop", looping.animation.state);
		// Clearing the state lets the test see the looping animation being set again: it stays
		// null through the next 2.5 seconds and is back by the end of the following 3.
		looping.animation.state = null;
		Scene.Run(2.5f);
		Assert.InRange(spin.transform.localEulerAngles.y, 90, 93.1f);
		Assert.False(spin.enabled);
		Assert.Null(looping.animation.state);
		Scene.Run(3);
		Assert.Equal("horizontal-loop", looping.animation.state);
		Assert.InRange(first, 0.2f, 0.8f);
		Assert.InRange(glow.material.color.a, 0.2f, 0.8f);
		// The alpha is sampled at two moments, and both samples must fall within minAlpha to
		// maxAlpha yet differ from each other, so the fade is moving rather than stuck at a bound.
		Assert.NotEqual(first, glow.material.color.a);
	}

	[Fact]
	public void ButtonSlidesInAndOutAndHighlightsAClick()
	{
		Scene.Empty();
		GameObject go = new GameObject("button");
		GUITexture texture = go.AddComponent<GUITexture>();
		ButtonCustomized button = go.AddComponent<ButtonCustomized>();
		button.Initialize(new Texture { width = 64, height = 32 }, new Vector2(0, 0), new Vector2(0.5f, 0.5f));
		button.SetDimension(100, 50);
		button.ButtonEnter();
		// One frame after ButtonEnter the button is still sliding in; within 0.2 seconds it
		// reaches its target with the inset corner at (400, 240).
		Host.Step(Scene.FRAME);
		Assert.False(button.IsOnTarget());
		Scene.Run(0.2f);
		Assert.True(button.IsOnTarget());
		Assert.Equal(new Vector2(400, 240), new Vector2(texture.pixelInset.x, texture.pixelInset.y));

		// The click at (410, 250) is 10 pixels past the inset's corner, so it lands on the button
		// and turns it the highlighted color for less than 0.15 seconds; the click at (10, 10)
		// misses.
		Input.mousePosition = new Vector3(410, 250, 0);
		Input.mouseButtonDown[0] = true;
		Assert.True(button.CheckHitTexture());
		Assert.Equal(button.hilightedColor, texture.color);
		Scene.Run(0.15f);
		Assert.Equal(button.normalColor, texture.color);
		Input.mousePosition = new Vector3(10, 10, 0);
		Input.mouseButtonDown[0] = true;
		Assert.False(button.CheckHitTexture());

		button.ButtonExit();
		Scene.Run(0.2f);
		Assert.Equal(new Vector2(0, 0), new Vector2(texture.pixelInset.x, texture.pixelInset.y));
	}

	[Fact]
	public void ButtonsGroupSlidesInOnlyWhilePlayingAndTextsShowByID()
	{
		Scene.Empty();
		GIUButtonsGroup group = Scene.New<GIUButtonsGroup>();
		Scene.Run(0.5f);
		// While the game is not playing the group stays at its offset of (0, -1, 0), and it slides
		// to the origin within one second once the state is STATE_PLAYING.
		Assert.Equal(new Vector3(0, -1, 0), group.transform.position);
		Simulator.state = Simulator.STATE_PLAYING;
		Scene.Run(1);
		Assert.Equal(Vector3.zero, group.transform.position);

		GUIText text = Scene.New<GUIText>();
		GUITextControl control = text.gameObject.AddComponent<GUITextControl>();
		control.textID = TextLibrary.TEXT_LOADING;
		// Initialize fills the text from textID and hides the object; Visible shows it again and
		// SetText swaps in the text for a new ID.
		control.Initialize();
		Assert.Equal("Loading...", text.text);
		Assert.False(control.gameObject.active);
		control.Visible();
		control.SetText(TextLibrary.TEXT_LEVEL);
		Assert.Equal("Level", text.text);
		Assert.True(control.gameObject.active);
	}

	[Fact]
	public void FontsAreChosenByScreenWidth()
	{
		Scene.Empty();
		Font small = new Font(), medium = new Font(), big = new Font();
		// A new manager is made for each width, and one frame after setting Screen.width the
		// static fonts array holds that tier's font: 480 gives small, 800 gives medium and 1280
		// gives big.
		foreach (var (width, expected) in new[] { (480, small), (800, medium), (1280, big) })
		{
			FontsManager fonts = Scene.New<FontsManager>();
			fonts.fontsSmall = new[] { small };
			fonts.fontsMed = new[] { medium };
			fonts.fontsBig = new[] { big };
			Screen.width = width;
			Host.Step(Scene.FRAME);
			Assert.Same(expected, FontsManager.fonts[0]);
		}
	}

	[Fact]
	public void MathLerpsVectorsAndConvertsAngles()
	{
		Assert.Equal(new Vector2(5, 10), Math.Vector2Lerp(new Vector2(0, 0), new Vector2(10, 20), 0.5f));
		// GetAngleToPosAndNeg maps 270 to -90 but keeps 180, and GetAngleFromPosAndNeg maps -90
		// back to 270 and keeps 90 as it is.
		Assert.Equal(-90, Math.GetAngleToPosAndNeg(270));
		Assert.Equal(180, Math.GetAngleToPosAndNeg(180));
		Assert.Equal(270, Math.GetAngleFromPosAndNeg(-90));
		Assert.Equal(90, Math.GetAngleFromPosAndNeg(90));
	}
}
