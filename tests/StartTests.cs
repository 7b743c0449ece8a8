// The logo, the title, the terms and the intro, driven through the host.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void LogoGivesWayToTheTitleAfterItsLifeTime() {
		// The run starts in the co_logo scene, which moves to the title after 1.9 to 2.1 s.
		Play p = new Play("start-logo", 1, "co_logo");
		p.Do("wait 1.9");
		Assert.Equal("co_logo", Application.loadedLevelName);
		p.Do("wait 0.2");
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TitleShowsTheBannerLogsTheKpiAndStartsTheStars() {
		Play p = new Play("start-title", 1);
		// Loading the title prints the banner ad, the jingle and three analytics calls.
		string printed = p.Do("load title", "wait 0.1");
		Assert.Contains("ad: show spot", printed);
		Assert.Contains("sound: play once jingle_top", printed);
		Assert.Contains("analytics: register | TitleMain#Start", printed);
		Assert.Contains("analytics: access | TitleMain#Start", printed);
		Assert.Contains("analytics: operation | TitleMain#Start", printed);
		// A star only moves once the GeneraterStart event has run.
		p.Do("event starGenerater GeneraterStart");
		title_star star = Object.FindObjectOfType(typeof(title_star)) as title_star;
		Vector3 from = star.transform.position;
		p.Do("wait 0.5");
		Assert.NotEqual(from, star.transform.position);
		Assert.Empty(Engine.Errors);
		// Registration is sent only on the first run.
		Assert.DoesNotContain("analytics: register", p.Do("load title", "wait 0.1"));
	}

	[Fact]
	public void InquiryOpensTheEscapedMailto() {
		Play p = new Play("start-inquiry", 1, "title");
		string printed = p.Do("wait 0.1", "click inquiry inquiry");
		// Exactly one printed line must open a URL. Substring(10) drops the 10-character "open
		// url: " prefix.
		string url = printed.Split('\n').Single(l => l.StartsWith("open url: ")).Substring(10);
		Assert.StartsWith("mailto:support@example.com?subject=", url);
		Assert.Contains(WWW.EscapeURL(SystemInfo.operatingSystem).Replace("+", "%20"), url);
		Assert.DoesNotContain(" ", url);
	}

	[Fact]
	public void StartGoesToTheTermsFirstThenAgreeingSavesAndReachesTheIntro() {
		Play p = new Play("start-agree", 1, "title");
		// The first Start shows a hidden ad view and opens the terms, since nothing has been
		// agreed yet.
		string printed = p.Do("wait 0.1", "click startButton buttonPush", "wait 0.1");
		Assert.Matches("ad: view [0-9]+ hidden", printed);
		Assert.Equal("agreement", Application.loadedLevelName);
		p.Do("click bottomButton/agree Agree", "wait 0.1");
		Assert.Null(GameObject.Find("bottomButton"));
		Assert.True(Play.Find("windows").GetComponent<TweenPosition>().enabled);
		// The showAgreementResult event sets the title text and saves agreementFlag.
		p.Do("event windows showAgreementResult");
		Assert.Equal("同意したよ！", Play.Label("TitleLabel"));
		Assert.Contains("\"agreementFlag\":true", p.Do("save configTutorial"));
		p.Do("wait 2.6");
		// After 2.6 s, the third TweenPosition on the windows is running.
		Assert.True(Play.Find("windows").GetComponents<TweenPosition>()[2].enabled);
		p.Do("event windows LoadScene", "wait 0.1");
		Assert.Equal("intro", Application.loadedLevelName);
		// With agreementFlag saved, a second Start goes straight to the intro.
		p.Do("load title", "wait 0.1", "click startButton buttonPush", "wait 0.1");
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DisagreeLogsZeroAndGoesBackToTheTitle() {
		Play p = new Play("start-disagree", 1, "agreement");
		string printed = p.Do("wait 0.1", "click bottomButton/disagree DisAgree", "wait 0.1");
		Assert.Contains("operation | AgreeCtr#DisAgree", printed);
		// Disagreeing logs the operation with valid "0" and returns to the title.
		Assert.Contains("\"valid\":\"0\"", printed);
		Assert.Equal("title", Application.loadedLevelName);
	}

	[Fact]
	public void IntroStepsThenADoubleClickReachesHome() {
		Play p = new Play("start-intro", 1, "intro");
		// The falling apple starts scene 2 about a second in.
		p.Do("wait 0.9");
		// scene2 turns on between 0.9 and 1.3 s.
		Assert.False(Play.Find("scene2").activeSelf);
		p.Do("wait 0.4");
		Assert.True(Play.Find("scene2").activeSelf);
		p.Do("wait 1.6");
		// Between 2.9 and 3.1 s, bg1 is destroyed and bg2 is shown.
		Assert.NotNull(GameObject.Find("bg1"));
		Assert.False(Play.Find("bg2").activeSelf);
		p.Do("wait 0.2");
		Assert.Null(GameObject.Find("bg1"));
		Assert.True(Play.Find("bg2").activeSelf);
		// Scene 4: ham4 walks down for about 5 s, then the movie is over.
		p.Do("event \"UI Root\" StartScene4", "wait 4.4");
		// After StartScene4, white turns on between 4.4 and 4.8 s.
		Assert.True(Play.Find("bg4").activeSelf);
		Assert.False(Play.Find("white").activeSelf);
		p.Do("wait 0.4");
		Assert.True(Play.Find("white").activeSelf);
		// The apple's fade was started once, long done.
		Assert.False(Play.Find("scene1").GetComponent<TweenAlpha>().enabled);
		// A double click on UI Root loads home.
		p.Do("dblclick \"UI Root\"", "wait 0.1");
		Assert.Equal("home", Application.loadedLevelName);
	}
}
