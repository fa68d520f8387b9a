using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Runs the program as the host does, on a fresh data folder.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected GameHost Host;

        /// <summary>A new run of the program: the game's static state starts over, as in a new process.</summary>
        protected GameHost Start(int width = 720, int height = 1280)
        {
            Engine.Reset(Data, GameHost.AssetsFolder(), width, height, GameHost.Seed);
            Scenes.Register(false);
            FreshStatics();
            return Host = new GameHost(Data, width, height);
        }

        static void FreshStatics()
        {
            var types = typeof(Constant).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
            foreach (var t in types)
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            foreach (var t in types.Where(t => t.TypeInitializer != null))
            {
                // The runtime runs a type initializer once; a call to it from emitted code runs it again.
                var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }
        /// <summary>Starts the program and waits until the game scene has loaded.</summary>
        protected GameHost StartGame(int width = 720, int height = 1280)
        {
            Start(width, height);
            Run("wait 3.5");
            Assert.Equal(2, Application.loadedLevel);
            return Host;
        }
        /// <summary>A second run of the program on the same data folder, after the first one quit.</summary>
        protected GameHost Restart()
        {
            Run("quit");
            return StartGame();
        }
        /// <summary>Runs the commands and returns what the program printed meanwhile.</summary>
        protected string Printed(params string[] commands)
        {
            var old = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { Run(commands); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }
        protected void Run(params string[] commands) { foreach (var c in commands) Host.Execute(c); }
        internal static Core.Grid Grid { get { return Core.Grid.Instance; } }

        /// <summary>Lays out the board: rows top to bottom, columns left to right, 0 for an empty cell.</summary>
        protected static void Board(params int[][] rows)
        {
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 4; x++)
                {
                    Grid.Cells[x][y].ChangeLevel(rows[y][x]);
                    Grid.Cells[x][y].visible = rows[y][x] > 0;
                }
        }
        protected static int[] Row(int y) { return Enumerable.Range(0, 4).Select(x => Grid.Cells[x][y].level).ToArray(); }
        protected static int Tiles() { return Grid.Cells.SelectMany(c => c).Count(c => c.level > 0); }
        protected static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

        public void Dispose()
        {
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }

}
