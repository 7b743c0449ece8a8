// Fever, skills, boosts in the round, the game tutorial and the tap hint, driven through the host.
// Column X, row Y of Parameter.mapdata has its centre at screen (70 + 80 X, 920 - 80 Y).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoundExtraTests {
	static GameMain Main { get { return GameMain.Instance; } }
	static PlayerUnit Pet { get { return GameMain.Instance.playerUnit; } }
	static StageCtrl Stage { get { return GameMain.Instance.stageCtrl; } }
	static BlockData.TYPE Type(int x, int y) { return Stage.getLineData(y).block[x].type; }
	static string Tap(int x, int y) { return "touch " + (70 + 80 * x) + " " + (920 - 80 * y); }
	static int Count(string name) { return Engine.objects.Count(o => !o.destroyed && o.name == name); }
	static bool Shown(string path) { GameObject go = Play.Find(path); return go != null && go.activeInHierarchy; }
	const string Gauge = "click Game_UI_ROOT/HamuketuGauge hamuketuGaugeTouch";

	// A round with SKILL selected, loaded as the boost screen's start button does; SEEN: the first-play info and
	// the fever and skill guides are behind the player (the block guide is not, so the tutorial object is there).
	// SETUP runs on the fresh save before the load.
	static Play Round(string name, int skill = 1, bool seen = true, bool start = true, System.Action setup = null) {
		Play p = new Play(name, 1);
		UserConfig.ConfigTutorial t = UserConfig.Instance.Tutorial;
		t.gameFirstInfo = t.gameFirstFever = t.gameFirstSkill = seen;
		setup?.Invoke();
		UserData.Instance.AddSkill(new UserData.UserSkill(skill));
		UserData.Instance.GetSelectChara().skillID = skill;
		p.Do("load game", "wait 0.1");
		if (start) p.Do("event GameMain mainInfoEnd");
		return p;
	}

	// What the boost item screen does for each item bought: the price off the credit, the item selected.
	static void Boost(params string[] items) {
		foreach (string item in items) {
			BoostItemManager.Instance.setAppleCredit(item);
			BoostItemManager.Instance.setItemSelected(item);
		}
	}

	static List<int> Table() {
		return (List<int>)typeof(StageCtrl).GetField("randTbl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Stage);
	}

	static BlockData.TYPE[,] Map() {
		BlockData.TYPE[,] m = new BlockData.TYPE[6, Stage.lineMax];
		for (int y = 0; y < Stage.lineMax; y++) for (int x = 0; x < 6; x++) m[x, y] = Type(x, y);
		return m;
	}

	[Fact]
	public void FeverAfterTheApplesBreaksEveryTouchAtOnceAndEndsWithItsMusic() {
		Play p = Round("fever-play");
		GameScore.instance.appleAdd(9);
		p.Do("wait 0.1");
		Assert.False(Main.feverMode);
		GameScore.instance.appleAdd(1);
		string printed = p.Do("wait 0.1");
		Assert.True(Main.feverMode);
		Assert.Contains("sound: play once SE_004", printed);
		Assert.Contains("sound: play fever", printed);
		Assert.True(Shown("BG_02") && !Shown("BG_01"));
		Assert.True(Shown("Fever(Clone)") && Shown("FeverWindowEff(Clone)"));
		// A drag breaks each block it passes, hard ones at once, and every block drops an apple.
		p.Do(Tap(0, 9), Tap(1, 9).Replace("touch", "move"), Tap(2, 9).Replace("touch", "move"), "release");
		Assert.True(new[] { Type(0, 9), Type(1, 9), Type(2, 9) }.All(t => t == BlockData.TYPE.NONE));
		Assert.Equal(300, GameScore.instance.score);
		Assert.Equal(3, Count("ItemApple(Clone)"));
		// After feverTime the apples left are cleared to the counter (counted apart from the fever count) and the music returns.
		printed = p.Do("wait 6", "wait 2");
		Assert.False(Main.feverMode);
		Assert.Contains("sound: play game", printed);
		Assert.True(Shown("BG_01") && !Shown("BG_02"));
		Assert.False(Shown("Fever(Clone)") || Shown("FeverWindowEff(Clone)"));
		Assert.Equal(0, Count("ItemApple(Clone)"));
		Assert.Equal("0013", Play.Label("AppleNumLabel"));
		Assert.Equal(0, GameScore.instance.feverCnt);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FeverLastsFeverTimeOfPlayAndEndsIntoTheCountdownMusicLate() {
		Play p = Round("fever-timer");
		Main.lifeTime = 14.5f;
		GameScore.instance.appleAdd(10);
		p.Do("wait 0.05");
		Assert.True(Main.feverMode);
		string printed = p.Do("wait 5.9");
		Assert.True(Main.feverMode);
		Assert.DoesNotContain("sound: play countdown", printed);
		printed = p.Do("wait 0.1");
		Assert.False(Main.feverMode);
		Assert.Contains("sound: play countdown", printed);
		Assert.DoesNotContain("sound: play game", printed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FullGaugeRunsTheEffectThenTheSelectedSkill() {
		Play p = Round("skill-play");
		GameScore.instance.hamuketuAdd(5);
		p.Do("wait 0.1");
		Assert.Equal(5, Enumerable.Range(1, 6).Count(i => Shown("HamuketuGauge_0" + i)));
		Assert.Contains("ignored", p.Do(Gauge));
		GameScore.instance.hamuketuAdd(1);
		p.Do("wait 0.1");
		Assert.True(Shown("HamuketuGauge_06"));
		Assert.True(Play.Find("HamuketuGauge_eff").GetComponent<UISprite>().enabled);
		string printed = p.Do(Gauge);
		Assert.Contains("sound: play once SE_002", printed);
		Assert.Contains("history_play_skill_use | GameMain#Skill", printed);
		Assert.True(Shown("SkillEffectTap(Clone)"));
		Assert.Equal(0, GameScore.instance.hamuketu);
		// The effect holds the clock and the pet until it has faded; then the skill (horizontal) clears rows 3 and 4.
		float time = Main.lifeTime;
		p.Do("wait 1.7");
		Assert.Equal(time, Main.lifeTime);
		Assert.True(Pet.pause);
		Assert.Equal(BlockData.TYPE.HARD, Type(0, 3));
		printed = p.Do("wait 0.1");
		Assert.False(Shown("SkillEffectTap(Clone)"));
		Assert.Contains("sound: play once SE_008", printed);
		Assert.True(Enumerable.Range(0, 6).All(x => Type(x, 3) == BlockData.TYPE.NONE && Type(x, 4) == BlockData.TYPE.NONE));
		Assert.Equal(1200, GameScore.instance.score);
		Assert.False(Pet.pause);
		Assert.False(Play.Find("HamuketuGauge").GetComponent<UIButton>().enabled);
		Assert.Contains("{\"skillID\":1,\"exp\":0,\"newFlg\":false}", p.Do("save userSkill"));
		Assert.Empty(Engine.Errors);
	}

	// Vertical takes the two columns with most blocks on screen, horizontal the two rows (earlier ones on ties); rows below stay.
	[Fact]
	public void LineSkillsClearTheTwoFullestColumnsOrRowsOnScreen() {
		Round("skill-vertical", 2, start: false);
		Stage.setBlockBreak(0, 4, true);
		Stage.setBlockBreak(1, 3, true);
		BlockData.TYPE[,] before = Map();
		Pet.skillCtrl.Action();
		for (int y = 0; y < Stage.lineMax; y++) {
			for (int x = 0; x < 6; x++) {
				Assert.Equal((x == 3 || x == 4) && y < 12 ? BlockData.TYPE.NONE : before[x, y], Type(x, y));
			}
		}
		Round("skill-horizontal", 1, start: false);
		Stage.setBlockBreak(1, 3, true);
		Stage.setBlockBreak(0, 4, true);
		Stage.setBlockBreak(5, 4, true);
		before = Map();
		Pet.skillCtrl.Action();
		for (int y = 0; y < Stage.lineMax; y++) {
			for (int x = 0; x < 6; x++) Assert.Equal(y == 3 || y == 6 ? BlockData.TYPE.NONE : before[x, y], Type(x, y));
		}
		Assert.Empty(Engine.Errors);
	}

	// The block skills turn 10-15 draws of the normal and hard blocks on screen into bombs (or apples), and refuse in fever.
	[Fact]
	public void BlockSkillsChangeOnlyNormalAndHardBlocksOnScreenAndNotInFever() {
		Play p = Round("skill-bomb", 4);
		BlockData.TYPE[,] before = Map();
		Pet.skillCtrl.Action();
		int changed = 0;
		for (int y = 0; y < Stage.lineMax; y++) {
			for (int x = 0; x < 6; x++) {
				if (Type(x, y) == before[x, y]) continue;
				changed++;
				Assert.True(y < 12 && (before[x, y] == BlockData.TYPE.NORMAL || before[x, y] == BlockData.TYPE.HARD));
				Assert.Equal(BlockData.TYPE.BOMB, Type(x, y));
			}
		}
		Assert.InRange(changed, 10, 15);
		GameScore.instance.appleAdd(10);
		GameScore.instance.hamuketuAdd(6);
		p.Do("wait 0.1", Gauge, "wait 2");
		Assert.Equal(6, GameScore.instance.hamuketu);
		Assert.Equal(0, Count("SkillEffectTap(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TwinAppleDoublesTheApplesOfAppleBlocksForEightSeconds() {
		Play p = Round("skill-twin", 6, start: false);
		Pet.skillCtrl.Action();
		Stage.setBlockBreak(1, 3);
		Assert.Equal(2, Count("ItemApple(Clone)"));
		p.Do("wait 8.1");
		Assert.False(Pet.skillCtrl.gameObject.activeSelf);
		Stage.setBlockBreak(4, 3);
		Assert.Equal(3, Count("ItemApple(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoostsBoughtBeforeTheRoundActInItAndArePaidAtItsEnd() {
		Play p = Round("boost-play", setup: () => {
			UserData.Instance.Common.apple = 2000;
			BoostItemManager.Instance.boostReset();
			Boost("+time", "-choco", "+bomb", "+speed", "+skill", "+ad");
		});
		Assert.InRange(Main.lifeTime, 69.8f, 70f);
		Assert.Equal(ResourceSingletonBehavior<Parameter>.Instance.chocoAndBombRandTbl, Table());
		for (int y = 12; y < Stage.lineMax; y++) Assert.DoesNotContain(Stage.getLineData(y).block, b => b.type == BlockData.TYPE.NORMAL);
		Assert.True(Pet.getUnitAnimator().GetBool("isBoost"));
		float x = Pet.transform.position.x;
		p.Do("wait 0.1");
		Assert.Equal(x + 48f, Pet.transform.position.x, 1);
		Assert.Equal(1, GameScore.instance.hamuketu);
		Assert.True(Shown("HamuketuGauge_01"));
		Assert.Equal(1.1f, Main.adBoost, 3);
		Assert.False(BoostItemManager.Instance.checkItemSelected());
		GameScore.instance.appleAdd(50);
		p.Do("key R", "wait 0.1");
		Assert.Equal(55, GameScore.instance.viewAppleCnt);
		Assert.Contains("\"apple\":465,", p.Do("save userCommon"));
		Assert.Empty(Engine.Errors);
	}

	// The choco flag of one round does not reach the next, whose bombs alone keep the chocolate.
	[Fact]
	public void NextRoundTakesOnlyItsOwnBoosts() {
		Play p = Round("boost-again", setup: () => Boost("-choco", "+bomb"));
		Assert.Equal(ResourceSingletonBehavior<Parameter>.Instance.chocoAndBombRandTbl, Table());
		p.Do("key R", "wait 0.1");
		Boost("+bomb");
		p.Do("load game", "wait 0.1");
		Assert.Equal(ResourceSingletonBehavior<Parameter>.Instance.bombRandTbl, Table());
		Assert.Equal(1f, Main.adBoost);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FirstRoundGuidesBlockFeverAndSkillAndSavesTheFlags() {
		Play p = new Play("tutorial-play", 1, "game");
		p.Do("wait 2.9");
		Assert.False(Shown("gameStartButton"));
		Assert.Contains("\"tutorial_id\":\"1\"", p.Do("wait 0.2"));
		Assert.True(Shown("gameStartButton"));
		Assert.Equal(5, GameScore.instance.feverCnt);
		p.Do("click Game_UI_ROOT/mainInfo_Root/main_info/gameStartButton mainInfoEnd");
		// Fever after 5 more apples; its info holds the clock and the fever timer until it has played three times.
		GameScore.instance.appleAdd(5);
		string printed = p.Do("wait 0.1");
		Assert.Contains("\"tutorial_id\":\"99\"", printed);
		Assert.True(Shown("FeverInfo(Clone)"));
		float time = Main.lifeTime;
		p.Do("wait 2", "event FeverInfo(Clone) OnAnimationEnd", "event FeverInfo(Clone) OnAnimationEnd");
		Assert.Equal(time, Main.lifeTime);
		p.Do("event FeverInfo(Clone) OnAnimationEnd", "wait 5.8");
		Assert.False(Shown("FeverInfo(Clone)"));
		Assert.True(Main.feverMode);
		p.Do("wait 0.3");
		Assert.False(Main.feverMode);
		// The block guide points at the stunned pet and goes when it falls on.
		printed = p.Do(Tap(3, 3), "release", Tap(3, 3), "release", "wait 0.5", Tap(3, 4), "release", "wait 1");
		Assert.Equal(MOVEMODE.STUN, Pet.moveMode);
		Assert.Contains("\"tutorial_id\":\"2\"", printed);
		Assert.True(Shown("Game_UI_ROOT/TapUp(Clone)/CircleSprite1"));
		p.Do(Tap(3, 6), "release", "wait 0.1");
		Assert.False(Shown("TapUp(Clone)"));
		// The skill guide: a popup that holds play, then a tap mark on the gauge until the skill is used.
		GameScore.instance.hamuketuAdd(6);
		printed = p.Do("wait 0.1");
		Assert.Contains("\"tutorial_id\":\"3\"", printed);
		Assert.Equal("スキルが使えるようになったよ！", Play.Label("PopUpBelow(Clone)/WindowBase/Window/Label"));
		Assert.True(Pet.pause);
		printed = p.Do("event PopUpBelow(Clone) OnAnimationEnd", "press PopUpBelow(Clone)", "release", "wait 0.1");
		Assert.Contains("\"tutorial_id\":\"4\"", printed);
		Assert.False(Pet.pause);
		Assert.True(Shown("Game_UI_ROOT/TapUp(Clone)"));
		printed = p.Do(Gauge, "wait 0.1");
		Assert.Contains("\"tutorial_id\":\"5\"", printed);
		Assert.False(Shown("TapUp(Clone)"));
		printed = p.Do("wait 2", "key R", "wait 0.1", "save configTutorial");
		Assert.Contains("\"gameFirstBlock\":true,\"gameFirstSkill\":true,\"gameFirstFever\":true,\"gameFirstInfo\":true", printed);
		Assert.Empty(Engine.Errors);
	}

	// Skill 2, learnt and not used yet, is chosen in skill select and the round started from the boost screen.
	[Fact]
	public void TapHintAfterFourIdleSecondsAndNewSkillGuideWhenTheGaugeFills() {
		Play p = new Play("tutorial-new", 1);
		UserConfig.ConfigTutorial t = UserConfig.Instance.Tutorial;
		t.gameFirstInfo = t.gameFirstFever = t.gameFirstSkill = t.gameFirstBlock = true;
		t.skillNewFlag = t.skillStatusFlag = t.skillGameFlag = t.boostItemFlag = t.boostItemLastMsgFlag = true;
		UserData.Instance.AddSkill(new UserData.UserSkill(2));
		p.Do("load skillSelect", "wait 0.1", "click skill/skill02 OnClick", "event button/buttonPlay OnAnimationFinish", "wait 0.1",
			"event BottomBtns/buttonStart OnAnimationFinish", "wait 0.1", "event GameMain mainInfoEnd");
		Assert.Equal(0, Count("GameTutorial(Clone)"));
		p.Do("wait 3.8");
		Assert.False(Shown("TapUp(Clone)"));
		p.Do("wait 0.2");
		Assert.True(Shown("Game_UI_ROOT/TapUp(Clone)/CircleSprite2"));
		p.Do("touch 70 840", "release", "wait 0.1");
		Assert.False(Shown("TapUp(Clone)"));
		// The gauge fills with a skill not used yet: the guide comes for it alone and goes once it is used.
		GameScore.instance.hamuketuAdd(6);
		string printed = p.Do("wait 0.1");
		Assert.True(Shown("GameTutorial(Clone)") && Shown("PopUpBelow(Clone)"));
		Assert.True(Pet.pause);
		Assert.DoesNotContain("tutorial_id", printed);
		p.Do("event PopUpBelow(Clone) OnAnimationEnd", "press PopUpBelow(Clone)", "release", "wait 0.1", Gauge, "wait 0.1");
		Assert.Equal(0, Count("GameTutorial(Clone)"));
		Assert.Contains("{\"skillID\":2,\"exp\":0,\"newFlg\":false}", p.Do("wait 2", "save userSkill"));
		Assert.Empty(Engine.Errors);
	}
}
