/*
 * Opens the shop from a stage launched in the AB_addShop cohort and checks prices, unlocks and
 * purchases through saved keys and the score label. Shop seeds the score and a level. Purchases
 * are checked in the shop and again after Back returns to the game, where the bought trail or
 * colour must be in use.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop, reached from the game's shop button.</summary>
public class ShopTests
{
	/// <summary>
	/// The cohort list starts with AB_addShop, followed by the extra flags. maxLevel becomes the
	/// saved level, with sublevel 1 and the start screen on so the shop button is there.
	/// </summary>
	static Session Shop(int score, int maxLevel = 20, params string[] flags)
	{
		string[] cohort = new string[flags.Length + 1];
		cohort[0] = "AB_addShop";
		flags.CopyTo(cohort, 1);
		Session s = Session.StageWith(cohort, maxLevel, 1, ("show_start_screen", true), ("score", score));
		s.Do("wait 0.1", "click ButtonShop", "wait 0.1");
		return s;
	}

	/// <summary>
	/// Returns the Checkmark child that marks an item as selected.
	/// </summary>
	static GameObject Check(string item) => GameObject.Find(item).transform.Find("Checkmark").gameObject;

	[Fact]
	public void TheShopOpensWithTheScoreTheUnlockLabelsAndTheCohortsOffer()
	{
		using Session s = Shop(7000, 20, "AB_newTrails");
		Assert.Equal("sShop", Host.SceneName);
		Assert.Equal("7000", s.Text("ScoreText"));
		// Flips 2 to 5 unlock at levels 15, 30, 50 and 100. The AB_newTrails cohort shows its
		// offer and not AB_TrailColor, and the shop diver sits by 4 s and is idle again by 8 s.
		string[] unlocks = { "Unlock\nat level 15", "Unlock\nat level 30", "Unlock\nat level 50", "Unlock\nat level 100" };
		for (int i = 0; i < 4; i++) Assert.Equal(unlocks[i], GameObject.Find("ShopFlip" + (i + 2)).transform.Find("Unlock").GetComponent<TMPro.TMP_Text>().text);
		Assert.NotNull(GameObject.Find("AB_NewTrails"));
		Assert.Null(GameObject.Find("AB_TrailColor"));
		Animator diver = s.Find<Animator>("ShopDiver");
		s.Do("wait 4");
		Assert.True(diver.GetBool("sit"));
		s.Do("wait 4");
		Assert.True(diver.GetBool("idle") && !diver.GetBool("sit"));
		s.Do("click ButtonBack", "wait 0.1");
		Assert.NotNull(GameObject.Find("LevelCard"));
	}

	[Fact]
	public void ABoughtTrailIsChargedOnceAndUsedAtTheNextSetUp()
	{
		using Session s = Shop(7000);
		// Trail 2 costs 3000, taking the score from 7000 to 4000. Clicking it again charges
		// nothing, and target 2 is not bought with 4000 left.
		s.Do("click ShopTrail2", "wait 2");
		Assert.Equal((2, 4000, true), (s.Load<int>("trail"), s.Load<int>("score"), s.Load<bool>("trail_2_bought")));
		Assert.Equal("4000", s.Text("ScoreText"));
		Assert.True(Check("ShopTrail2").activeSelf);
		Assert.False(Check("ShopTrail1").activeSelf);
		s.Do("click ShopTrail1", "click ShopTrail2", "click ShopTarget2", "wait 1");
		Assert.Equal((2, 4000, 0), (s.Load<int>("trail"), s.Load<int>("score"), s.Load<int>("target")));
		s.Do("click ButtonBack", "wait 0.1");
		Assert.Equal(2, s.GM.trailIndex);
		Assert.True(s.GM.diver_cs.trailsPS[0].gameObject.activeSelf);
		Assert.Same(s.GM.diver_cs.trailsPSMats[0], s.GM.diver_cs.trailsPS[0].GetComponent<ParticleSystemRenderer>().sharedMaterial);
	}

	[Fact]
	public void AQuickSecondPurchaseIsPricedFromWhatTheFirstLeft()
	{
		using Session s = Shop(7000);
		// Trail 3 takes 6000 at once, so the second click finds only 1000 and trail 2 stays
		// unbought, even before the 2 s wait.
		s.Do("click ShopTrail3", "click ShopTrail2", "wait 2");
		Assert.Equal((3, 1000, false), (s.Load<int>("trail"), s.Load<int>("score"), s.Load<bool>("trail_2_bought")));
		Assert.Equal("1000", s.Text("ScoreText"));
	}

	[Fact]
	public void FlipsAreLockedByLevelAndPriceTrailsAndTargetsByPriceAlone()
	{
		using Session s = Shop(100000, 10);
		// At level 10, flip 2 stays locked. Trail 4 and target 2 together cost 14000.
		s.Do("click ShopFlip2", "click ShopTrail4", "wait 1", "click ShopTarget2", "wait 1");
		Assert.Equal((1, 4, 2), (s.Load<int>("flip"), s.Load<int>("trail"), s.Load<int>("target")));
		Assert.Equal(100000 - 9000 - 5000, s.Load<int>("score"));
	}

	[Fact]
	public void APickedColourPreviewsCloseRevertsAndOkChargesAndApplies()
	{
		using Session s = Shop(12000);
		GM_Shop shop = s.Find<GM_Shop>("GM_Shop");
		Color before = shop.diver.color;
		// Red previews on the shop diver and its button and hides Flips. Close reverts both.
		s.Do("click ButtonBodyColor", "click ColorPicker(Clone) #FF0000");
		Assert.Equal((new Color(1, 0, 0), new Color(1, 0, 0)), (shop.diverBodyShop.color, shop.changeBody_img.color));
		Assert.Null(GameObject.Find("Flips"));
		s.Do("click ButtonClose", "wait 0.1");
		Assert.Equal(before, shop.diverBodyShop.color);
		Assert.NotNull(GameObject.Find("Flips"));
		// Green is bought for 10000, taking the score from 12000 to 2000. Blue with 2000 left is
		// not applied, and OK dims to alpha 0.15. The bought green ends up on the game diver's
		// first material.
		s.Do("click ButtonBodyColor", "click ColorPicker(Clone) #00FF00", "click ButtonOK", "wait 2");
		Assert.Equal((Color.green, 2000, "2000"), (shop.diver.color, s.Load<int>("score"), s.Text("ScoreText")));
		s.Do("click ButtonBodyColor", "click ColorPicker(Clone) #0000FF", "wait 1.1", "click ButtonOK");
		Assert.Equal(Color.green, shop.diver.color);
		Assert.Equal(0.15f, s.Find<Image>("ButtonOK").color.a, 3);
		s.Do("click ButtonClose", "click ButtonBack", "wait 0.1");
		Assert.Equal(Color.green, s.GM.diver_cs.body_rd.sharedMaterials[0].color);
	}
}
