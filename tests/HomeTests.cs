// The home screen, tree, feeding, ad letter, history, menu, links, tutorial, buttons and name input.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests {
	/// <summary>
	/// Both read the singleton on every use instead of caching it, so they follow whatever instance
	/// exists at that moment.
	/// </summary>
	static UserData User { get { return ResourceSingletonBehavior<UserData>.Instance; } }
	static UserConfig Config { get { return ResourceSingletonBehavior<UserConfig>.Instance; } }
	/// <summary>
	/// The pet under the home player unit; tests send it animation events, read its triggers and
	/// count its children.
	/// </summary>
	const string Pet = "UI Root/HomePlayerUnit/Fenrovio(Clone)";

	// The saves written first through the game's own code (tutorial over, or at the step given), then a new start at home.
	static Play Home(string name, int seed = 1, Action setup = null, int tutorial = 10) {
		Play p = new Play(name, seed);
		// The tutorial step is saved first, 10 meaning finished; setup runs after it, so setup may
		// change config and save that itself.
		Config.Tutorial.homeState = tutorial;
		Config.SaveTutorial();
		setup?.Invoke();
		// Only common and chara data are saved here, so setup's changes to them need no save of
		// their own, while score or skill changes must be saved inside setup.
		User.SaveCommon();
		User.SaveChara();
		// A second host on the same folder and seed; unlike Restart it is not started, and the
		// load command brings up home.
		new Host(p.Folder, seed);
		p.Do("load home", "wait 0.1");
		return p;
	}

	static int Count(string path) { return Play.Find(path).transform.childCount; }
	static string[] Names(string path) { Transform t = Play.Find(path).transform; return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name).ToArray(); }
	static string[] Triggers(string path) { return Play.Find(path).GetComponent<Animator>().triggers.ToArray(); }
	static string Sprite(string path) { return Play.Find(path).GetComponent<UISprite>().spriteName; }
	static float Fill(string path) { return Play.Find(path).GetComponent<UISprite>().fillAmount; }
	/// <summary>
	/// A control counts as locked when its BoxCollider is disabled, so taps cannot reach it.
	/// </summary>
	static bool Locked(string path) { return !Play.Find(path).GetComponent<BoxCollider>().enabled; }
	static int Step { get { return Config.Tutorial.homeState; } }

	// Each harvested apple gets its drop animation's end event, then flies to its box.
	static void Fly(Play p) {
		// At most ten rounds, so an apple that never leaves the list cannot loop forever; each
		// round ends the first apple's drop and waits a second for it to fly.
		for (int i = 0; i < 10 && Count("HarvestAppleList") > 0; i++) p.Do("event \"HarvestAppleList/" + Names("HarvestAppleList")[0] + "\" ChangeState HARVEST", "wait 1");
	}

	static void EatEnd(Play p, int times) {
		// Each call ends one eating animation; in the feeding test three calls empty the pet's
		// children.
		for (int i = 0; i < times; i++) p.Do("event \"" + Pet + "\" OnAnimationEnd");
	}

	// Level: the last threshold reached; the percent to the next is cut (not rounded) to one decimal; a status title
	// holds from its key to the next; past the last key, the last title and a full bar.
	[Fact]
	public void HomeScreenShowsTheSavedCountsLevelAndStatus() {
		// BGM off is saved inside setup because Home itself saves only user data.
		Play p = Home("home-screen", 1, () => {
			User.Common.apple = 123;
			User.Common.goldenApple = 4;
			User.GetSelectChara().exp = 59;
			Config.BGMOn = false;
			Config.Save();
		});
		Assert.Equal(new[] { "123", "4", "4" }, new[] { Play.Label("AppleBox/Label"), Play.Label("GoldenAppleBox/Label"), Play.Label("goldappleIcon/Label") });
		Assert.Equal("kago_golden_apple", Sprite("GoldenAppleBox/Box"));
		// Exp 59 gives level 2 with 29 of 30 toward level 3: 96.666…% is cut to 96.6, not rounded
		// to 96.7, and the bar fill is 29/30.
		Assert.Equal(new[] { "2", "2", "96.6%" }, new[] { Play.Label("LvBox/Label"), Play.Label("levelGauge/levelLabel"), Play.Label("levelGauge/expLabel") });
		Assert.Equal(29f / 30f, Fill("levelGauge/bar"), 3);
		// Each status gauge shows its own title, and the first bar is 59/60 full.
		Assert.Equal(new[] { "ねぼけまなこ", "生まれたて", "すかんぴん" }, new[] { 1, 2, 3 }.Select(i => Play.Label("statusGauge0" + i + "/label")));
		Assert.Equal(59f / 60f, Fill("statusGauge01/bar"), 3);
		// The pet starts with exactly one idle trigger, one of these four.
		Assert.Contains(Triggers(Pet).Single(), new[] { "normal", "sitting", "lie", "smile" });
		string printed = string.Join("\n", Engine.Printed);
		Assert.Contains("AdTypeIcon", printed);
		Assert.Contains("ad: register full screen spot", printed);
		Assert.Contains("sound: mute HomeBGM(Clone)", printed);
		User.GetSelectChara().exp = 900000;
		p.Do("load home", "wait 0.1");
		// Loading home a second time must not leave two music objects.
		Assert.Single(Engine.objects, o => o && o.tag == "HomeBGM");
		// Exp 900000 lies past the last keys: level 99, 100% and the last status title with a full
		// bar.
		Assert.Equal(new[] { "99", "100%", "レジェンドもふもふ" }, new[] { Play.Label("LvBox/Label"), Play.Label("levelGauge/expLabel"), Play.Label("statusGauge02/label") });
		Assert.Equal(1f, Fill("statusGauge02/bar"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PressingTheTreeSchedulesThePushAndItsReleaseHarvestsTheApples() {
		// Four ordinary apples and one golden one, so the harvest is easy to count.
		Play p = Home("home-tree", 1, () => User.Common.treeAppleList = new[] { 1, 1, 1, 1, 2 }.ToList());
		Assert.Equal(5, Count("AppleTree/AppleList"));
		long planted = User.Common.treeUpdateTime;
		string printed = p.Do("press AppleTree", "release");
		// Exactly one push notification is scheduled for the press.
		Assert.Equal(1, printed.Split('\n').Count(l => l.StartsWith("push: \"りんごの木がいっぱいになったよ！\" at ")));
		p.Do("event AppleTree OnAnimationAppleRelease", "wait 0.05");
		// Apples leave the tree over time: two are gone 0.05 s after the release event, the rest
		// 0.1 s later.
		Assert.Equal(3, Count("AppleTree/AppleList"));
		p.Do("wait 0.1");
		Assert.Equal(0, Count("AppleTree/AppleList"));
		// Counts are saved before any apple flies: 400 + 4 × 10 = 440 apples and 1 + 1 = 2 golden,
		// with the tree list emptied and its time moved on.
		Assert.Contains("\"apple\":440,\"goldenApple\":2,\"selectCharaID\":1,\"skillExp\":0,\"treeAppleList\":[]", p.Do("save userCommon"));
		Assert.True(User.Common.treeUpdateTime > planted);
		Fly(p);
		Assert.Equal(new[] { "440", "2" }, new[] { Play.Label("AppleBox/Label"), Play.Label("GoldenAppleBox/Label") });
		Assert.Empty(Engine.Errors);
	}

	// An apple grows per 3 h up to the 5 slots (1 % golden, one at a time); the rest of a period carries on unless
	// the tree is full; a clock set back empties the tree.
	[Fact]
	public void TreeRegrowthFollowsTheClock() {
		// pop is one growth period of 3 h, in ticks.
		long now = DateTime.UtcNow.Ticks, pop = TimeSpan.TicksPerHour * 3;
		// Six periods back fills all five slots; with seed 27 exactly one grown apple is golden,
		// and a full tree sets its time to the load.
		Play p = Home("home-regrow", 27, () => User.Common.treeUpdateTime = now - pop * 6);
		Assert.Equal(new[] { 1, 1, 1, 1, 2 }, User.Common.treeAppleList);
		Assert.Single(Names("AppleTree/AppleList"), n => n == "GoldenApple(Clone)");
		Assert.True(User.Common.treeUpdateTime >= now);
		// Set 7 h back with two apples: two whole periods add two apples (4 in all) and the time
		// moves on by exactly 6 h, keeping the 1 h left over.
		Reload(p, new[] { 1, 1 }, now - pop * 7 / 3);
		Assert.Equal(4, Count("AppleTree/AppleList"));
		Assert.Equal(now - pop * 7 / 3 + pop * 2, User.Common.treeUpdateTime);
		// Half a period grows nothing and leaves the time as it was.
		Reload(p, new[] { 1, 1 }, now - pop / 2);
		Assert.Equal(2, Count("AppleTree/AppleList"));
		Assert.Equal(now - pop / 2, User.Common.treeUpdateTime);
		// A time ahead of the clock empties the tree and sets the time below that future value,
		// and the empty list reaches the save.
		Reload(p, new[] { 1, 2, 1 }, now + pop);
		Assert.Equal(0, Count("AppleTree/AppleList"));
		Assert.True(User.Common.treeUpdateTime < now + pop);
		Assert.Contains("\"treeAppleList\":[]", p.Do("save userCommon"));
		Assert.Empty(Engine.Errors);
	}

	static void Reload(Play p, int[] apples, long time) {
		// The values go through the save so that the home start reads them from disk.
		User.Common.treeAppleList = apples.ToList();
		User.Common.treeUpdateTime = time;
		User.SaveCommon();
		p.Do("load home", "wait 0.1");
	}

	[Fact]
	public void ApplesPickedFromTheBoxAreEatenOverThePetOrFlyBack() {
		Play p = Home("home-feed");
		// A touch and then a press on the box picks up an apple holding ten, taken from the box at
		// once (400 → 390).
		p.Do("touch 200 300", "press AppleBox");
		Assert.Equal(10, Play.Find("ApplePicker/Apple(Clone)").GetComponent<HomeApple>().holdCount);
		Assert.Equal("390", Play.Label("AppleBox/Label"));
		// Releasing while the picker overlaps the pet feeds it: the eat sound plays, the 10 apples
		// stay spent and the chara gains 10 exp.
		Assert.Contains("sound: play once SE_005", p.Do("trigger ApplePicker HomePlayerUnit", "release"));
		Assert.Contains("\"apple\":390", p.Do("save userCommon"));
		Assert.Contains("\"exp\":10", p.Do("save userChara"));
		Assert.Contains("eat", Triggers(Pet));
		// The effect's two events start the level gauge animation and remove the effect.
		p.Do("event eatEffect(Clone) levelGaugeAnimetion", "event eatEffect(Clone) onAnimationEnd");
		Assert.True(Play.Find("levelGauge").GetComponent<Animator>().enabled && !GameObject.Find("eatEffect(Clone)"));
		EatEnd(p, 2);
		Assert.Equal(1, Count(Pet));
		EatEnd(p, 1);
		Assert.Equal(0, Count(Pet));
		// Released away from the pet, the ten picked apples fly back: the box shows 380 at first
		// and 390 a second later, as saved.
		p.Do("untrigger ApplePicker HomePlayerUnit", "touch 200 300", "press AppleBox", "move 300 600", "release");
		Assert.Equal("380", Play.Label("AppleBox/Label"));
		Assert.NotNull(Play.Find("/UI Root/Apple(Clone)"));
		p.Do("wait 1");
		Assert.Equal("390", Play.Label("AppleBox/Label"));
		Assert.Contains("\"apple\":390", p.Do("save userCommon"));
		Assert.Empty(Engine.Errors);
	}

	// Golden apples add skill exp too and unlock (as new) exactly the skills whose threshold lies in (old, new].
	[Fact]
	public void GoldenApplesUnlockTheSkillsWhoseThresholdIsCrossed() {
		// 30 golden apples and skillExp 20; the skill button's badge reads 2 before feeding.
		Play p = Home("home-golden", 1, () => { User.Common.goldenApple = 30; User.Common.skillExp = 20; });
		Assert.Equal("2", Play.Label("buttonSkill/Batch/BatchLabel"));
		p.Do("touch 200 300", "press GoldenAppleBox", "trigger ApplePicker HomePlayerUnit", "release", "wait 0.1");
		// Ten golden apples are fed: 30 → 20, skillExp 20 → 30 and chara exp 0 → 10.
		Assert.Contains("\"apple\":400,\"goldenApple\":20,\"selectCharaID\":1,\"skillExp\":30", p.Do("save userCommon"));
		Assert.Contains("\"exp\":10", p.Do("save userChara"));
		// Only skill 4 has its threshold in (20, 30], so it alone joins, saved as new, and the
		// badge rises to 3.
		Assert.Equal(new[] { "1", "2", "4" }, User.GetUserSkillByAll().Keys.OrderBy(k => k));
		Assert.Contains("\"4\":{\"skillID\":4,\"exp\":0,\"newFlg\":true}", p.Do("save userSkill"));
		Assert.Equal("3", Play.Label("buttonSkill/Batch/BatchLabel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void InAdModeThePetBringsALetterWhoseAdGrantsAReward() {
		// With seed 14 home starts in ad mode, where the pet's only trigger is bringLetter.
		Play p = Home("home-ad", 14);
		Assert.Equal(new[] { "bringLetter" }, Triggers(Pet));
		Assert.Contains("sound: play once SE_007", p.Do("press HomePlayerUnit", "release"));
		Assert.Contains("push", Triggers(Pet));
		Assert.EndsWith("宛に", Play.Label("AdConfirmWin(Clone)/subtitle/NameLabel"));
		// Refusing and then pressing the pet again leaves one confirm window, not two.
		p.Do("click AdConfirmWin(Clone)/refuseButton refuseAdvertise", "press HomePlayerUnit", "release");
		Assert.Single(Engine.objects, o => o && o.name == "AdConfirmWin(Clone)");
		// Viewing shows the interstitial and grants 10 apples (400 → 410), saved at once, and the
		// pet smiles.
		Assert.Contains("ad: show spot ANDROID_SPOT_ID_INTERSTITIAL", p.Do("click AdConfirmWin(Clone)/viewButton viewAdvertise", "wait 0.1"));
		Assert.Equal("10", Play.Label("AdRewardWin(Clone)/RewardApple"));
		Assert.Equal("410", Play.Label("AppleBox/Label"));
		Assert.Contains("\"apple\":410", p.Do("save userCommon"));
		Assert.Contains("smile", Triggers(Pet));
		p.Do("click AdRewardWin(Clone)/closeButton close", "press HomePlayerUnit", "release");
		// After the reward closes, pressing the pet opens neither window, so the letter comes only
		// once.
		Assert.Null(GameObject.Find("AdRewardWin(Clone)") ?? GameObject.Find("AdConfirmWin(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HistoryDrawsTheSavedScoresThenOffersTheReview() {
		// With no scores saved the history pop-up shows only its no-data text.
		Play p = Home("home-history-empty");
		p.Do("click buttonScore historyScore");
		Assert.Equal("データがない！", Play.Label("HistoryScore(Clone)/subTitleLabel(Clone)"));
		p = Home("home-history", 1, () => {
			// Two scores are pushed and saved, and reviewCount is set to 0 so the review window
			// follows the close.
			ResourceSingletonBehavior<ScoreData>.Instance.scoreQueue = 100;
			ResourceSingletonBehavior<ScoreData>.Instance.scoreQueue = 300;
			ResourceSingletonBehavior<ScoreData>.Instance.Save();
			Config.Tutorial.reviewCount = 0;
			Config.SaveTutorial();
		});
		p.Do("click buttonScore historyScore");
		Transform popUp = Play.Find("UI Root/HistoryScore(Clone)").transform, tap = popUp.Find("tap");
		// The labels are 0 followed by the two saved scores.
		Assert.Equal(new[] { "0", "100", "300" }, Engine.objects.Where(o => o.name == "label(Clone)").Select(o => o.GetComponent<UILabel>().text));
		Assert.Equal(2, Names("UI Root/HistoryScore(Clone)").Count(n => n.StartsWith("line(Clone)")));
		float from = tap.localPosition.x;
		p.Do("wait 0.5");
		// The tap marker moves right while the pop-up stays open.
		Assert.True(tap.localPosition.x > from);
		Assert.Contains("imobile: iconn show", p.Do("click HistoryScore(Clone)/closeButton close", "wait 0.1"));
		Assert.Null(GameObject.Find("HistoryScore(Clone)"));
		// Offering the review puts reviewCount back to 3.
		Assert.Contains("\"reviewCount\":3", p.Do("save configTutorial"));
		Assert.Contains("open url: https://", p.Do("click reviewWin(Clone)/agree reviewAgree", "wait 0.1"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MenuSwitchesSoundAndOpensHelpPlayStyleCreditAndInform() {
		Play p = Home("home-menu");
		p.Do("click \"UI Root/menuButton\" goMenu", "wait 0.1");
		// Both sounds start on; switching each off mutes the home music and is saved at once.
		Assert.Equal("sound_on", Sprite("SeLabel"));
		Assert.Contains("sound: mute HomeBGM(Clone)", p.Do("click SESwitch SEButton", "click BGMSwitch BGMButton"));
		Assert.Contains("{\"seOn\":false,\"bgmOn\":false}", p.Do("save configCommon"));
		Assert.Equal(new[] { "sound_off", "bgm_off" }, new[] { Sprite("SeLabel"), Sprite("BGMLabel") });
		Assert.Equal("btn01", Play.Find("BGMSwitch").GetComponent<UIButton>().normalSprite);
		p.Do("click MenuRoot(Clone)/help helpButton");
		Assert.Contains("webview: load http://localhost:8000/faq/", p.Do("click helpUI/faq openFAQ"));
		// Each help page sets the child label's sprite, and the terms of service also add the
		// agreement scroll under the menu.
		Assert.Equal("f&q", Sprite("helpChildLabel"));
		p.Do("click backToHelp", "wait 0.1", "click helpUI/usePolicy openUsePolicy");
		Assert.Equal("terms_of_service", Sprite("helpChildLabel"));
		Assert.NotNull(Play.Find("MenuRoot(Clone)/ScrollAgreement(Clone)"));
		p.Do("click backToHelp", "wait 0.1");
		Assert.Contains("webview: load http://localhost:8000/privacy/", p.Do("click helpUI/privacy openPrivacy"));
		p.Do("click closeAll", "wait 0.1");
		Assert.Null(GameObject.Find("MenuRoot(Clone)"));
		p.Do("click \"UI Root/menuButton\" goMenu", "wait 0.1", "click MenuRoot(Clone)/playStyle openPlayStyle", "wait 0.1");
		// Play style has pages 01 to 09; after one next, two befores leave the page at 01.
		Assert.Equal(new[] { "01", "09" }, new[] { Play.Label("pageLabel"), Play.Label("maxPageLabel") });
		p.Do("click PlayStyle(Clone)/next buttonNext");
		Assert.Equal("help_head02", Sprite("PlayStyle(Clone)/titleLabel"));
		p.Do("click PlayStyle(Clone)/before buttonBefore", "click PlayStyle(Clone)/before buttonBefore");
		Assert.Equal("01", Play.Label("pageLabel"));
		p.Do("click MenuRoot(Clone)/credit openCredit", "wait 0.1");
		// Opening the credit closes the play style window.
		Assert.Null(GameObject.Find("PlayStyle(Clone)"));
		p.Do("click Credit(Clone)/close Close", "wait 0.1");
		Assert.Contains("open url: http://localhost:8000/information/", p.Do("click MenuRoot(Clone)/inform goInform"));
		p.Do("click MenuRoot(Clone)/close goMenu", "wait 0.1");
		Assert.Null(GameObject.Find("MenuRoot(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LinksConfirmThenOpenTheRecommendOrInformationPage() {
		Play p = Home("home-links");
		// Starting home already loads the information page in the webview.
		Assert.Contains("webview: load http://localhost:8000/information/", string.Join("\n", Engine.Printed));
		p.Do("press RecommendButton", "release");
		// The recommend confirm window has its own subtitle, and the information one does not
		// start with it.
		Assert.StartsWith("他の", Play.Label("subtitle/Label"));
		Assert.Contains("open url: http://localhost:8000/recommend/", p.Do("click InfoConfirmWin(Clone)/viewButton viewInformation", "wait 0.1"));
		p.Do("press informationButton", "release");
		Assert.False(Play.Label("subtitle/Label").StartsWith("他の"));
		// Refusing opens nothing; only the view button after a new press opens the page.
		Assert.DoesNotContain("open url", p.Do("click InfoConfirmWin(Clone)/refuseButton refuseInformation", "wait 0.1", "press informationButton", "release"));
		Assert.Contains("open url: http://localhost:8000/information/", p.Do("click InfoConfirmWin(Clone)/viewButton viewInformation"));
		// The post button opens the recommend page with no confirm window.
		Assert.Contains("open url: http://localhost:8000/recommend/", p.Do("press PostButton", "release"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HomeTutorialGuidesEachStepAndSavesIt() {
		// Step 0: only the play button works, and it carries a glitter.
		Play p = Home("home-tutorial-play", 1, null, 0);
		Assert.False(Locked("buttonPlay"));
		Assert.True(Locked("buttonSkill") && Locked("buttonScore") && Locked("AppleBox") && Locked("RecommendButton"));
		Assert.NotNull(Play.Find("buttonPlay/ButtonGlitter04(Clone)"));
		// Step 1 shows its pop-up with play and the box locked; ending the pop-up animation and
		// tapping it saves step 2.
		p = Home("home-tutorial", 1, null, 1);
		Assert.Equal("助けてくれたおかげでリンゴがふえたよ", Play.Label("PopUpUpper(Clone)/WindowBase/Window/Label"));
		Assert.True(Locked("buttonPlay") && Locked("AppleBox"));
		p.Do("event PopUpUpper(Clone) OnAnimationEnd", "press PopUpUpper(Clone)", "release", "wait 0.1");
		Assert.Contains("\"homeState\":2", p.Do("save configTutorial"));
		Assert.NotNull(Play.Find("PopUpBelow(Clone)"));
		// The push animation event on the tree moves to step 3, and harvesting and flying every
		// apple reaches 5.
		p.Do("press AppleTree", "release", "event AppleTree Play \"Base Layer.appleTree_push\"");
		Assert.Equal(3, Step);
		p.Do("event AppleTree OnAnimationAppleRelease", "wait 0.3");
		Fly(p);
		Assert.Equal(5, Step);
		// The box stays locked until the step-5 pop-up's animation ends.
		Assert.True(Locked("AppleBox"));
		p.Do("event PopUpUpper(Clone) OnAnimationEnd", "wait 0.1");
		Assert.False(Locked("AppleBox"));
		p.Do("touch 200 300", "press AppleBox", "trigger ApplePicker HomePlayerUnit", "release", "wait 0.1");
		Assert.Equal(6, Step);
		// Three eat ends plus the pop-up end move from 6 to 7; feeding golden apples gives 8, and
		// three more ends give 9.
		EatEnd(p, 3);
		p.Do("wait 0.1", "event PopUpUpper(Clone) OnAnimationEnd", "wait 0.1");
		Assert.Equal(7, Step);
		p.Do("touch 200 300", "press GoldenAppleBox", "release", "wait 0.1");
		Assert.Equal(8, Step);
		EatEnd(p, 3);
		p.Do("wait 0.1");
		Assert.Contains("\"homeState\":9", p.Do("save configTutorial"));
		// At step 9 only the skill button is open, with a glitter of its own.
		Assert.True(!Locked("buttonSkill") && Locked("buttonPlay") && Locked("GoldenAppleBox"));
		Assert.NotNull(Play.Find("buttonSkill/ButtonGlitter05(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	// A restart goes back from a waiting step to the step that guides it, and skips a step whose apples are gone.
	[Fact]
	public void RestartResumesAtTheAdjustedTutorialStep() {
		// Saved at step 3, the restart goes back to 2 and shows the lower pop-up again.
		Home("home-resume", 1, null, 3);
		Assert.Equal(2, Step);
		Assert.NotNull(GameObject.Find("PopUpBelow(Clone)"));
		// Saved at step 4, the upper pop-up shows again with the label checked next.
		Home("home-resume", 1, null, 4);
		Assert.Equal("さっそくたべさせてあげよう！", Play.Label("PopUpUpper(Clone)/WindowBase/Window/Label"));
		// Step 2 with an empty tree and a fresh time skips to 5, and step 6 with no golden apples
		// skips to 9.
		Play p = Home("home-resume", 1, () => { User.Common.treeUpdateTime = DateTime.UtcNow.Ticks; User.Common.treeAppleList.Clear(); }, 2);
		Assert.Contains("\"homeState\":5", p.Do("save configTutorial"));
		p = Home("home-resume", 1, () => User.Common.goldenApple = 0, 6);
		Assert.Contains("\"homeState\":9", p.Do("save configTutorial"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HomeButtonsLoadTheirScenes() {
		Play p = Home("home-buttons");
		// Each scene change here is driven by the button's OnAnimationFinish event.
		p.Do("event buttonPlay OnAnimationFinish", "wait 0.1");
		Assert.Equal("boostItem", Application.loadedLevelName);
		p.Do("load home", "wait 0.1", "event buttonSkill OnAnimationFinish", "wait 0.1");
		Assert.Equal("skillSelect", Application.loadedLevelName);
		p.Do("event buttonHome OnAnimationFinish", "wait 0.1");
		Assert.Equal("home", Application.loadedLevelName);
		p.Do("event debug OnAnimationFinish", "wait 0.1");
		Assert.Equal("debug", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NameInputChecksTheNameSavesItAndGoesOn() {
		Play p = new Play("home-name", 1, "inputName");
		// Seven characters bring the length error, and the shown name stays the default.
		p.Do("wait 0.1", "click name_btn InputString", "type あいうえおかき");
		Assert.StartsWith("6文字以上", Play.Label("errarText"));
		Assert.Equal("ハナ", Play.Label("charaLabel"));
		p.Do("type ab c");
		// The input ab c brings the invalid-character error.
		Assert.StartsWith("使えない文字", Play.Label("errarText"));
		p.Do("click try_btn retryButton");
		// Retry restores the default name and the back button.
		Assert.True(Play.Label("charaLabel") == "ハナ" && Play.Find("back_btn").activeSelf);
		p.Do("click name_btn InputString", "type ポチ");
		Assert.True(Play.Find("checkText").activeSelf && Play.Find("ok_btn").activeSelf && !Play.Find("errarText").activeSelf);
		p.Do("click ok_btn okNameButton", "wait 0.1");
		Assert.Contains("\"name\":\"\\u30dd\\u30c1\"", p.Do("save userChara"));
		Assert.True(Play.Find("fixText").activeSelf && Play.Find("end_btn").activeSelf);
		// After confirming, the name button is gone and only the end button leads on, to skill
		// select.
		Assert.Null(GameObject.Find("name_btn"));
		p.Do("click end_btn buttonPush", "wait 0.1");
		Assert.Equal("skillSelect", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}
}
