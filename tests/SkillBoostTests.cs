// Skill select, the skill and boost tutorials and the boost items, driven through the host;
// then BoostItemManager's credit and selection rules and skillSelect's name/ID rules.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh player from Player or Play and drives scenes through p.Do. p.Do returns
/// the host's printed output, which the asserts search.
/// </summary>
public class SkillBoostTests {
	// A player with the apples given who owns skill 1 and the skills given; tutorials done when asked.
	static Play Player(string name, int apples, bool tutorialsDone, params int[] skills) {
		Play p = new Play(name, 1);
		foreach (int id in skills) UserData.Instance.AddSkill(new UserData.UserSkill(id));
		UserData.Instance.Common.apple = apples;
		UserConfig.ConfigTutorial t = UserConfig.Instance.Tutorial;
		// The chained assignment sets all five tutorial flags to the same value.
		t.skillNewFlag = t.skillStatusFlag = t.skillGameFlag = t.boostItemFlag = t.boostItemLastMsgFlag = tutorialsDone;
		return p;
	}

	static UIButton Button(string path) { return Play.Find(path).GetComponent<UIButton>(); }
	static UISprite Sprite(string path) { return Play.Find(path).GetComponent<UISprite>(); }
	/// <summary>
	/// An enabled BoxCollider stands for a control that takes input. A false result means the
	/// button is locked.
	/// </summary>
	static bool On(string path) { return Play.Find(path).GetComponent<BoxCollider>().enabled; }
	/// <summary>
	/// Closing a popup needs its OnAnimationEnd event first, then a press and a release, then a
	/// short wait.
	/// </summary>
	static void ClosePopUp(Play p, string popUp) { p.Do("event " + popUp + " OnAnimationEnd", "press " + popUp, "release", "wait 0.1"); }

	[Fact]
	public void SkillSelectShowsOwnedLockedAndNewSkillsAndSelectsAnOwnedOne() {
		// The player owns skills 1, 2 and 4, so skill 3 is the locked one. Freshly added skills 2
		// and 4 are new.
		Play p = Player("skill-select", 400, true, 2, 4);
		UserData.Instance.GetUserSkill(1).newFlg = false;
		// The exp value drives the locked skill's bar checked below: 30 of 389.
		UserData.Instance.Common.skillExp = 30;
		p.Do("load skillSelect", "wait 0.1");
		// Skill 1 starts as the selection, shown by the "On" sprite on its button.
		Assert.Equal("skill01On", Button("skill01").normalSprite);
		Assert.Equal("よこにたぷたぷ", Play.Label("selectSkillText"));
		Assert.Equal("skill03_disabled", Sprite("skill03").spriteName);
		Assert.Equal("skill02", Sprite("skill02").spriteName);
		Assert.True(Play.Find("skill02/new").activeSelf);
		Assert.Equal("NEW", Play.Label("skill02/new"));
		Assert.False(Play.Find("skill01/new").activeSelf);
		// The new-skill icon shows because skills 2 and 4 are still new.
		Assert.True(Sprite("newSkillIcon").enabled);
		Assert.Equal("skill_name01", Play.Find("ketuSkillName").GetComponent<SpriteRenderer>().sprite.name);

		// Selecting skill 4 moves the "On" sprite and the selected marker from skill 1 to skill 4.
		// It also saves skillID 4 in userChara.
		p.Do("click skill/skill04 OnClick", "wait 0.1");
		Assert.Equal("skill04On", Sprite("skill04").spriteName);
		Assert.True(Sprite("skill04/selected").enabled);
		Assert.Equal("skill01", Sprite("skill01").spriteName);
		Assert.False(Sprite("skill01/selected").enabled);
		Assert.Equal("ほしがふえるよ", Play.Label("selectSkillText"));
		Assert.Contains("\"skillID\":4", p.Do("save userChara"));
		// Its NEW label goes; the saved new flag stays until its first use in a round.
		Assert.False(Play.Find("skill04/new").activeSelf);
		Assert.True(UserData.Instance.GetUserSkill(4).newFlg);
		Assert.Equal("skill04", Sprite("skillPopUP(Clone)/skillIcon").spriteName);
		Assert.Equal("ほしがふえるよ", Play.Label("skillPopUP(Clone)/skillName"));
		Assert.Equal("クッキーとチョコをボムブロックに変えるよ", Play.Label("skillPopUP(Clone)/skillText"));
		Assert.Equal("※フィーバー中は使えないよ", Play.Label("skillPopUP(Clone)/attentionText"));
		// An owned skill's bar is full.
		Assert.Equal(1f, Sprite("skillbar").fillAmount);
		// hamObject stays hidden while the popup is open and comes back when it closes.
		Assert.False(Play.Find("hamObject").activeSelf);
		p.Do("click closeButton OnClick", "wait 0.1");
		Assert.Null(GameObject.Find("skillPopUP(Clone)"));
		Assert.True(Play.Find("hamObject").activeSelf);

		// A locked skill shows its popup but is not selected.
		p.Do("click skill/skill03 OnClick", "wait 0.1");
		Assert.Equal("skill03_disabled", Sprite("skillIcon").spriteName);
		// 30 / 389 is about 0.0771, compared to 4 decimal places.
		Assert.Equal(30f / 389f, Sprite("skillbar").fillAmount, 4);
		// The selection is unchanged: skill03 keeps its plain sprite and the text still names
		// skill 4.
		Assert.Equal("skill03", Button("skill03").normalSprite);
		Assert.Equal("ほしがふえるよ", Play.Label("selectSkillText"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SkillTutorialShowsTheNewSkillThenTheStatusThenLeadsToPlay() {
		// Tutorials are not done and skill 2 is new, so the skill tutorial runs on load.
		Play p = Player("skill-tutorial", 400, false, 2);
		p.Do("load skillSelect", "wait 0.1");
		Assert.Equal("黄金リンゴで\nスキルを覚えたよ！", Play.Label("PopUpBelow(Clone)/WindowBase/Window/Label"));
		// While the first tutorial popup is open, neither the new skill nor Play takes input.
		Assert.False(On("skill02"));
		Assert.False(On("button/buttonPlay"));
		ClosePopUp(p, "PopUpBelow(Clone)");
		Assert.True(On("skill02"));
		Assert.NotNull(Play.Find("skill02/ButtonGlitter03(Clone)"));
		p.Do("click skill/skill02 OnClick", "wait 0.1");
		// The click saves skillNewFlag while skillStatusFlag is still false. The asserted JSON
		// relies on that field order.
		Assert.Contains("\"skillNewFlag\":true,\"skillStatusFlag\":false", p.Do("save configTutorial"));
		Assert.Equal("赤いリンゴで成長するよ！", Play.Label("PopUpBelow(Clone)/WindowBase/Window/Label"));
		ClosePopUp(p, "PopUpBelow(Clone)");
		// Closing the status popup saves skillStatusFlag. skillGameFlag stays false until Play is
		// used.
		Assert.Contains("\"skillStatusFlag\":true,\"skillGameFlag\":false", p.Do("save configTutorial"));
		Assert.True(On("button/buttonPlay"));
		// Home is locked, so Play is the only way on.
		Assert.False(On("button/buttonHome"));
		Assert.NotNull(Play.Find("buttonPlay/ButtonGlitter04(Clone)"));
		// The Play button's OnAnimationFinish event is what loads boostItem and saves
		// skillGameFlag.
		p.Do("event button/buttonPlay OnAnimationFinish", "wait 0.1");
		Assert.Equal("boostItem", Application.loadedLevelName);
		Assert.Contains("\"skillGameFlag\":true", p.Do("save configTutorial"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoostTutorialLeadsToTheBombThenStartOrWithoutApplesToStartAndTheLastMessage() {
		Play p = Player("boost-tutorial", 400, false);
		p.Do("load boostItem", "wait 0.1");
		// +time is locked during the tutorial, so the host reports the click as ignored.
		Assert.Contains("ignored", p.Do("click items/+time"));
		Assert.False(On("buttonStart"));
		p.Do("click items/+bomb", "wait 0.1");
		Assert.True(BoostItemManager.Instance.getItemSelected("+bomb"));
		// Once chosen, +bomb is locked, so the tutorial choice cannot be undone.
		Assert.False(On("items/+bomb"));
		Assert.True(On("buttonStart"));
		Assert.False(On("BottomBtns/buttonHome"));
		Assert.NotNull(Play.Find("buttonStart/ButtonGlitter01(Clone)"));

		// After a round (which saves boostItemFlag), a player short of apples gets Start and the closing message, once.
		UserConfig.Instance.Tutorial.boostItemFlag = true;
		UserData.Instance.Common.apple = 100;
		p.Do("load boostItem", "wait 0.1");
		// With boostItemFlag set and 100 apples, Start is open and +bomb stays locked. The closing
		// message shows.
		Assert.True(On("buttonStart"));
		Assert.False(On("items/+bomb"));
		Assert.Equal("説明はおわりだよ\nもう１回遊んでみてね", Play.Label("PopUpUpper(Clone)/WindowBase/Window/Label"));
		Assert.Equal("tutorial_waku03", Sprite("PopUpUpper(Clone)/WindowBase/Window").spriteName);
		Assert.Contains("\"boostItemLastMsgFlag\":true", p.Do("save configTutorial"));
		// After boostItemLastMsgFlag is saved, a reload shows no tutorial and +bomb is usable
		// again.
		p.Do("load boostItem", "wait 0.1");
		Assert.Null(GameObject.Find("BoostItemTutorial(Clone)"));
		Assert.True(On("items/+bomb"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoostItemsChargeTheCreditRefundAndStartTheRoundWithTheSelection() {
		Play p = Player("boost-items", 500, true);
		// The screen is reached the same way as in play, through the Play button's
		// OnAnimationFinish on skillSelect.
		p.Do("load skillSelect", "wait 0.1", "event button/buttonPlay OnAnimationFinish", "wait 0.1");
		Assert.Equal("400", Play.Label("timePrice"));
		Assert.Equal("+TIME", Play.Label("timeLabel"));
		Assert.Equal("0", Play.Label("adPrice"));
		Assert.Equal("+APPLE", Play.Label("adLabel"));
		Assert.Equal("500", Play.Label("appleCount"));
		Assert.Equal("[ff7d7d] 50個[-]", Play.Label("missionText"));
		Assert.Equal("10", Play.Label("missionIncentive"));

		p.Do("click items/+time");
		// +time costs 400, so the shown credit drops from 500 to 100.
		Assert.Equal("100", Play.Label("appleCount"));
		Assert.Equal("タイムが10秒ふえるよ", Play.Label("selectItemText"));
		Assert.Equal("+timeOn", Sprite("items/+time").spriteName);
		Assert.True(Sprite("+time/selected").enabled);
		// +skill cannot be paid from 100. An appleEmpty notice appears, the credit stays 100 and
		// nothing is selected.
		p.Do("click items/+skill");
		Assert.NotNull(Play.Find("+skill/appleEmpty(Clone)"));
		Assert.Equal("100", Play.Label("appleCount"));
		Assert.Equal("+skill", Button("items/+skill").normalSprite);
		Assert.False(BoostItemManager.Instance.getItemSelected("+skill"));
		// The appleEmpty notice removes itself within 2.1 s.
		p.Do("wait 2.1");
		Assert.Null(Play.Find("+skill/appleEmpty(Clone)"));
		// Clicking a selected item again refunds it: 100 + 400 = 500, and the help text resets.
		p.Do("click items/+time");
		Assert.Equal("500", Play.Label("appleCount"));
		Assert.Equal("アイテムを選んでね", Play.Label("selectItemText"));
		Assert.False(Sprite("+time/selected").enabled);

		p.Do("click items/-choco", "click items/+bomb");
		// -choco costs 100 (see the rules test), so with +bomb the whole 500 is spent and the
		// credit shows 0.
		Assert.Equal("0", Play.Label("appleCount"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("HomeBGM"));
		Assert.Empty(Engine.Errors);
		// Start needs its sound click and then its OnAnimationFinish event. Entering the game
		// removes the HomeBGM object and prints only the selected items.
		string printed = p.Do("click BottomBtns/buttonStart ButtonSE", "event BottomBtns/buttonStart OnAnimationFinish", "wait 0.1");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Null(GameObject.FindGameObjectWithTag("HomeBGM"));
		Assert.Contains("\"item_id\":\"-choco\"", printed);
		Assert.Contains("\"item_id\":\"+bomb\"", printed);
		Assert.DoesNotContain("\"item_id\":\"+time\"", printed);
		// The payment is what was spent: 500 - 0.
		Assert.Equal(500, BoostItemManager.Instance.getPaymentAppleCredit());
	}

	[Fact]
	public void AdItemAsksFirstDecliningClearsItViewingShowsTheAdAndKeepsIt() {
		Play p = Player("boost-ad", 400, true);
		p.Do("load boostItem");
		// The home screen requests the interstitial before this screen.
		IMobileAd.Instance.request(IMobileAd.Instance.getConstInterstitial());
		p.Do("wait 0.1", "click items/+ad", "wait 0.1");
		Assert.Equal("[F27777]+10%[-][9A754E]UP[-]", Play.Label("adConfrim(Clone)/IncentiveLabel"));
		// Cancelling clears the ad item. The credit stays 400, since the ad's price is shown as 0.
		p.Do("click cancelButton setActiveByDisable", "wait 0.1");
		Assert.Null(GameObject.Find("adConfrim(Clone)"));
		Assert.False(BoostItemManager.Instance.getItemSelected("+ad"));
		Assert.Equal("+ad", Button("items/+ad").normalSprite);
		Assert.False(Sprite("+ad/selected").enabled);
		Assert.Equal("アイテムを選んでね", Play.Label("selectItemText"));
		Assert.Equal(400, BoostItemManager.Instance.getAppleCredit());

		p.Do("click items/+ad", "wait 0.1");
		// Viewing shows the ad and keeps +ad selected.
		Assert.Contains("ad: show spot", p.Do("click viewButton viewAdMob", "wait 0.1"));
		Assert.Null(GameObject.Find("adConfrim(Clone)"));
		Assert.True(BoostItemManager.Instance.getItemSelected("+ad"));
		Assert.Equal("+adOn", Button("items/+ad").normalSprite);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoostCreditFollowsTheSavedApplesSelectionTogglesAndResetsAndPaymentIsWhatWasSpent() {
		new Play("boost-rules", 1);
		UserData.Instance.Common.apple = 700;
		BoostItemManager m = BoostItemManager.Instance;
		// The credit starts from the saved apples.
		Assert.Equal(700, m.getAppleCredit());
		// setAppleCredit charges and returns the new credit: 700 - 400 = 300, then 300 - 100 =
		// 200.
		Assert.Equal(300, m.setAppleCredit("+time"));
		Assert.Equal(200, m.setAppleCredit("-choco"));
		// Payment is saved apples minus credit: 700 - 200 = 500. Refunding -choco gives a credit
		// of 300 and a payment of 400.
		Assert.Equal(500, m.getPaymentAppleCredit());
		Assert.Equal(300, m.setAppleCredit("-choco", true));
		Assert.Equal(400, m.getPaymentAppleCredit());

		m.setItemSelected("+bomb");
		m.setItemSelected("+speed");
		// setItemSelected toggles, so a second call unselects +speed.
		m.setItemSelected("+speed");
		Assert.True(m.getItemSelected("+bomb"));
		Assert.False(m.getItemSelected("+speed"));
		// With true as the second argument, the item is cleared rather than toggled, so it stays
		// unselected.
		m.setItemSelected("+speed", true);
		Assert.False(m.getItemSelected("+speed"));
		Assert.True(m.checkItemSelected());

		UserData.Instance.Common.apple = 900;
		// boostReset reloads the credit from the saved apples (900), zeroes the payment and clears
		// every selection.
		m.boostReset();
		Assert.Equal(900, m.getAppleCredit());
		Assert.Equal(0, m.getPaymentAppleCredit());
		Assert.False(m.checkItemSelected());
	}

	[Fact]
	public void SkillButtonNamesMapToUnpaddedOwnedIds() {
		// The player owns skills 1 and 10, so the two-digit name "skill10" is used.
		Play p = Player("skill-names", 400, true, 10);
		p.Do("load skillSelect", "wait 0.1");
		skillSelect s = Play.Find("skill").GetComponent<skillSelect>();
		Assert.False(s.isInactiveSkill("skill01"));
		Assert.False(s.isInactiveSkill("skill10"));
		Assert.True(s.isInactiveSkill("skill02"));
		// A name without a number counts as inactive.
		Assert.True(s.isInactiveSkill("skill"));
		Assert.True(s.isNewSkill("skill10"));
		Assert.True(s.isSelected("skill01"));
		// isSelected matches only the two-digit button name, so "skill1" is not taken as skill 1.
		Assert.False(s.isSelected("skill1"));
	}
}
