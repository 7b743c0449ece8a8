// The result window, the quote, the share and the result tutorial, reached through a round's end.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Play with a separate folder name, so no save is carried from one test
/// to the next. The assembly runs its tests one at a time, which these tests rely on because
/// Engine.Printed, Engine.Errors and singletons such as GameScore.instance and UserConfig.Instance
/// are shared statics.
/// </summary>
public class ResultTests {
	// A round on a fresh save (mission 1: 50 apples, reward 10) that ends with APPLES and GOLDEN picked up;
	// SEEN marks a player who has already met the result tutorial and the boost tutorial's last message.
	static Play Round(string name, int apples, int golden = 0, bool seen = true) {
		Play p = new Play(name, 1);
		// The flags are set on the fresh save before "load game", so the loaded round starts with
		// them already in place.
		UserConfig.Instance.Tutorial.resultFlag = seen;
		UserConfig.Instance.Tutorial.boostItemLastMsgFlag = seen;
		p.Do("load game", "wait 3.1");
		// Apples are added through appleAdd, but the golden count is assigned directly; neither is
		// earned by taps.
		GameScore.instance.appleAdd(apples);
		GameScore.instance.goldenApple = golden;
		// Checking window_box here makes a broken setup fail before the test's own asserts run.
		p.Do("key R", "wait 0.1");
		Assert.NotNull(Play.Find("window_box"));
		return p;
	}

	// The quote (msNN or mfNN) that the quote button put under UI Root.
	static GameObject QuoteObject() {
		// Only the direct children of UI Root are searched, not deeper descendants.
		Transform root = Play.Find("UI Root").transform;
		for (int i = 0; i < root.childCount; i++) {
			// The first child that carries a ResultMeigen is returned, and null if none does. Its
			// name starts with ms0 after a cleared mission and mf0 after a missed one.
			if (root.GetChild(i).GetComponents<ResultMeigen>().Length > 0) return root.GetChild(i).gameObject;
		}
		return null;
	}

	/// <summary>
	/// This is false both for a missing object and for one that is inactive itself or through a
	/// parent.
	/// </summary>
	static bool Shown(string path) { GameObject go = Play.Find(path); return go != null && go.activeInHierarchy; }

	// The quote: the button opens the curtain, its first close shows the quote, a tap on the quote closes it, the end clears it.
	static string Quote(Play p) {
		// The order matters: the first OnClose shows the quote, meigenCollider's finish sets the
		// curtain to hide, the second OnClose hides the quote, and OnEnd destroys the quote and
		// the curtain.
		return p.Do("event buttonMeigen OnAnimationFinish", "event ResultMeigenCurtain(Clone) OnClose",
			"event meigenCollider OnAnimationFinish", "event ResultMeigenCurtain(Clone) OnClose", "event ResultMeigenCurtain(Clone) OnEnd");
	}

	[Fact]
	public void ResultCountsUpClearsTheMissionAndLeadsOnWithTheAd() {
		Play p = Round("result-main", 50, 3);
		// Until the window's tween finishes, the counters stay at zero and neither the quote
		// button nor the clear bonus is visible.
		Assert.Equal("0000", Play.Label("appleNumLabel"));
		Assert.False(Shown("buttonMeigen"));
		Assert.False(Shown("clearBonus"));
		// At 50 apples a second, 50 apples take 1 s, so 1.1 s lets the count finish.
		string printed = p.Do("event window_box tweenFinish", "wait 1.1");
		Assert.Equal("0050", Play.Label("appleNumLabel"));
		Assert.Equal("0003", Play.Label("goldappleNumLabel"));
		Assert.Contains("sound: play once jingle_result", printed);
		Assert.True(Shown("clearBonus"));
		Assert.Equal("10", Play.Label("resultMissionIncentiveLabel"));
		Assert.Equal("[ff7d7d] 50個[-]", Play.Label("resultMissionText"));
		// Mission 1 asks for 50, so 50 apples leave a lack of 0, while 49 in the miss test leave
		// 1.
		Assert.Equal("0", Play.Label("appleLack"));
		Assert.True(Shown("ResultTap(Clone)/clearLbl"));
		Assert.False(Shown("ResultTap(Clone)/badLbl"));
		Assert.Contains("history_play | ResultBase#Update", printed);
		// Status 3 is logged for a cleared mission and 4 for a missed one.
		Assert.Contains("\"status\":\"3\",\"play_time\":\"0\",\"apple_num\":\"50\",\"golden_apple_num\":\"3\"", printed);
		Assert.Contains("history_play_bonus | ResultBase#Update", printed);
		// Single throws unless exactly one history_play_score line was printed, so this also
		// checks that it is sent once.
		Assert.Contains("\"mission_clear\":\"1\"", printed.Split('\n').Single(l => l.Contains("history_play_score")));
		Assert.True(Shown("buttonMeigen"));
		Assert.False(Shown("buttonSkill"));
		Assert.Contains("\"reviewCount\":2", p.Do("save configTutorial"));
		Quote(p);
		p.Do("wait 0.1");
		Assert.True(Shown("buttonHome") && Shown("buttonPlay") && Shown("buttonSkill"));
		Assert.True(Play.Find("buttonSkill/skillText").GetComponent<UISprite>().enabled);
		// One click plays SE_009, shows the interstitial ad, logs the button and loads
		// skillSelect.
		printed = p.Do("click buttonSkill ButtonSE", "event buttonSkill OnAnimationFinish", "wait 0.1");
		Assert.Contains("sound: play once SE_009", printed);
		Assert.Contains("imobile: Interstitial show", printed);
		Assert.Contains("\"object_sub_id\":\"buttonSkill\"", printed);
		Assert.Equal("skillSelect", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OneAppleShortMissesTheMission() {
		Play p = Round("result-miss", 49);
		string printed = p.Do("event window_box tweenFinish", "wait 1.1");
		Assert.Contains("sound: play once jingle_badresult", printed);
		Assert.DoesNotContain("jingle_result ", printed);
		Assert.False(Shown("clearBonus"));
		Assert.Equal("1", Play.Label("appleLack"));
		Assert.True(Shown("ResultTap(Clone)/badLbl"));
		Assert.False(Shown("ResultTap(Clone)/clearLbl"));
		Assert.Contains("\"status\":\"4\"", printed);
		p.Do("event buttonMeigen OnAnimationFinish");
		Assert.StartsWith("mf0", QuoteObject().name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CountUpEndsWithinTwoSecondsAndNeverOvershoots() {
		Play p = Round("result-count", 1000, 7);
		p.Do("event window_box tweenFinish", "wait 0.5");
		// 50 a second would show 25 by now; 1000 apples are shown at 500 a second, 7 golden ones at 50.
		int shown = int.Parse(Play.Label("appleNumLabel"));
		Assert.InRange(shown, 240, 260);
		Assert.Equal("0007", Play.Label("goldappleNumLabel"));
		Assert.False(Shown("buttonMeigen"));
		// At 2.05 s the 2 s needed for 1000 apples has passed; the extra second afterwards checks
		// that the count stops at 1000.
		p.Do("wait 1.55");
		Assert.Equal("1000", Play.Label("appleNumLabel"));
		Assert.True(Shown("buttonMeigen"));
		p.Do("wait 1");
		Assert.Equal("1000", Play.Label("appleNumLabel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void QuoteShowsBetweenTheCurtainsThenTheSceneButtonsAppear() {
		Play p = Round("result-quote", 60);
		p.Do("event window_box tweenFinish", "wait 1.5");
		string printed = p.Do("event buttonMeigen OnAnimationFinish");
		GameObject quote = QuoteObject();
		Assert.StartsWith("ms0", quote.name);
		// The quote is created inactive and shown only at the curtain's first close.
		Assert.False(quote.activeSelf);
		Assert.False(Shown("buttonMeigen"));
		Animator curtain = Play.Find("ResultMeigenCurtain(Clone)").GetComponent<Animator>();
		Assert.Equal(new[] { "show" }, curtain.triggers);
		printed = p.Do("event ResultMeigenCurtain(Clone) OnClose");
		Assert.Contains("log: curtain-close1", printed);
		Assert.True(quote.activeSelf);
		Assert.Equal(new[] { "letter01" }, quote.GetComponent<Animator>().triggers);
		printed = p.Do("event meigenCollider OnAnimationFinish");
		Assert.Contains("log: meigenDispEnd", printed);
		Assert.Equal("hide", curtain.triggers.Last());
		p.Do("event ResultMeigenCurtain(Clone) OnClose");
		Assert.False(quote.activeSelf);
		Assert.False(Shown("buttonHome"));
		printed = p.Do("event ResultMeigenCurtain(Clone) OnEnd", "wait 0.1");
		Assert.Contains("log: anim-end", printed);
		// A destroyed Unity object converts to false, so these check that OnEnd destroyed both the
		// quote and the curtain.
		Assert.False(quote);
		Assert.False(curtain);
		Assert.True(Shown("buttonHome") && Shown("buttonPlay") && Shown("buttonSkill"));
		Assert.False(Shown("buttonMeigen"));
		Assert.Empty(Engine.Errors);
	}

	static string Url(string printed, string start) {
		// The Substring drops "open url: " (10 characters) and the given start. Single requires
		// exactly one such line.
		string url = printed.Split('\n').Single(l => l.StartsWith("open url: " + start)).Substring(10 + start.Length);
		// Plus signs become spaces before unescaping, so "a+b%21" reads "a b!".
		return Uri.UnescapeDataString(url.Replace("+", " "));
	}

	[Fact]
	public void ShareOpensTheEscapedTextAndTheFirstShareGivesAGoldenApple() {
		Play p = Round("result-share", 12);
		// The golden count is read before sharing, because only the first share adds 1.
		int golden = UserData.Instance.Common.goldenApple;
		string printed = p.Do("click lineBtn snsMessageLine");
		Assert.Contains("history_push_sns | ResultMain#snsMessageLine", printed);
		Assert.DoesNotContain(" ", printed.Split('\n').Single(l => l.StartsWith("open url: ")).Substring(10));
		Assert.Equal("くっきーくらっしゅ でリンゴ12コをあつめたよ！ひとみは[ねぼけまなこ]、けなみは[生まれたて]、そしておなかは[はらぺこ]のとってもいい子！ #くっきーくらっしゅ",
			Url(printed, "http://line.me/R/msg/text/?"));
		Assert.Contains("\"goldenApple\":" + (golden + 1) + ",", p.Do("save userCommon"));
		Assert.False(Shown("lineBtn") || Shown("twitterBtn") || Shown("snsIncentiveSprite"));
		// A later share (Twitter) opens its own URL and gives nothing more.
		printed = p.Do("event \"UI Root\" snsMessageTwitter");
		Assert.Contains("リンゴ12コ", Url(printed, "https://twitter.com/intent/tweet?&text="));
		Assert.Equal(golden + 1, UserData.Instance.Common.goldenApple);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FirstResultGuidesToHomeOnceAndSavesTheFlag() {
		// Passing seen as false leaves resultFlag unset, so the result tutorial object is created.
		Play p = Round("result-tutorial", 20, 0, false);
		Assert.NotNull(Play.Find("ResultTutorial(Clone)"));
		p.Do("event window_box tweenFinish", "wait 1");
		Quote(p);
		string printed = p.Do("wait 0.1");
		Assert.NotNull(Play.Find("buttonHome/ButtonGlitter02(Clone)"));
		Assert.Same(Play.Find("UI Root").transform, Play.Find("TapDown(Clone)").transform.parent);
		Assert.Contains("\"resultFlag\":true", p.Do("save configTutorial"));
		// While the guide points at home, the play and skill buttons ignore clicks.
		Assert.Contains("ignored: buttonPlay", p.Do("click buttonPlay ButtonSE"));
		Assert.Contains("ignored: buttonSkill", p.Do("click buttonSkill ButtonSE"));
		// The next result shows no guide.
		p.Do("load game", "wait 3.1", "key R", "wait 0.1");
		Assert.Null(Play.Find("ResultTutorial(Clone)"));
		Assert.Empty(Engine.Errors);
	}
}
