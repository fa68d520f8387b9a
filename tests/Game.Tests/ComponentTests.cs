/*
 * Tests of single helpers and components. Most build a small scene through Scene, step the engine
 * with Engine.Frame or Engine.Run, feed touches and tilt through Input.SetMouse and
 * Input.SetAcceleration, and read or write private fields by reflection. Others start the whole
 * game with StartGame. Several swap Console.Out or reset static fields, and these steps rely on
 * the tests of this assembly running one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ComponentTests : HostTest
	{

		/// <summary>
		/// Every scene built here shares the name "component-tests".
		/// </summary>
		static void Scene(Action build) { TestScene.Build("component-tests", build); }

		[Theory]
		[InlineData("ConvertLevel", 23, "8MB")]
		[InlineData("ConvertLevel", 105, "32αB")]
		[InlineData("ConvertLevel", 3, "8")]
		[InlineData("Byte", 1536f, "1.5 KB")]
		[InlineData("Byte", 0.3f, "1 Bytes")]
		[InlineData("Byte", 123.46f * 1024, "123.5 KB")]
		[InlineData("Shop", 0.123f, "0.13 B")]
		[InlineData("Shop", 1048576f * 3, "3 MB")]
		[InlineData("Long", 35184372088832f, "35184372088832")]
		[InlineData("Long", 12.7f, "12")]
		[InlineData("Long", 1e30f, "9223372036854775807")]
		[InlineData("HHMMSS", 3725, "1h:02m:05s")]
		[InlineData("HHMMSS", 59, "0h:00m:59s")]
		[InlineData("HHMM", 3725, "1h:02m")]
		public void ConstantConvertersFormatValues(string kind, double value, string expected)
		{
			// InlineData mixes int and float literals, so each case arrives as a double, and each
			// branch casts it back to the type its converter takes. The expected strings fit a
			// level n that stands for 2^n: 23 gives 2^23 = 8 MB and 3 gives 8. Bytes divide by
			// 1024 to one decimal, so 1536 gives 1.5 KB. The shop form gives 0.13 for 0.123, not
			// the nearer 0.12. ConvertFloatToLong cuts 12.7 to 12 and caps 1e30 at long.MaxValue.
			// 3725 s is 1 h 2 min 5 s.
			string text = kind switch
			{
				"ConvertLevel" => Constant.ConvertLevel((int)value, true),
				"Byte" => Constant.ConvertNumberToStringByte((float)value),
				"Shop" => Constant.ConvertNumberToStringByteForShop((float)value),
				"Long" => Constant.ConvertFloatToLong((float)value).ToString(),
				"HHMMSS" => Constant.ConvertTimeHHMMSS((long)value),
				_ => Constant.ConvertTimeHHMM((long)value),
			};
			Assert.Equal(expected, text);
		}

		[Fact]
		public void HintNamesAndNumbersRoundTrip()
		{
			for (int i = 1; i <= 7; i++)
				Assert.Equal(i, Constant.GetHintNumber(Constant.GetHintName(i)));
			Assert.Equal("NotDeffined", Constant.GetHintName(0));
			Assert.Equal(0, Constant.GetHintNumber("nope"));
		}

		[Fact]
		public void BrainCoordsAndNeighbours()
		{
			// Index 9 on a grid 4 wide is x = 9 % 4 = 1 and y = 9 / 4 = 2, and the reverse gives 2
			// x 4 + 1 = 9; with false the same cell gives 1 x 4 + 2 = 6, the column-first order.
			Assert.Equal(new Vector2(1, 2), Brain.GetCoord(9, new Vector2(4, 4)));
			Assert.Equal(9, Brain.GetCoord(new Vector2(1, 2), 4));
			Assert.Equal(6, Brain.GetCoord(new Vector2(1, 2), 4, false));
			Assert.Equal(new Vector2(2, 1), Brain.HexCoord(6, new Vector2(4, 3)));
			for (int i = 0; i < 2; i++)   // the same cell maps alike every time
			{
				Assert.Equal(new Vector2(2, 2), Brain.HexCoord(3, new Vector2(4, 3)));
				Assert.Equal(new Vector2(1, 2), Brain.HexCoord(11, new Vector2(4, 3)));
			}
			var figures = new HashSet<string>();
			// 500 draws are expected to hit each entry of Constant.Figures at least once, so the
			// set of distinct results has one entry per figure.
			for (int i = 0; i < 500; i++) figures.Add(Brain.RandFigure());
			Assert.Equal(Constant.Figures.Length, figures.Count);
		}

		[Fact]
		public void ExtensionGrowsListsOfListsAndMeasuresAnglesToARay()
		{
			var cells = new List<List<int>> { new List<int> { 1 } };
			// Add runs on a task with a five-second limit, so a hang fails the test instead of
			// stalling the run. Writing 7 at [2][3] into [[1]] grows the outer list to 3 and every
			// inner list to 4 entries.
			Assert.True(System.Threading.Tasks.Task.Run(() => Util.Extension.Add(cells, 2, 3, 7)).Wait(5000));
			Assert.Equal(3, cells.Count);
			Assert.All(cells, inner => Assert.Equal(4, inner.Count));
			Assert.Equal(7, cells[2][3]);
			// With the ray along +x, (1,1) gives 45 and (1,-1) gives 315, so these angles run
			// counterclockwise over 0 to 360 rather than the unsigned 0 to 180 of Vector2.Angle.
			Assert.Equal(45f, Util.Extension.Angle(new Vector2(1, 1), new Vector4(0, 0, 2, 0)), 3);
			Assert.Equal(315f, Util.Extension.Angle(new Vector2(1, -1), new Vector4(0, 0, 2, 0)), 3);
			Assert.Equal(180f, Util.Extension.Angle(new Vector2(-1, -4), new Vector4(0, 0, 1, 4)), 3);   // rounding must not push Acos past 1
		}

		[Fact]
		public void MapKeepsPairsAligned()
		{
			// Map keeps keys and values at matching positions: setting "a" replaces its value
			// without adding a pair, and removing "a" shifts "b" to index 0.
			var map = new Map<string, int>();
			map.Add("a", 1);
			map.Add("b", 2);
			map["a"] = 3;
			Assert.Equal(2, map.Count);
			Assert.Equal(3, map["a"]);
			Assert.True(map.Remove("a"));
			Assert.Equal("b", map.GetKey(0));
			Assert.Equal(2, map.GetValue(0));
			Assert.Equal("b:2;", map.ToString());
			map.SetList(new[] { "x", "y" }, new[] { 5, 6 });
			Assert.Equal(6, map.ToDictionary()["y"]);
			// A key that is not in the map throws ArgumentOutOfRangeException rather than
			// KeyNotFoundException.
			Assert.Throws<ArgumentOutOfRangeException>(() => map.GetValue("zz"));
			Point p = new Point(new Vector3(1, 2, 3));
			Assert.Equal(new Vector4(1, 2, 3, 0), p.Vector4);
			Assert.Equal(new Vector2(1, 2), new Point(1, 2).Vector2);
		}

		[Fact]
		public void MouseLookClampsPitch()
		{
			MouseLook look = null;
			Scene(() => { look = new GameObject("look").AddComponent<MouseLook>(); });
			// localEulerAngles are read back in the range 0 to 360, so 300 is a pitch of -60.
			look.Rotate(1, 10);
			Assert.Equal(15, look.transform.localEulerAngles.y, 3);
			Assert.Equal(300, look.transform.localEulerAngles.x, 3);
			look.Rotate(0, -20);
			Assert.Equal(60, look.transform.localEulerAngles.x, 3);
		}

		[Fact]
		public void StatisticsCallsThePageAndKeepsItsLog()
		{
			var output = new StringWriter();
			TextWriter old = Console.Out;
			// Console.Out is swapped to catch the ExternalCall lines and is put back in finally,
			// so a failed build cannot leave later output captured.
			Console.SetOut(output);
			Statistics stats = null;
			try
			{
				Scene(() => { stats = new GameObject("stats").AddComponent<Statistics>(); });
				Constant.ShowMoneyOnWeb(42);
			}
			finally { Console.SetOut(old); }
			Assert.Contains("ExternalCall getUserID()", output.ToString());
			Assert.Contains("ExternalCall parseInit(YOUR_PARSE_APP_ID, YOUR_PARSE_JAVASCRIPT_KEY)", output.ToString());
			Assert.Contains("ExternalCall setMoney(42)", output.ToString());
			// logString is private; it holds the text of the last event sent, as the two checks
			// below show.
			var log = typeof(Statistics).GetField("logString", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			stats.sendHintUsedEvent(2);
			Assert.Equal("HintUsed CREATE", log.GetValue(stats));
			stats.sendLevelUpEvent();
			Assert.Equal("LevelUp", log.GetValue(stats));
		}

		[Fact]
		public void LoaderRecordsRoundTripAndFilesReachTheSandbox()
		{
			Scene(() => { });
			object[] data = { 1, "two" };
			// CreateRec writes the record as a text file under Resources/Recs, which finally
			// removes. Register makes Resources hand back those same bytes as a TextAsset.
			Util.Loader.CreateRec("component-test", data);
			string file = Path.Combine(Util.Finder.Resources, "Recs", "component-test.txt");
			string sandbox = Path.Combine(Util.Finder.Sandbox, "component-tests");
			try
			{
				byte[] bytes = File.ReadAllBytes(file);
				Resources.Register("Recs/component-test", () => new TextAsset(bytes) { name = "component-test" });
				// A new run: the loader reads the records under Resources again.
				var rerun = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, typeof(Util.Loader).Module, true);
				var il = rerun.GetILGenerator();
				il.Emit(System.Reflection.Emit.OpCodes.Call, typeof(Util.Loader).TypeInitializer);
				il.Emit(System.Reflection.Emit.OpCodes.Ret);
				rerun.Invoke(null, null);
				Assert.Equal(data, Util.Loader.GetRec("component-test"));
				Assert.Equal(new[] { "component-test" }, Util.Loader.GetRecs("component").Keys);
				Assert.Null(Util.Loader.GetRec("missing"));
				// The text file is copied into the sandbox folder under the ".rec" extension, byte
				// for byte.
				Assert.True(Util.Loader.CopyFilesToSandbox("Recs", "component-tests", ".rec"));
				Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(sandbox, "component-test.rec")));
				// Writing twice still leaves "ab", so WriteData replaces the file, while
				// AppendData adds to it.
				Assert.True(Util.Loader.WriteData("component-tests", "a.txt", "ab"));
				Assert.True(Util.Loader.WriteData("component-tests", "a.txt", "ab"));
				Assert.True(Util.Loader.AppendData("component-tests", "a.txt", "cd"));
				Assert.Equal("abcd", File.ReadAllText(Path.Combine(sandbox, "a.txt")));
				Assert.True(Util.Finder.DeleteDirectory(sandbox));
				Assert.False(Directory.Exists(sandbox));
				var output = new StringWriter();
				TextWriter old = Console.Out;
				Console.SetOut(output);
				// Log.Message joins its two arguments with "  :  ".
				try { Log.Message(1, "b"); }
				finally { Console.SetOut(old); }
				Assert.Contains("1  :  b", output.ToString());
			}
			finally
			{
				File.Delete(file);
				if (Directory.Exists(sandbox)) Directory.Delete(sandbox, true);
			}
		}

		/// <summary>
		/// Taker records each touch phase it is given and answers with take, which decides whether
		/// the touch goes on to later listeners.
		/// </summary>
		class Taker : IProcessible
		{
			public readonly List<string> got = new List<string>();
			readonly bool take;
			public Layer Layer { get; }
			public Taker(Layer layer, bool take) { Layer = layer; this.take = take; }
			public bool Process(Vector2 p, TouchPhase phase, int finger) { got.Add(phase.ToString()); return take; }
		}

		[Fact]
		public void InteractSendsTouchesByLayerToTheFirstTaker()
		{
			// The _instance singleton is cleared, so Interact.Instance starts without listeners
			// left by earlier tests.
			typeof(Interact).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			Scene(() => { Camera.main.gameObject.AddComponent<Updater>(); });
			// Listeners are added in the order back, play, menu. Menu still hears every phase,
			// play takes them all and back hears none, so delivery follows the layer and not the
			// order of adding.
			Taker back = new Taker(Layer.BACK, true), menu = new Taker(Layer.MENU, false), play = new Taker(Layer.PLAY, true);
			Interact.Instance.AddListener(back);
			Interact.Instance.AddListener(play);
			Interact.Instance.AddListener(menu);
			// Button down, a move of 10 px and a release over three frames give Began, Moved and
			// Ended.
			Input.SetMouse(0, true, new Vector3(10, 10, 0));
			Engine.Frame(1f / 30);
			Input.SetMouse(0, true, new Vector3(20, 10, 0));
			Engine.Frame(1f / 30);
			Input.SetMouse(0, false, new Vector3(20, 10, 0));
			Engine.Frame(1f / 30);
			Assert.Equal(new[] { "Began", "Moved", "Ended" }, menu.got);
			Assert.Equal(new[] { "Began", "Moved", "Ended" }, play.got);
			Assert.Empty(back.got);
		}

		static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
		}

		[Fact]
		public void BlinkObjectShowsAndHidesUntilPaused()
		{
			BlinkObject blink = null;
			// A one-second clip is registered and later set into the private anim field; _blinks
			// is static, so it is cleared first.
			AnimationClip clip = AnimationClip.Register("component-blink", 1f, false);
			BlinkObject._blinks.Clear();
			Scene(() => {
				GameObject go = new GameObject("blink");
				go.AddComponent<SpriteRenderer>();
				blink = go.AddComponent<BlinkObject>();
				Set(blink, "anim", clip);
			});
			Engine.Frame(1f / 30);
			Renderer renderer = blink.GetComponent<Renderer>();
			var seen = new HashSet<bool>();
			// 300 frames of 1/30 s make 10 s, long enough for the renderer to be seen both on and
			// off.
			for (int i = 0; i < 300; i++) { Engine.Frame(1f / 30); seen.Add(renderer.enabled); }
			Assert.Equal(2, seen.Count);
			BlinkObject.Pause = true;
			bool shown = renderer.enabled;
			// While Pause is set, the renderer keeps whatever state it had for all 300 frames.
			for (int i = 0; i < 300; i++) { Engine.Frame(1f / 30); Assert.Equal(shown, renderer.enabled); }
			BlinkObject.Pause = false;
			seen.Clear();
			for (int i = 0; i < 300; i++) { Engine.Frame(1f / 30); seen.Add(renderer.enabled); }
			Assert.Equal(2, seen.Count);
			UnityEngine.Object.Destroy(blink.gameObject);
			// One frame runs after Destroy before _blinks must be empty again.
			Engine.Frame(1f / 30);
			Assert.Empty(BlinkObject._blinks);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RotateObjectTurnsWithADrag()
		{
			RotateObject rotate = null;
			Scene(() => { rotate = new GameObject("rotate").AddComponent<RotateObject>(); });
			Engine.Frame(1f / 30);
			// A press at (360, 640), a move of 2 px to the right and a release over three frames
			// turn the object; 330 is -30 in the 0 to 360 range that localEulerAngles uses.
			Input.SetMouse(0, true, new Vector3(360, 640, 0));
			Engine.Frame(1f / 30);
			Input.SetMouse(0, true, new Vector3(362, 640, 0));
			Engine.Frame(1f / 30);
			Input.SetMouse(0, false, new Vector3(362, 640, 0));
			Engine.Frame(1f / 30);
			Assert.Equal(330, rotate.transform.localEulerAngles.y, 1);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void GridSettingsResizesTheBoard()
		{
			StartGame();
			GridSettings settings = GameObject.Find("Grid").GetComponent<GridSettings>();
			Core.Grid grid = Core.Grid.Instance;
			// SetNewSize and Recreate make a board 5 wide and 3 high. Rows change y and columns
			// change x: (5,3) becomes (6,4) after adding one of each, and removing a row and two
			// columns gives (4,3).
			settings.SetNewSize(5, 3);
			settings.Recreate(5, 3);
			Assert.Equal(new Vector2(5, 3), Core.Grid.Size);
			settings.AddRow();
			settings.AddColumn();
			Assert.Equal(new Vector2(6, 4), Core.Grid.Size);
			settings.RemoveRow();
			settings.RemoveColumn();
			settings.RemoveColumn();
			Assert.Equal(new Vector2(4, 3), Core.Grid.Size);
			settings.Centroid();
			// Cells holds one list per column, so 4 columns of 3 cells each.
			Assert.Equal(4, grid.Cells.Count);
			Assert.All(grid.Cells, column => Assert.Equal(3, column.Count));
			// A valid hex colour passes HexCheck unchanged.
			Assert.Equal("00ff00", settings.HexCheck("00ff00"));
			Assert.Equal(settings.CellColor0, settings.GetCellColor(0));
			Assert.Equal(settings.CellColor13, settings.GetCellColor(13));
			// A move on the resized board must run without engine errors.
			Run("wait 1", "key LeftArrow", "wait 1");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void UrlLoaderDownloadsIntoTheSandbox()
		{
			byte[] body = new byte[3000];
			for (int i = 0; i < body.Length; i++) body[i] = (byte)(i % 251);
			var listener = new HttpListener();
			int port = 0;
			// Ports are tried upwards from 18431 until one starts, with a new HttpListener made
			// for each retry after a failed Start.
			for (int p = 18431; ; p++)
			{
				listener.Prefixes.Clear();
				listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try { listener.Start(); port = p; break; } catch (HttpListenerException) { listener = new HttpListener(); }
			}
			// The serving loop ends when listener.Stop in finally makes GetContext throw, which
			// the catch swallows; as a background thread it cannot keep the process alive.
			var server = new Thread(() => {
				try
				{
					while (true)
					{
						var ctx = listener.GetContext();
						// data.bin is sent with a Content-Length, chunked.bin with chunked
						// encoding and no length, and any other path gets 404.
						if (ctx.Request.Url.AbsolutePath == "/data.bin" || ctx.Request.Url.AbsolutePath == "/chunked.bin")
						{
							if (ctx.Request.Url.AbsolutePath == "/data.bin") ctx.Response.ContentLength64 = body.Length;
							else ctx.Response.SendChunked = true;
							ctx.Response.OutputStream.Write(body, 0, body.Length);
						}
						else ctx.Response.StatusCode = 404;
						ctx.Response.Close();
					}
				}
				catch (Exception) { }
			});
			server.IsBackground = true;
			server.Start();
			try
			{
				URLLoader loader = null;
				Scene(() => { loader = new GameObject("loader").AddComponent<URLLoader>(); });
				var statuses = new List<string>();
				string target = Path.Combine(Util.Finder.Sandbox, "component-dl", "data.bin");
				if (File.Exists(target)) File.Delete(target);
				loader.Load("http://127.0.0.1:" + port + "/data.bin", "component-dl", (s, r) => statuses.Add(s + " " + r));
				// Ten frames give the download time to finish; with a known length the statuses
				// run OPEN OK, then PROGRESS, then a single DONE.
				for (int i = 0; i < 10; i++) Engine.Frame(1f / 30);
				Assert.Equal("OPEN OK", statuses[0]);
				Assert.Contains("PROGRESS", statuses[1]);
				Assert.Equal("DONE 100% Completed", statuses[statuses.Count - 1]);
				Assert.Single(statuses, s => s.StartsWith("DONE"));
				Assert.Equal(body, File.ReadAllBytes(target));

				statuses.Clear();
				string chunked = Path.Combine(Util.Finder.Sandbox, "component-dl", "chunked.bin");
				// No callback is passed here, yet statuses still fills, so the loader keeps the
				// callback from its first Load; without a length no PROGRESS is reported, only
				// OPEN and DONE.
				loader.Load("http://127.0.0.1:" + port + "/chunked.bin", "component-dl");
				for (int i = 0; i < 10; i++) Engine.Frame(1f / 30);
				Assert.Equal(new[] { "OPEN OK", "DONE 100% Completed" }, statuses);
				Assert.Equal(body, File.ReadAllBytes(chunked));

				URLLoader bad = null;
				Engine.Build(() => { bad = new GameObject("bad").AddComponent<URLLoader>(); });
				var errors = new List<string>();
				bad.Load("http://127.0.0.1:" + port + "/missing.bin", "component-dl", (s, r) => errors.Add(s + " " + r));
				// The error is read right after Load with no frame run, so a 404 is reported
				// before Load returns; only the first six characters are compared.
				Assert.Equal(new[] { "ERROR " }, new[] { errors[0].Substring(0, 6) });
			}
			finally
			{
				listener.Stop();
				if (Directory.Exists(Path.Combine(Util.Finder.Sandbox, "component-dl"))) Directory.Delete(Path.Combine(Util.Finder.Sandbox, "component-dl"), true);
			}
		}

		[Fact]
		public void GridSettingsAppliesAndSavesLevelTexts()
		{
			StartGame();
			GridSettings settings = GameObject.Find("Grid").GetComponent<GridSettings>();
			Core.Grid grid = Core.Grid.Instance;
			bool firstTaken = false;   // the first free cell is drawn as often as any other
			for (int n = 0; n < 40 && !firstTaken; n++)
			{
				// Each round clears every cell first, so Fill starts from an empty board.
				foreach (var column in grid.Cells) foreach (var cell in column) { cell.level = 0; cell.visible = false; }
				Brain.Instance.Fill();
				firstTaken = grid.Cells[0][0].visible;
			}
			Assert.True(firstTaken);
			foreach (var column in grid.Cells) foreach (var cell in column) { cell.level = 0; cell.visible = false; }
			// From an empty board, Fill places 4 tiles of level 1 or 2.
			Brain.Instance.Fill();
			var filled = new List<Node.Cell>();
			foreach (var column in grid.Cells) foreach (var cell in column) if (cell.visible) filled.Add(cell);
			Assert.Equal(4, filled.Count);
			Assert.All(filled, c => Assert.InRange(c.level, 1, 2));
			foreach (var cell in filled) cell.level = 1;
			// These give getText and the Set methods a preview camera, a font for level 1 and two
			// preview cells copied from a filled cell.
			settings.previewWatcher = new GameObject("preview").AddComponent<Camera>();
			settings.level = 1;
			GridSettings.textFont[1] = new Font("cell");
			for (int i = 0; i < 2; i++) grid.PreviewCells.Add(UnityEngine.Object.Instantiate(filled[0]));
			settings.getText(1);
			settings.text = "ab";
			// SetTextChanges puts the text on every level-1 cell and SetTextOptions puts on its
			// colour; both are also stored in PlayerPrefs under keys that end in the level.
			settings.SetTextChanges(1);
			settings.textColor = Color.red;
			settings.SetTextOptions(1);
			Assert.All(filled, c => { Assert.Equal("ab", c.textMesh.text); Assert.Equal(Color.red, c.textMesh.color); });
			Assert.Equal("ab", PlayerPrefs.GetString("text_1"));
			Assert.Equal(1f, PlayerPrefs.GetFloat("textColor_r_1"));
			settings.score = 77;
			settings.modifier = 0.5f;
			settings.setScore(2);
			Assert.Equal(77f, PlayerPrefs.GetFloat("score_1"));
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("modifier_2"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AccelerateObjectEasesTowardsTheReading()
		{
			AccelerateObject body = null;
			Scene(() => { body = new GameObject("body").AddComponent<AccelerateObject>(); });
			// With both factors at 1 and a tilt of 0.2 on x, the body reaches x 10 after one frame
			// and 19.5 after the second; the second step of 9.5 is smaller than the first, so it
			// eases rather than jumps.
			body.SetKoef(1, 1);
			Input.SetAcceleration(new Vector3(0.2f, 0, 0));
			Engine.Frame(1f / 30);
			Assert.Equal(10, body.transform.localPosition.x, 2);
			Engine.Frame(1f / 30);
			Assert.Equal(19.5, body.transform.localPosition.x, 2);
			// After Pause, further frames leave the body where it is.
			body.Pause();
			Engine.Frame(1f / 30);
			Assert.Equal(19.5, body.transform.localPosition.x, 2);
			// Input is static, so the tilt is reset to spare later tests.
			Input.SetAcceleration(Vector3.zero);
		}

		[Fact]
		public void ButtScalePlaysTheButtonsClipIfItHasOne()
		{
			StartGame();
			AnimationClip.Register("component-butt", 0.5f, false);
			Animation anim = null;
			Engine.Build(() => {
				anim = new GameObject("butt").AddComponent<Animation>();
				anim.clip = AnimationClip.Registered("component-butt");
				new GameObject("plain");
			});
			// ButtScale must play the clip on an object that has an Animation, and must do
			// nothing, without error, on one that has none.
			Run("call Grid ButtScale butt", "call Grid ButtScale plain");
			Assert.True(anim.IsPlaying("component-butt"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RunningLineStepsThroughItsTextsAndChelMovesIn()
		{
			// The clip fires LineNextText half a second into each play; playAutomatically is off
			// and Texts starts empty.
			AnimationClip.Register("component-line", 1f, false, (0.5f, "LineNextText"));
			RunningLine line = null;
			Chel_script chel = null;
			Scene(() => {
				GameObject go = new GameObject("line");
				Animation anim = go.AddComponent<Animation>();
				anim.clip = AnimationClip.Registered("component-line");
				anim.playAutomatically = false;
				go.AddComponent<UnityEngine.UI.Text>();
				line = go.AddComponent<RunningLine>();
				line.Texts = new List<string>();
				chel = new GameObject("chel").AddComponent<Chel_script>();
			});
			Engine.Run(16.5f);
			Assert.Equal("Drip Full Capacity to get 1 Coin...", line.GetComponent<UnityEngine.UI.Text>().text);
			Engine.Run(30);
			Assert.Equal("2048 idle cool game for all...", line.GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal(Vector3.zero, chel.transform.position);
			Engine.Run(76);
			Assert.Equal(new Vector3(50, -90, -10), chel.transform.position);
			Assert.Empty(Engine.Errors);
		}
	}
}
