// Across the game: saves, analytics, the ad flag, sound and the debug scene, and the save data's defaults.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class AcrossTests {
	/// <summary>
	/// Names of the six save files inside a play's folder; the encryption test checks each one for
	/// a BACKUP copy and for no leftover TEMPORARY file.
	/// </summary>
	static readonly string[] Six = { "userCommon", "userChara", "userSkill", "scoreCommon", "configCommon", "configTutorial" };

	// The game started again on the same save folder; returns everything printed in this run.
	static string Restart(Play p, string scene, params string[] commands) {
		// The host is made with seed 1 whatever seed the play used, and its Start loads the scene
		// before the commands run through the same play.
		new Host(p.Folder, 1).Start(scene);
		p.Do(commands);
		return string.Join("\n", Engine.Printed);
	}

	/// <summary>
	/// Takes the first uid field written as a JSON string of exactly 32 lowercase hex digits; with
	/// no match the group's Value is the empty string, so a missing uid never equals a real one.
	/// </summary>
	static string Uid(string text) { return Regex.Match(text, "\"uid\":\"([0-9a-f]{32})\"").Groups[1].Value; }

	[Fact]
	public void SixFilesAreSavedEncryptedAndADamagedOneComesBackFromItsBackupWithOneWarning() {
		Play p = new Play("across-saves", 1, "title");
		p.Do("wait 0.1");
		// Each of the six saves runs twice, after which the checks below expect a BACKUP file
		// beside every save and no TEMPORARY file left over.
		for (int i = 0; i < 2; i++) {
			UserData.Instance.SaveCommon(); UserData.Instance.SaveChara(); UserData.Instance.SaveSkill();
			ScoreData.Instance.Save(); UserConfig.Instance.Save(); UserConfig.Instance.SaveTutorial();
		}
		// Kept so the restart can be shown to bring back the same user from the backups.
		string uid = UserData.Instance.Common.uid;
		foreach (string f in Six) {
			string path = Path.Combine(p.Folder, f);
			Assert.True(File.Exists(path + "BACKUP"), f);
			Assert.False(File.Exists(path + "TEMPORARY"), f);
			// The marker text must appear in plain form in neither the save nor its backup, which
			// checks the encryption without reading the format.
			Assert.DoesNotContain("74781031#", File.ReadAllText(path) + File.ReadAllText(path + "BACKUP"));
		}
		// Three junk bytes replace two saves while their backups stay untouched, so the restart
		// must fall back on both.
		File.WriteAllBytes(Path.Combine(p.Folder, "userCommon"), new byte[] { 9, 9, 9 });
		File.WriteAllBytes(Path.Combine(p.Folder, "configCommon"), new byte[] { 9, 9, 9 });

		string run = Restart(p, "title", "wait 0.1", "show", "save userCommon");
		Assert.Empty(Engine.Errors);
		// Two files were damaged, yet exactly one printed line names the error window, so recovery
		// shows a single warning.
		Assert.Single(run.Split('\n'), l => l.StartsWith("ErrorRoot(Clone)"));
		Assert.StartsWith("以前のきろくを", Play.Label("ErrorRoot(Clone)/Window/MainLabel"));
		// The uid is read only from text after the save command's output starts, so a uid printed
		// earlier in the run cannot satisfy it.
		Assert.Equal(uid, Uid(run.Substring(run.IndexOf("save userCommon:"))));
		// A first run prints an analytics register event, as the kpi test shows; none here means
		// the restored user is not registered again.
		Assert.DoesNotContain("analytics: register", run);
		p.Do("click CloseButton OnCloseButtonPress");
		Assert.Null(Play.Find("ErrorRoot(Clone)"));
	}

	[Fact]
	public void EveryKpiCallPrintsOneEventWithTheUidMadeOnceAndThePlayIdOfTheRound() {
		Play p = new Play("across-kpi", 1, "title");
		p.Do("wait 0.1");
		// Only the analytics lines of the first start; the word after the prefix is the event
		// name, expected in exactly this order.
		string[] first = Engine.Printed.Where(l => l.StartsWith("analytics: ")).ToArray();
		Assert.Equal(new[] { "register", "access", "operation" }, first.Select(l => l.Split(' ')[1]));
		// The uid of the register event must be shared by the other two events and by the saved
		// userCommon.
		string uid = Uid(first[0]);
		Assert.All(first, l => Assert.Equal(uid, Uid(l)));
		Assert.Contains("TitleMain#Start", first[0]);
		Assert.Equal(uid, Uid(p.Do("save userCommon")));

		string again = Restart(p, "title", "wait 0.1", "load game", "wait 0.1");
		// A second start on the same folder registers nothing and reports the same uid.
		Assert.DoesNotContain("analytics: register", again);
		Assert.Equal(uid, Uid(again));
		// Without Singleline the .* stops at a line end, so play_id must sit on the history_play
		// line itself; being greedy, it takes the last 14-digit play_id on that line.
		string playId = Regex.Match(again, "history_play \\|.*\"play_id\":\"(\\d{14})\"").Groups[1].Value;
		Assert.NotEmpty(playId);
		S3Manager s3 = S3Manager.Instance;
		// Every public method whose name starts with kpi is called once by reflection.
		foreach (MethodInfo m in typeof(S3Manager).GetMethods().Where(m => m.Name.StartsWith("kpi"))) {
			// Arguments follow the parameter type: the manager's own GameObject, { "Test", method
			// name } for string[], 1 for int, 1f for float and "x" for anything else; the (object)
			// cast gives the chained conditionals a common type.
			object[] args = m.GetParameters().Select(a => a.ParameterType == typeof(GameObject) ? s3.gameObject
				: a.ParameterType == typeof(string[]) ? new[] { "Test", m.Name } : a.ParameterType == typeof(int) ? 1
				: a.ParameterType == typeof(float) ? (object)1f : "x").ToArray();
			// Counting printed lines before the call lets Assert.Single prove the call printed
			// exactly one line.
			int from = Engine.Printed.Count;
			m.Invoke(s3, args);
			string line = Assert.Single(Engine.Printed.Skip(from));
			// The string[] argument shows up as Test#method between bars, just before the JSON
			// body.
			Assert.Contains(" | Test#" + m.Name + " | {", line);
			Assert.Equal(uid, Uid(line));
			// An event that carries a play_id must carry the one of the round started above.
			if (line.Contains("play_id")) Assert.Contains("\"play_id\":\"" + playId + "\"", line);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TitleSavesTheAdFlagFromTheServerAndKeepsItWhenNothingAnswers() {
		// Binding port 0 lets the OS pick a free port; the listener stops at once so HttpListener
		// can take that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		string asked = null;
		// Serves one request only: it records the asked path and answers 1, so any later request
		// finds no server.
		Task.Run(async () => {
			HttpListenerContext c = await server.GetContextAsync();
			asked = c.Request.Url.AbsolutePath;
			c.Response.OutputStream.Write(Encoding.ASCII.GetBytes("1"));
			c.Response.Close();
		});
		// A play with no start scene, so the kpi URL on the loaded Parameter prefab can point at
		// the local server before the title loads.
		Play p = new Play("across-adflag", 1);
		((GameObject)Resources.Load("prefab/common/Parameter")).GetComponent<Parameter>().kpiUrl = url + "kpi/";
		string served = p.Do("load title", "wait 0.1", "save userCommon");
		// Closing the server makes the second title load fail to reach it.
		server.Close();
		Assert.Equal("/kpi/adview_android.txt", asked);
		Assert.Contains("\"adViewAndroid\":\"1\"", served);

		string refused = p.Do("load title", "wait 0.1", "save userCommon");
		// The expected log text is the error a WWW request to the same URL yields now that nothing
		// listens; the flag still reads 1 from the first save.
		Assert.Contains("log: " + new WWW(url + "kpi/adview_android.txt").error, refused);
		Assert.Contains("\"adViewAndroid\":\"1\"", refused);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EffectsPlayWithTheirVolumesOnlyWhileSeIsOnAndMusicIsMutedWhileBgmIsOff() {
		Play p = new Play("across-sound", 1, "title");
		string on = p.Do("wait 0.1", "click startButton buttonSE");
		// With default settings both effects print with their own volumes, 1 for the jingle and
		// 0.8 for the button sound.
		Assert.Contains("sound: play once jingle_top volume 1", on);
		Assert.Contains("sound: play once SE_009 volume 0.8", on);
		UserConfig.Instance.SEOn = false;
		UserConfig.Instance.BGMOn = false;
		// Saved before the restart so the new run reads both flags as off.
		UserConfig.Instance.Save();

		string off = Restart(p, "title", "wait 0.1", "click startButton buttonSE", "load intro", "wait 0.1");
		// Neither title nor intro plays any effect, the home music object exists but is muted, and
		// the game sound starts muted.
		Assert.DoesNotContain("play once", off);
		Assert.True(Play.Find("HomeBGM(Clone)").GetComponent<AudioSource>().mute);
		Assert.Contains("sound: play game volume 1 muted", p.Do("load game", "wait 0.1"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DebugSceneShowsTheExpsAndItsButtonsAddApplesAndSaveThem() {
		Play p = new Play("across-debug", 1);
		// Saves are written straight into slot 0 before the debug scene loads, so it reads them
		// instead of defaults.
		SaveManager.Instance.Write("userCommon", 0, "{\"apple\":5,\"goldenApple\":2,\"selectCharaID\":1,\"skillExp\":7,\"treeAppleList\":[]}");
		SaveManager.Instance.Write("userChara", 0, "{\"1\":{\"charaID\":1,\"exp\":25,\"skillID\":1,\"name\":\"a\"}}");
		p.Do("load debug", "wait 0.1");
		// The apple label shows the selected chara's exp (25), the golden one the common skillExp
		// (7).
		Assert.Equal("25", Play.Label("appleExpLabel"));
		Assert.Equal("7", Play.Label("goldappleExpLabel"));
		string saved = p.Do("click AppleAdd AppleAdd", "click AppleAddHiyper AppleAddHiyper",
			"click GoldAppleAdd GoldAppleAdd", "click GoldAppleAddHiyper GoldAppleAddHiyper", "save userCommon");
		// The two apple buttons together add 1010 (5 → 1015) and the two golden ones 110 (2 →
		// 112), and the result reaches the save.
		Assert.Contains("\"apple\":1015,\"goldenApple\":112,", saved);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FirstRunSavesTheDefaultUserDataWithCharaOneAndSkillOne() {
		Play p = new Play("across-userdata", 1, "debug");
		string saved = p.Do("wait 0.1", "save userCommon", "save userChara", "save userSkill");
		Assert.Contains("{\"apple\":400,\"goldenApple\":1,\"selectCharaID\":1,\"skillExp\":0,\"treeAppleList\":[],\"treeUpdateTime\":0,\"life\":6,", saved);
		Assert.Contains("save userChara: {\"1\":{\"charaID\":1,\"exp\":0,\"skillID\":1,\"name\":\"\\u30cf\\u30ca\"}}", saved);
		Assert.Contains("save userSkill: {\"1\":{\"skillID\":1,\"exp\":0,\"newFlg\":true}}", saved);
		Assert.Equal("ハナ", UserData.Instance.GetSelectChara().name);
	}

	[Fact]
	public void SkillsWhoseExpIsReachedAreUnlockedAndSaved() {
		Play p = new Play("across-unlock", 1);
		SaveManager.Instance.Write("userCommon", 0, "{\"selectCharaID\":1,\"skillExp\":70,\"treeAppleList\":[]}");
		SaveManager.Instance.Write("userSkill", 0, "{\"1\":{\"skillID\":1,\"exp\":3,\"newFlg\":false}}");
		string saved = p.Do("load debug", "wait 0.1", "save userSkill");
		// With skillExp 70, skills 2, 4 and 5 join but not 3, so unlocking follows each skill's
		// own threshold, not its id order; keys are strings, ordered as text.
		Assert.Equal(new[] { "1", "2", "4", "5" }, UserData.Instance.GetUserSkillByAll().Keys.OrderBy(k => k));
		// The stored skill keeps its exp 3 and newFlg false, while an unlocked one starts at exp 0
		// with newFlg true.
		Assert.Contains("{\"1\":{\"skillID\":1,\"exp\":3,\"newFlg\":false},\"2\":{\"skillID\":2,\"exp\":0,\"newFlg\":true},", saved);
	}

	[Fact]
	public void ConfigStartsWithSoundOnAndTheTutorialUnseenWithoutWritingAFile() {
		Play p = new Play("across-config", 1, "title");
		p.Do("wait 0.1");
		string saved = p.Do("save configCommon", "save configTutorial");
		Assert.True(UserConfig.Instance.SEOn && UserConfig.Instance.BGMOn);
		UserConfig.ConfigTutorial t = UserConfig.Instance.Tutorial;
		Assert.True(!t.agreementFlag && t.homeState == 0 && !t.boostItemFlag && !t.gameFirstBlock && !t.resultFlag);
		Assert.True(t.reviewEnabled && t.reviewCount == 3);
		// The save command prints empty for both, so the defaults read above were not written to
		// disk on start.
		Assert.Equal("save configCommon: empty\nsave configTutorial: empty", saved);
	}

	[Fact]
	public void ScoreQueuesKeepTheLastSevenAndAreSaved() {
		Play p = new Play("across-score", 1, "title");
		// Each assignment pushes one value: nine pushes leave the last seven, 30 to 90 for scores
		// and 3 to 9 for apples.
		for (int i = 1; i <= 9; i++) { ScoreData.Instance.scoreQueue = i * 10; ScoreData.Instance.appleQueue = i; }
		Assert.Equal(new float[] { 30, 40, 50, 60, 70, 80, 90 }, ScoreData.Instance.scoreQueueArray);
		// getAppleQueue gives the oldest value kept, 3, just as getscoreQueue gives 30 after the
		// reload.
		Assert.Equal(3, ScoreData.Instance.getAppleQueue);
		ScoreData.Instance.Save();
		// A restart with no commands only reloads the saves, so the queues checked next come from
		// disk.
		Restart(p, "title");
		Assert.Equal(new float[] { 3, 4, 5, 6, 7, 8, 9 }, ScoreData.Instance.appleQueueArray);
		Assert.Equal(30, ScoreData.Instance.getscoreQueue);
	}
}
