using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// Objects of a test's own, built as a scene holds them, on a 720x1280 screen under an orthographic
	/// camera of one world unit a pixel, centred on the origin: screen (360, 640) is world (0, 0).
	/// </summary>
	static class TestScene
	{
		public static void Build(string folder, Action build, string assets = null)
		{
			string dir = Path.Combine(Path.GetTempPath(), folder);
			Engine.Reset(dir, assets ?? dir, 720, 1280, 1);
			Engine.Build(() => {
				Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
				camera.tag = "MainCamera";
				camera.orthographic = true;
				camera.orthographicSize = 640;
				build();
			});
			Engine.Frame(1f / 30);
		}
	}
}
