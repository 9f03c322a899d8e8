/*
 * Covers the home showcase, the localized labels and fonts, the tester panel and the credits
 * scene, using the same Session commands. The language test changes CurrentUICulture for its run
 * and restores it in a finally block. The tester test saves its keys while the player is still on
 * sZero, then checks that its camera, floor and cloud settings are saved and carry over to another
 * level.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The home showcase, the languages, the tester panel and the credits.</summary>
public class OtherTests
{
	[Fact]
	public void TheHomeShowcaseDivesInTurnAndShowsTheSavedLevel()
	{
		using Session s = new Session().At("sHome", ("level", 3), ("sublevel", 2), ("attempts", 10));
		// Stage 3-2 shows on the banner and the level card. The showcase then runs three dives in
		// the order of the tuples.
		s.Player.Wait(0.1f);
		Assert.Equal(("LEVEL   3-2", "LEVEL 3", "HIT THE DUCK"), (s.Text("Banner"), s.Text("LevelCardTitle"), s.Text("LevelCardGoal")));
		GM_Home gm = s.Find<GM_Home>("GM_Home");
		Cam_Home cam = s.Find<Cam_Home>("Main Camera");
		// In each round the camera targets the current diver. 5.5 s later the diver is underwater
		// without demolition and the splash plays. 0.6 s after that, the diver and its parent
		// compare equal to null, so the next round reads a new diver_cs.
		foreach ((bool frontFlip, bool handStand) in new[] { (false, true), (true, false), (false, false) })
		{
			Diver_Home diver = gm.diver_cs;
			Transform root = diver.transform.parent;
			Assert.Same(diver.transform, cam.target);
			Assert.Equal((frontFlip, handStand), (gm.frontFlip, gm.handStand));
			s.Do("wait 5.5");
			Assert.True(diver.isUnderwater && !diver.demolition.activeSelf);
			Assert.True(gm.splashPS.isPlaying);
			s.Do("wait 0.6");
			Assert.True(diver == null && root == null);
		}
	}

	[Theory]
	[InlineData("zh-CN", 0, "升级！")]
	[InlineData("zh-TW", 1, "升級！")]
	[InlineData("fr-FR", 2, "VERS LE NIVEAU SUPÉRIEUR\u00A0!")]
	[InlineData("de-DE", 3, "LEVELAUFSTIEG!")]
	[InlineData("it-IT", 4, "NUOVO LIVELLO!")]
	[InlineData("ja-JP", 5, "レベルアップ！")]
	[InlineData("pt-BR", 6, "PRÓXIMO NÍVEL!")]
	[InlineData("ru-RU", 7, "НОВЫЙ УРОВЕНЬ!")]
	[InlineData("es-ES", 8, "¡NUEVO NIVEL!")]
	[InlineData("en-US", 9, "LEVEL UP!")]
	public void LabelsAndFontsFollowTheSystemLanguage(string culture, int index, string levelUp)
	{
		// The culture is set before launch and restored in finally, so the change does not carry
		// into later tests.
		CultureInfo was = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		try
		{
			using Session s = Session.Launched("AB_addShop");
			General general = GameObject.FindGameObjectWithTag("general").GetComponent<General>();
			// The language index follows the row order from zh-CN to en-US, and texts[21] holds
			// the level-up label.
			Assert.Equal(index, general.language);
			Localization loc = s.GM.loc_cs;
			Assert.Equal(levelUp, loc.texts[21]);
			// Dropping the first three characters of the font asset's name leaves the suffix that
			// the UI-, 3D- and Title- fonts must share. The tuple shows which group fails.
			string language = general.fontAsset.name.Substring(3);
			Assert.Equal(("UI-", "3D-", "Title-"), ("UI-" + language == loc.textsUGUI[24].font.name ? "UI-" : "", "3D-" + language == loc.texts3D[31].font.name ? "3D-" : "", "Title-" + language == loc.textsTitle[0].font.name ? "Title-" : ""));
			Assert.Equal(loc.texts[24], loc.textsUGUI[24].text);
			s.Save("level", 20);
			s.Save("show_start_screen", true);
			// Level 20 and the start screen are saved so the relaunch under AB_addShop shows the
			// shop button. The unlock label there must use texts[33] in the title font.
			s.Relaunch("s0", "AB_addShop");
			s.Do("wait 0.1", "click ButtonShop", "wait 0.1");
			TMPro.TMP_Text unlock = GameObject.Find("ShopFlip2").transform.Find("Unlock").GetComponent<TMPro.TMP_Text>();
			Assert.Equal((loc.texts[33], "Title-" + language), (unlock.text, unlock.font.name));
		}
		finally { CultureInfo.CurrentUICulture = was; }
	}

	[Fact]
	public void TheTesterPanelHidesRecoloursMovesTheCameraAndJumpsToALevel()
	{
		using Session s = new Session();
		s.Player.Start("sZero");
		s.Player.Wait(0.5f);
		s.Save("is_test_app", true);
		s.Save("tutorial_is_shown", true);
		// Hides the clouds, sets the camera's x offset to 3.5, and picks #FF0000 after TAColor13,
		// which the asserts read as the ground colour.
		s.Do("wait 2", "click ButtonTestApp", "click ToggleClouds false", "click SliderX 3.5", "click TAColor13", "click TAPicker #FF0000");
		Assert.Null(GameObject.Find("Clouds"));
		Assert.Equal(3.5f, s.GM.diver_cs.cam_cs.deltaX);
		Assert.Equal(new Color(1, 0, 0), s.GM.groundMat.color);
		s.Do("click ButtonCoins");
		Assert.Equal(100000, s.Load<int>("score"));
		// ButtonCoins sets the score to 100000 and then is gone.
		Assert.Null(GameObject.Find("ButtonCoins"));
		s.Do("click ButtonCloseTestApp", "click ButtonPlay", "wait 1", "click ButtonTestApp", "click ToggleUI false", "click ToggleUI true", "click ButtonCloseTestApp");
		Assert.Equal((false, true, true), (s.GM.goalsText[0].gameObject.activeSelf, s.Player.Show().Exists(l => l.StartsWith("Goal1: ")), s.GM.stars[0].GetComponent<Renderer>().enabled));
		s.Crash();
		// By the crash, the camera and floor settings are saved under ta_ keys.
		Assert.Equal((3.5f, true), (s.Load<float>("ta_cam_x"), s.Load<bool>("ta_floor_is_changed")));
		// A non-numeric sublevel x loads sublevel 1. The camera offset, floor colour and hidden
		// clouds carry over. ResetAll then brings back the clouds and clears the keys.
		s.Do("click ButtonTestApp", "click InputLevel 8", "click InputSublevel x", "click ButtonLoadLevel", "wait 0.1");
		Assert.Equal((8, 1), (s.GM.level, s.GM.subLevel));
		Assert.Equal(3.5f, s.GM.diver_cs.cam_cs.deltaX);
		Assert.Equal(new Color(1, 0, 0), s.GM.groundMat.color);
		Assert.Null(GameObject.Find("Clouds"));
		s.Do("click ButtonTestApp", "click ButtonResetAll", "wait 0.1");
		Assert.NotNull(GameObject.Find("Clouds"));
		Assert.Equal((0f, false), (s.Load<float>("ta_cam_x"), s.Load<bool>("ta_hide_clouds")));
	}

	[Fact]
	public void ATapOnACreditsLinkOpensItsAddressAndBackReturnsToTheGame()
	{
		using Session s = new Session().At("sCredits");
		// Taps are positions on CreditsText. 335 opens the freesound address, and of 150 and 822
		// only one opens a further address, the fonts one.
		s.Do("click CreditsText 335");
		Assert.True(s.Printed("Application.OpenURL: https://freesound.org"));
		s.Do("click CreditsText 150", "click CreditsText 822");
		Assert.Equal(2, s.Output.FindAll(l => l.StartsWith("Application.OpenURL")).Count);
		Assert.True(s.Printed("Application.OpenURL: https://fonts.google.com"));
		s.Do("click ButtonBack", "wait 0.1");
		Assert.Equal("s0", Host.SceneName);
	}
}
