// The round (stage, pet, taps, apples, bombs, pause, end, debug keys), driven through the host.
// The map is Parameter.mapdata (rows 0-11) over 6 columns of 80 px: column X, row Y has its centre at screen (70 + 80 X, 920 - 80 Y).
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests {
	// A first round on a fresh save, its clock started by the start button of the first-play info.
	static Play Round(string name) {
		Play p = new Play(name, 1, "game");
		p.Do("wait 3.1", "click Game_UI_ROOT/mainInfo_Root/main_info/gameStartButton mainInfoEnd");
		return p;
	}

	static GameMain Main { get { return GameMain.Instance; } }
	static PlayerUnit Pet { get { return GameMain.Instance.playerUnit; } }
	static BlockData Block(int x, int y) { return GameMain.Instance.stageCtrl.getLineData(y).block[x]; }
	static string Tap(int x, int y) { return "touch " + (70 + 80 * x) + " " + (920 - 80 * y); }
	static bool Pushed(string icon) { return Play.Find("Top_UI/" + icon).GetComponent<Animator>().triggers.Contains("push"); }

	[Fact]
	public void PetFallsThroughTappedBlocksPicksUpApplesIsStunnedAndTheStageScrolls() {
		Play p = Round("round-play");
		Assert.Equal(MOVEMODE.RIGHT, Pet.moveMode);
		p.Do(Tap(3, 3), "release");
		Assert.Equal(1, Block(3, 3).life);
		Assert.Equal("block_002c", Block(3, 3).obj.GetComponent<SpriteRenderer>().sprite.name);
		// The hard block breaks at the second tap: the pet drops one row (no stun) and turns at the apple block.
		p.Do(Tap(3, 3), "release", "wait 0.5");
		Assert.Equal(BlockData.TYPE.NONE, Block(3, 3).type);
		Assert.Equal(200, GameScore.instance.score);
		Assert.Equal(187f, Pet.transform.position.y, 1);
		Assert.Equal(MOVEMODE.WAIT, Pet.moveMode);
		// The golden block under it: a fall of two rows stuns the pet, which catches the golden apple.
		string printed = p.Do(Tap(3, 4), "release", "wait 1");
		Assert.Equal(MOVEMODE.STUN, Pet.moveMode);
		Assert.Contains("sound: play once SE_000", printed);
		Assert.Equal(1, GameScore.instance.hamuketu);
		Assert.True(Play.Find("HamuketuGauge_01").activeSelf);
		Assert.Equal("0001", Play.Label("GoldAppleNumLabel"));
		Assert.True(Pushed("GoldAppIcon"));
		// Breaking the apple block under the stunned pet ends the stun: it drops one row, turns, picks up the apple.
		p.Do(Tap(3, 6), "release", "wait 0.3");
		Assert.Equal(MOVEMODE.WAIT, Pet.moveMode);
		p.Do("wait 1.2");
		Assert.Equal("0001", Play.Label("AppleNumLabel"));
		Assert.True(Pushed("AppIcon"));
		// It walks into the gap of column 2 and falls below row 7: the stage and the pet rise 5 rows, the clock held.
		p.Do("wait 0.5");
		Assert.Equal(CTRLMODE.SCROLL, Main.ctrlModeCP);
		float held = Main.lifeTime;
		p.Do("wait 0.3");
		Assert.Equal(held, Main.lifeTime);
		p.Do("wait 1");
		Assert.Equal(CTRLMODE.NORMAL, Main.ctrlModeCP);
		Assert.Equal(BlockData.TYPE.BOMB, Block(3, 4).type);
		Assert.Equal(MOVEMODE.STUN, Pet.moveMode);
		Assert.Equal(2, GameScore.instance.hamuketu);
		// The last 10 s: countdown music and label.
		printed = p.Do("wait " + (Main.lifeTime - 9.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.Contains("sound: play countdown", printed);
		Assert.Contains("sound: stop gamebgm", printed);
		Assert.Equal("9", Play.Label("CountDown/Label"));
		Assert.Equal("9", Play.Label("TimeLabel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BombExplosionBreaksTheBlocksAroundItAndEffectsEndAtTheirEvents() {
		Play p = Round("round-bomb");
		string printed = p.Do(Tap(3, 9), "release");
		Assert.Contains("sound: play once SE_008", printed);
		Assert.Equal(100, GameScore.instance.score);
		Assert.Equal(BlockData.TYPE.APPLE, Block(2, 10).type);
		printed = p.Do("event ItemExplosion(Clone) OnAnimationAction");
		// Apple and golden blocks break and drop their items; the hard ones lose a life; 100 each.
		Assert.Equal(BlockData.TYPE.NONE, Block(2, 10).type);
		Assert.Equal(BlockData.TYPE.NONE, Block(4, 10).type);
		Assert.Equal(1, Block(2, 9).life);
		Assert.Equal(1, Block(3, 10).life);
		Assert.Equal(600, GameScore.instance.score);
		Assert.True(printed.Split('\n').Count(l => l.Contains("SE_003")) <= 1);
		// Their items fly up, fall and rest on the hard blocks of row 12 (top edge y -480).
		p.Do("wait 2");
		Assert.Equal(-480f, Play.Find("ItemApple(Clone)").transform.position.y, 1);
		Assert.Equal(-480f, Play.Find("ItemGoldenApple(Clone)").transform.position.y, 1);
		p.Do("event ItemExplosion(Clone) OnAnimationEnd", "event itemBreak(Clone) OnAnimationEnd", "event itemBreak(Clone) OnAnimationEnd");
		Assert.Null(Play.Find("ItemExplosion(Clone)"));
		Assert.Null(Play.Find("itemBreak(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseStopsClockAndPetTheMenuResumesAndItsEndButtonGoesHome() {
		Play p = Round("round-pause");
		string printed = p.Do("wait 0.5", "click Game_UI_ROOT/Top_UI/PauseBtn pauseBtn");
		Assert.Contains("sound: play once SE_009", printed);
		float time = Main.lifeTime;
		Vector3 at = Pet.transform.position;
		p.Do("wait 1");
		Assert.Equal(time, Main.lifeTime);
		Assert.Equal(at, Pet.transform.position);
		Assert.False(Play.Find("PauseBtn").activeSelf);
		Assert.Equal("end", Play.Find("MenuRoot(Clone)/InformLabel").GetComponent<UISprite>().spriteName);
		Assert.False(Play.Find("MenuRoot(Clone)/credit").activeSelf);
		p.Do("click MenuRoot(Clone)/close goMenu", "wait 0.5");
		Assert.Null(Play.Find("MenuRoot(Clone)"));
		Assert.True(Main.lifeTime < time);
		Assert.NotEqual(at, Pet.transform.position);
		// The end button's tween ends in gameOver: the quit is logged (status 1) and home is loaded.
		p.Do("click Game_UI_ROOT/Top_UI/PauseBtn pauseBtn");
		Play.Find("MenuRoot(Clone)/inform").GetComponents<TweenScale>()[1].Play(true);
		printed = p.Do("wait 1.1");
		Assert.Contains("analytics: history_play | MenuRoot#gameOver", printed);
		Assert.Contains("\"status\":\"1\"", printed);
		Assert.Equal("home", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AtZeroTheRoundSavesScoresApplesAndFlagsAndLoadsTheResultOnTop() {
		Play p = Round("round-end");
		p.Do(Tap(1, 3), "release", "wait 4.5");
		Assert.Equal(1, GameScore.instance.apple);
		p.Do("wait 57");
		Assert.Equal(CTRLMODE.END, Main.ctrlModeCP);
		Assert.Equal(0f, Main.lifeTime);
		Assert.Contains("{\"scoreQueue\":[0.0,200.0],\"appleQueue\":[0.0,1.0]}", p.Do("save scoreCommon"));
		string common = p.Do("save userCommon");
		Assert.Contains("\"apple\":401,\"goldenApple\":1,", common);
		Assert.Contains("\"clearMissionNo\":0,", common);
		string tutorial = p.Do("save configTutorial");
		Assert.Contains("\"homeState\":1,\"boostItemFlag\":true,", tutorial);
		Assert.Contains("\"gameFirstInfo\":true", tutorial);
		Assert.Equal("game", Application.loadedLevelName);
		Assert.NotNull(Play.Find("ResultRoot"));
		Assert.False(Play.Find("Game_UI_ROOT").activeSelf);
		Vector3 at = Pet.transform.position;
		p.Do("wait 1");
		Assert.Equal(at, Pet.transform.position);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DebugKeysShowStateSetTimeStartFeverRunTheSkillHoldTheClockAndEndTheRound() {
		Play p = Round("round-keys");
		string printed = p.Do("key D");
		Assert.Contains("gui: MODE    :RIGHT", printed);
		Assert.Contains("gui: UserIndex:3/2", printed);
		p.Do("key T", "wait 0.1");
		Assert.Equal("99999", Play.Label("TimeLabel"));
		printed = p.Do("key F", "wait 0.1");
		Assert.True(Main.feverMode);
		Assert.Contains("sound: play once SE_004", printed);
		Assert.Contains("sound: play fever", printed);
		// The first fever's info holds the round until its animation has run three times.
		p.Do("event FeverInfo(Clone) OnAnimationEnd", "event FeverInfo(Clone) OnAnimationEnd", "event FeverInfo(Clone) OnAnimationEnd");
		// S runs the selected skill at once, O only its effect; the effect holds the clock until it ends.
		Assert.Contains("sound: play once SE_002", p.Do("key S", "key O"));
		float held = Main.lifeTime;
		p.Do("wait 0.5");
		Assert.Equal(held, Main.lifeTime);
		p.Do("wait 2");
		Assert.True(Main.lifeTime < held);
		p.Do("key Y", "wait 1.5");
		Assert.Equal(CTRLMODE.END, Main.ctrlModeCP);
		Assert.Equal(0f, Main.lifeTime);
		Assert.Empty(Engine.Errors);
	}

	// Rules beneath: grid mapping and states, lives, taps that do not break, fever breaks.
	[Fact]
	public void GridMapsScreenPointsToCellsAndBlocksLoseLivesAsTheRulesSay() {
		Play p = new Play("round-grid", 1, "game");
		p.Do("wait 0.1");
		StageCtrl stage = Main.stageCtrl;
		Assert.Equal(6, stage.blockMax);
		Assert.Equal(17, stage.lineMax);
		Assert.Equal(new Vector3(-200, 200, 0.002f), stage.getBlockPosition(0, 3));
		IntPosition2D i = stage.getIndex(239f, -879f);
		Assert.Equal((5, 16), (i.x, i.y));
		Assert.Equal(BlockData.TYPE.ERROR, stage.getBlockState(0f, 481f).type);
		Assert.Equal(BlockData.TYPE.ERROR, stage.getBlockState(-330f, 200f).type);
		Assert.Equal(BlockData.TYPE.NONE, stage.getBlockState(0f, 300f).type);
		Assert.False(stage.setBlockBreak(6, 3));
		Assert.False(stage.setBlockBreak(0, 2));
		// A tap leaves a plain (NORMAL) block alone and scores nothing.
		p.Do("event GameMain mainInfoEnd", Tap(0, 4), "release");
		Assert.Equal(BlockData.TYPE.NORMAL, Block(0, 4).type);
		Assert.Equal(0, GameScore.instance.score);
		Assert.True(stage.setBlockBreak(0, 4, true));
		Assert.Equal(BlockData.TYPE.NONE, Block(0, 4).type);
		// In fever a hard block breaks at once and drops an apple; its sprite was the fever one.
		stage.feverModeChange(true);
		Assert.Equal("block_fever", Block(2, 3).obj.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(stage.setBlockBreak(2, 3));
		Assert.Equal(BlockData.TYPE.NONE, Block(2, 3).type);
		Assert.NotNull(Play.Find("ItemApple(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	// Rules beneath: the pet waits 1 s at a wall before turning; items hit within the summed radii; apples feed fever, the gauge stops at 6.
	[Fact]
	public void PetWaitsAtWallsItemsHitAtTheirEdgeAndScoreCountersKeepTheirLimits() {
		Play p = Round("round-rules");
		p.Do("wait 0.7");
		Assert.Equal(206f, Pet.transform.position.x, 1);
		Assert.Equal(MOVEMODE.WAIT, Pet.moveMode);
		p.Do("wait 0.8");
		Assert.Equal(MOVEMODE.WAIT, Pet.moveMode);
		p.Do("wait 0.3");
		Assert.Equal(MOVEMODE.LEFT, Pet.moveMode);
		ItemCtrl item = (Object.Instantiate(Resources.Load("prefab/game/item/ItemApple"), new Vector3(10, 0, 0), Quaternion.identity) as GameObject).GetComponent<ItemCtrl>();
		item.radius = 5;
		Assert.True(item.hitCheck(new Vector2(40, 0), 25));
		Assert.False(item.hitCheck(new Vector2(41, 0), 25));
		item.enabled = false;
		Assert.False(item.hitCheck(new Vector2(10, 0), 25));
		int fever = GameScore.instance.feverCnt;
		GameScore.instance.appleAdd(3);
		Assert.Equal(fever + 3, GameScore.instance.feverCnt);
		GameScore.instance.hamuketuAdd(9);
		Assert.Equal(6, GameScore.instance.hamuketu);
		Assert.Empty(Engine.Errors);
	}

	// Rules beneath: the end-of-round apples with a paid boost and the ad bonus, and the score queue of 7.
	[Fact]
	public void RoundEndCreditsApplesWithAdBonusMissionRewardAndBoostPayment() {
		Play p = new Play("round-sums", 1);
		BoostItemManager boost = BoostItemManager.Instance;
		boost.setItemSelected("+time");
		boost.setAppleCredit("+time");
		boost.setItemSelected("+ad");
		for (int n = 1; n <= 7; n++) ScoreData.Instance.scoreQueue = n;
		p.Do("load game", "wait 0.1");
		Assert.Equal(70f, Main.lifeTime);
		GameScore.instance.apple = 40;
		GameScore.instance.feverApple = 10;
		GameScore.instance.goldenApple = 2;
		GameScore.instance.feverGoldenApple = 1;
		GameScore.instance.score = 900;
		p.Do("key R", "wait 0.1");
		// (40 + 10) x 1.1 = 55 apples shown; mission 1 (50) is cleared: +10; the +time boost cost 400.
		Assert.Equal(55, GameScore.instance.viewAppleCnt);
		string common = p.Do("save userCommon");
		Assert.Contains("\"apple\":65,\"goldenApple\":4,", common);
		Assert.Contains("\"clearMissionNo\":1,", common);
		Assert.Contains("\"scoreQueue\":[2.0,3.0,4.0,5.0,6.0,7.0,900.0]", p.Do("save scoreCommon"));
		Assert.Empty(Engine.Errors);
	}
}
