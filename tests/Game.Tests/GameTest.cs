/*
 * Every test class derives from this base. Its constructor points the game's save folder at a
 * unique temporary directory through GAME_DATA_DIR and clears engine state, and Dispose clears
 * that state again and deletes the folder. Host, Engine, the environment variable and Data are all
 * process-wide, which is why the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the game from GameplayRoot on a fresh data folder and drives it with the
    /// host's commands, frames unpaced.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder; format N
        /// gives the GUID's 32 hex digits without hyphens.
        /// </summary>
        protected readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Host.paced = false;
            // This is set before any Start, so the game saves and loads under this test's folder,
            // where the offline-reward test finds GameData.json.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
            Engine.Reset();
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
        }

        protected static GameData Data => DataClassHandler<GameData>.data;

        protected static void Start() => Host.Start();

        /// <summary>Quits as the app does and starts again on the same save.</summary>
        protected static void Restart()
        {
            Host.Command("quit");
            Engine.Reset();
            Host.Start();
        }

        protected static void Do(params string[] lines)
        {
            foreach (var line in lines) Host.Command(line);
        }

        protected static string Text(string path) => Host.Find(path).GetComponent<Text>().text;
        protected static Button Btn(string path) => Host.Find(path).GetComponent<Button>();
        protected static bool IsOpen(UIID id) => UIMgr.S.FindPanel(id) != null;

        protected const string Cells = "GamingPanel/m_TransGridParentSpawn/Grid";
        protected static int? LevelAt(int cell) => Data.GetGridInfo(cell, GridType.Spwan)?.level;
        protected static int Grass => GameplayMgr.S.trsRootEntity.GetComponentsInChildren<GrassBase>().Length;

        /// <summary>
        /// Passes the difference, which is negative when lowering: with 3 diamonds held,
        /// SetDiamonds(10) adds 7.
        /// </summary>
        protected static void SetDiamonds(int count)
        {
            PlayerInfoMgr.AddDiamond(count - PlayerInfoMgr.playerDiamond);
        }

        protected static void SetCoins(long count)
        {
            PlayerInfoMgr.AddCoins(new BigInteger(count) - PlayerInfoMgr.playerCoins);
        }
    }
}
