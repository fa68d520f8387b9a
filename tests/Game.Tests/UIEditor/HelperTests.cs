using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UIEditor.Core;
using UIEditor.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests.UIEditorTests
{
	/// <summary>The toolkit's helpers: list, geometry, sprite and file extensions, and languages.</summary>
	public class HelperTests
	{
		static readonly string Dir = Path.Combine(Path.GetTempPath(), "uieditor-helper-tests");

		[Fact]
		public void ShuffleCanLeaveAnyElementInPlace()
		{
			Engine.Reset(Dir, Dir, 720, 1280, 1);
			var orders = new HashSet<string>();
			for (int n = 0; n < 60; n++)
				orders.Add(string.Concat(new List<int> { 1, 2, 3 }.Shuffle()));
			Assert.Equal(6, orders.Count);
		}

		[Fact]
		public void AngleIsMeasuredFromTheRayDirection()
		{
			var ray = new Vector4(1, 1, 2, 1);
			Assert.Equal(45f, new Vector2(2, 2).Angle(ray), 3);
			Assert.Equal(90f, new Vector2(1, 2).Angle(ray), 3);
			Assert.Equal(270f, new Vector2(1, 0).Angle(ray), 3);
		}

		[Fact]
		public void SpriteCopyKeepsThePivot()
		{
			Sprite original = Sprite.Create(new Texture2D(100, 50), new Rect(0, 0, 100, 50), new Vector2(0.5f, 0.5f));
			Assert.Equal(original.pivot, original.Copy().pivot);
		}

		[Fact]
		public void RenameReplacesEveryWholeName()
		{
			Directory.CreateDirectory(Dir);
			string file = Path.Combine(Dir, "rename.txt");
			File.WriteAllText(file, "a.b a.b,a.bc a.b");
			Extension.RefactorReplace(file, "a.b", "x");
			Assert.Equal("x x,a.bc x", File.ReadAllText(file));
		}

		[Fact]
		public void LanguagesWithoutTheirFolderLeaveKeysAsTheyAre()
		{
			Engine.Reset(Dir, Dir, 720, 1280, 1);
			var lang = new LanguageManager();
			lang.LoadAll();
			lang.SetLanguageUse("en");
			lang.AddKeyValueWord("play", "Play");
			Assert.Empty(lang.SupportLanguage);
			Assert.Equal("play", lang.GetLocal("play"));
		}
	}
}
