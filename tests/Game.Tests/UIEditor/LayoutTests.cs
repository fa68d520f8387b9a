using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Host;
using UIEditor;
using UIEditor.Core;
using UIEditor.ID;
using UIEditor.IO;
using UIEditor.Node;
using UIEditor.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests.UIEditorTests
{
	public class LayoutTests : HostTest
	{
		static readonly string Dir = Path.Combine(Path.GetTempPath(), "uieditor-layout-tests");

		static string Shipped { get { return Path.Combine(GameHost.AssetsFolder(), "Resources", "UI", "Sample.Phone.720.1280.xml"); } }

		static void Scene()
		{
			Engine.Reset(Dir, GameHost.AssetsFolder(), 720, 1280, 1);
			Engine.Build(() => Scenes.Camera());
			Engine.Frame(1f / 30);
		}

		static void Tap(float x, float y)
		{
			Input.SetMouse(0, true, new Vector3(x, y, 0));
			Engine.Frame(1f / 30);
			Input.SetMouse(0, false, new Vector3(x, y, 0));
			Engine.Frame(1f / 30);
		}

		static XmlDocument Xml(string path)
		{
			var doc = new XmlDocument();
			doc.Load(path);
			return doc;
		}

		static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
		}

		static List<string> ConsoleMessages()
		{
			return (List<string>)typeof(TestView).Assembly.GetType("UIEditor.IO.Console").GetField("messages", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		/// <summary>The previewer, on a fresh run of the program.</summary>
		void Previewer()
		{
			Start();
			Host = new GameHost(Data, 720, 1280, true);
		}

		[Fact]
		public void InitializeBuildsTheLayoutSizesTheCameraAndItsViewsTakeTouches()
		{
			Scene();
			ViewManager.Initialize("Sample", DeviceClass.Phone, new Vector2(720, 1280));
			ViewManager.Initialize("Sample", DeviceClass.Phone, new Vector2(720, 1280));	// takes over from the first, destroyed this frame
			Assert.Equal(640, Camera.main.orthographicSize);
			View view = ViewManager.Active.GetViewById("testView");
			Engine.Frame(1f / 30);
			Button button = view.GetChildById<Button>("button");
			Checkbox checkbox = view.GetChildById<Checkbox>("checkbox");
			Assert.Same(button.transform.Find("label").GetComponent<Label>(), button.LabelLink);
			Assert.Equal("Tap", button.LabelLink.Text);
			int runs = 0;
			view.SetDelegate("TestAction", b => runs++);
			Tap(360, 840);
			Tap(360, 440);
			Assert.Equal(1, runs);
			Assert.Equal(CheckboxState.UnChecked, checkbox.CheckedState);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void SavedLayoutLoadsBackToTheSameTree()
		{
			Scene();
			string first = Path.Combine(Dir, "first.xml"), second = Path.Combine(Dir, "second.xml");
			GameObject loaded;
			new XMLLoader().Instantiate(Shipped, out loaded);
			ScrollBar bar = new GameObject("bar").AddComponent<ScrollBar>();
			bar.transform.parent = loaded.transform;
			bar.Pimp = new GameObject("thumb").AddComponent<SpriteRenderer>().gameObject.AddComponent<VisualNode>();
			bar.Pimp.transform.parent = bar.transform;
			bar.EndValue = 100;
			new XMLStorer().SaveXML(loaded.transform, first);	// no track yet
			bar.Background = bar;
			bar.Progress = 0.5f;
			new XMLStorer().SaveXML(loaded.transform, first);
			UnityEngine.Object.DestroyImmediate(loaded);
			new XMLLoader().Instantiate(first, out loaded);
			new XMLStorer().SaveXML(loaded.transform, second);
			Assert.Equal(Xml(first).DocumentElement.OuterXml, Xml(second).DocumentElement.OuterXml);
			Button button = loaded.GetComponentInChildren<Button>();
			Assert.Same(loaded.GetComponentInChildren<Label>(), button.LabelLink);
			Assert.Equal("Tap", button.LabelLink.Text);
			Assert.Equal(new Vector3(0, 200, 0), button.transform.localPosition);
			bar = loaded.GetComponentInChildren<ScrollBar>();
			Assert.Same(bar, bar.Background);
			Assert.Equal(0.5f, bar.Progress);
			Assert.Equal(new Vector3(50, 0, 0), bar.Pimp.transform.localPosition);
			bar.Progress = 0.25f;
			Assert.Equal(new Vector3(25, 0, 0), bar.transform.Find("thumb").localPosition);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ChangesBetweenTwoLayoutsAreMergedIntoAnother()
		{
			Directory.CreateDirectory(Dir);
			string changed = Path.Combine(Dir, "changed.xml"), tablet = Path.Combine(Dir, "tablet.xml");
			XmlDocument doc = Xml(Shipped);
			doc.SelectSingleNode("//GameObject[@Name='label']//Property[@Name='Text']").InnerText = "Go";
			var node = (XmlElement)doc.SelectSingleNode("//GameObject[@Name='checkbox']");
			node.SetAttribute("Id", "0005");
			node.SetAttribute("Name", "radio");
			doc.Save(changed);
			doc = Xml(Shipped);
			doc.SelectSingleNode("//GameObject[@Name='button']//Property[@Name='localPosition']").InnerText = "(0.0, 300.0, 0.0)";
			doc.Save(tablet);

			new XMLDifference().FindDifference(Shipped, changed, new[] { tablet });

			doc = Xml(tablet);
			Assert.Equal("Go", doc.SelectSingleNode("//GameObject[@Name='label']//Property[@Name='Text']").InnerText);
			Assert.Equal("(0.0, 300.0, 0.0)", doc.SelectSingleNode("//GameObject[@Name='button']//Property[@Name='localPosition']").InnerText);
			Assert.Null(doc.SelectSingleNode("//GameObject[@Name='checkbox']"));
			Assert.Equal("true", ((XmlElement)doc.SelectSingleNode("//GameObject[@Name='radio']")).GetAttribute("haveChange"));
		}

		[Fact]
		public void ObjectsAndComponentsDroppedFromALayoutLeaveAnother()
		{
			Directory.CreateDirectory(Dir);
			string changed = Path.Combine(Dir, "dropped.xml"), tablet = Path.Combine(Dir, "tablet.xml");
			XmlDocument doc = Xml(Shipped);
			XmlNode checkbox = doc.SelectSingleNode("//GameObject[@Name='checkbox']");
			checkbox.RemoveChild(checkbox.SelectSingleNode("Component[@Name='SpriteRenderer']"));
			XmlNode button = doc.SelectSingleNode("//GameObject[@Name='button']");
			button.ParentNode.RemoveChild(button);
			doc.Save(changed);
			File.Copy(Shipped, tablet, true);

			new XMLDifference().FindDifference(Shipped, changed, new[] { tablet });

			doc = Xml(tablet);
			Assert.NotNull(doc.SelectSingleNode("//GameObject[@Name='checkbox']/Component[@Name='Checkbox']"));
			Assert.Null(doc.SelectSingleNode("//GameObject[@Name='checkbox']/Component[@Name='SpriteRenderer']"));
			Assert.Null(doc.SelectSingleNode("//GameObject[@Name='button']"));
		}

		[Fact]
		public void ALayoutSetsAStoredFieldOfAComponent()
		{
			Scene();
			GameObject loaded;
			new XMLLoader().Instantiate(System.Text.Encoding.UTF8.GetBytes("<?Meta ver=\"2\" ?><GameObject Name=\"p\"><Component Name=\"ParallaxObject\"><Property Name=\"_sensivity\">(1.0, 2.0)</Property></Component></GameObject>"), out loaded);
			Assert.Equal(new Vector2(1, 2), loaded.GetComponent<ParallaxObject>().Sensivity);
		}

		[Fact]
		public void PreviewerBrowsesToTheShippedLayoutAndRunsItsTestAction()
		{
			Previewer();
			Directory.CreateDirectory(Path.Combine(Finder.SandboxPath, "Schemes", "More"));
			var main = GameObject.Find("MainObject");
			Func<List<string>> entries = () => main.GetComponent<UIEditor.HUD.HUDSelectionGrid>().ContentText;
			Run("tap 25 1255", "tap 75 1255", "tap 360 825");	// up to the data folder, then back into Schemes
			Assert.Contains("Schemes", entries());
			Run("tap 360 " + (825 - 30 * entries().IndexOf("Schemes")));
			Assert.Equal(new[] { "", "More", "Sample.Phone.720.1280.xml" }, entries());
			Run("tap 360 795");
			Assert.Equal(new[] { "" }, entries());
			Run("tap 360 825", "tap 360 765");
			View view = ViewManager.Active.GetViewById("testView");

			Run("tap 360 840");
			Assert.Contains("TestAction button (Button)", ConsoleMessages());
			Run("tap 695 1255");
			Assert.True((bool)Field(main.GetComponent<TestView>(), "showConsole"));
			Run("tap 695 1205");
			Assert.Empty(ConsoleMessages());
			Run("tap 65 1215");
			Assert.False(view.gameObject.activeSelf);
			Run("tap 65 1215");
			Assert.True(view.gameObject.activeSelf);

			Run("tap 75 1255", "tap 75 1255", "tap 360 765", "tap 360 840");	// the same file again takes over
			View again = ViewManager.Active.GetViewById("testView");
			Button button = again.GetChildById<Button>("button");
			Assert.NotSame(view, again);
			Assert.Same(button.transform.Find("label").GetComponent<Label>(), button.LabelLink);
			Assert.Contains("TestAction button (Button)", ConsoleMessages());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void DebugOverlayOpensAfterItsTapSequenceAndShowsTheWatchedPosition()
		{
			Previewer();
			var info = GameObject.Find("MainObject").GetComponent<DebugInfo>();
			Run("tap 100 300", "tap 100 300", "tap 600 300", "tap 600 300");
			Assert.False((bool)Field(info, "isVisible"));
			Run("tap 100 300");
			Assert.True((bool)Field(info, "isVisible"));
			info.gameObject.transform.localPosition = new Vector3(1, 2, 0);
			Assert.Equal("(1.0, 2.0, 0.0)", info.listField[0].Value);
			info.Add(info.gameObject, "transform.parent");
			Run("wait 0.1");
			Assert.Equal("", info.listField[1].Value);
			Assert.Empty(Engine.Errors);
			Run("tap 695 1255");
			Assert.False((bool)Field(info, "isVisible"));
		}

		[Fact]
		public void HudButtonTakesTouchesWhereItIsDrawn()
		{
			Scene();
			Assert.Equal(new Vector2(720, 1280), Setup.ScreenSize);
			var button = new GameObject("hud").AddComponent<UIEditor.HUD.HUDButton>();
			button.m_itemRect = new Rect(-10, 10, 100, 50);
			button.m_snapHorizon = UIEditor.HUD.HUDBase.ESnapHorizon.Right;
			Assert.True(button.Contains(new Vector2(650, 1240)));
			Assert.False(button.Contains(new Vector2(40, 1240)));
		}

		[Fact]
		public void BundleLoaderRefusesMissingAndNonBundleFilesAndLeavesTheInbox()
		{
			Previewer();
			string inbox = Path.Combine(Finder.SandboxPath, "Inbox");
			Directory.CreateDirectory(inbox);
			File.WriteAllText(Path.Combine(inbox, "scheme.xml"), "<GameObject Name=\"x\" />");
			File.WriteAllText(Path.Combine(inbox, "scheme.uib"), "not a bundle");
			Run("pause", "resume");
			Assert.True(File.Exists(Path.Combine(inbox, "scheme.xml")));
			Assert.True(File.Exists(Path.Combine(inbox, "scheme.uib")));
			Assert.False(File.Exists(Path.Combine(Finder.SandboxPath, "Schemes", "scheme.uib")));
			Loader loader = GameObject.Find("MainObject").GetComponent<Loader>();
			Assert.False(loader.InstantiateAssetFromFile(Path.Combine(inbox, "missing.uib")));
			Assert.False(loader.InstantiateAssetFromFile(Path.Combine(inbox, "scheme.xml")));
			Assert.Null(ViewManager.Active);
		}
	}
}
