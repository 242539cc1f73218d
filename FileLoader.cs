/*
 * Loads each kind of saved data from disk and returns a non-null result every time. Most getters
 * first look for a current-format file, named with SaveLoad.FileExtension before ".tallowmere",
 * and read it through SaveLoad.LoadFile. Failing that, they look for an older plain ".tallowmere"
 * file, pass its path by SendMessage to the object tagged "SavedJSMessageHandler", and read the
 * result from the matching builder's static Global instance. If neither file exists or loading
 * yields null, a fresh default instance is returned. GetSavedSettings tries only the current
 * format, and GetCipheredSteamMonthlyLeaderboardID reads a plain text file instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class FileLoader
{
    public FileLoader()
    {
    }

    /// <summary>
    /// Reads the ciphered leaderboard ID as raw text from StreamingAssets. When the file is
    /// missing, the result is the four-letter string "null", not a null reference, so callers have
    /// to compare against that text.
    /// </summary>
    public static string GetCipheredSteamMonthlyLeaderboardID()
    {
        string cipheredID = "null";
        Debug.Log("Streaming assets path is: " + Application.streamingAssetsPath);
        if (File.Exists(Application.streamingAssetsPath + "/SteamMonthlyLeaderboardID"))
        {
            cipheredID = File.ReadAllText(Application.streamingAssetsPath + "/SteamMonthlyLeaderboardID");
        }
        return cipheredID;
    }

    /// <summary>
    /// Challenges load from Challenges.&lt;ext&gt;.tallowmere first, then from the older
    /// Challenges.tallowmere. The branches are if/else-if, so the newer file wins when both exist.
    /// </summary>
    public static SavedChallenges GetSavedChallenges()
    {
        SavedChallenges savedChallenges = null;
        if (File.Exists(GameSaver.GetSavePath() + "/Challenges." + SaveLoad.FileExtension + ".tallowmere"))
        {
            Debug.Log("C# SavedChallenges file exists @ " + GameSaver.GetSavePath() + "/Challenges." + SaveLoad.FileExtension + ".tallowmere. Attempting to load...");
            savedChallenges = (SavedChallenges)SaveLoad.LoadFile(GameSaver.GetSavePath() + "/Challenges." + SaveLoad.FileExtension + ".tallowmere", SavedFileType.SavedChallenges);
        }
        else if (File.Exists(GameSaver.GetSavePath() + "/Challenges.tallowmere"))
        {
            Debug.Log(string.Concat(new object[] { "UnityScript SavedChallenges file exists @ ", GameSaver.GetSavePath(), "/Challenges.tallowmere. Attempting to load..." }));
            // SendMessage runs the receiver's method immediately, so the builder's Global holds
            // the loaded data by the next line. This lookup depends on that synchronous call.
            GameObject.FindWithTag("SavedJSMessageHandler").SendMessage("GetSavedChallenges", GameSaver.GetSavePath() + "/Challenges.tallowmere");
            savedChallenges = SavedChallengesBuilder.Global.savedChallenges;
        }
        // A failed load, or no file at all, arrives here as null and becomes a default
        // SavedChallenges.
        if (savedChallenges == null)
        {
            return new SavedChallenges();
        }
        return savedChallenges;
    }

    /// <summary>
    /// Uses the same two-format lookup as GetSavedChallenges, for LocalAchievements files and the
    /// SavedLocalAchievementsBuilder result.
    /// </summary>
    public static SavedLocalAchievements GetSavedLocalAchievements()
    {
        SavedLocalAchievements savedLocalAchievements = null;
        if (File.Exists(GameSaver.GetSavePath() + "/LocalAchievements." + SaveLoad.FileExtension + ".tallowmere"))
        {
            Debug.Log("C# SavedLocalAchievements file exists @ " + GameSaver.GetSavePath() + "/LocalAchievements." + SaveLoad.FileExtension + ".tallowmere. Attempting to load...");
            savedLocalAchievements = (SavedLocalAchievements)SaveLoad.LoadFile(GameSaver.GetSavePath() + "/LocalAchievements." + SaveLoad.FileExtension + ".tallowmere", SavedFileType.SavedLocalAchievements);
        }
        else if (File.Exists(GameSaver.GetSavePath() + "/LocalAchievements.tallowmere"))
        {
            Debug.Log(string.Concat(new object[] { "UnityScript SavedLocalAchievements file exists @ ", GameSaver.GetSavePath(), "/LocalAchievements.tallowmere. Attempting to load..." }));
            GameObject.FindWithTag("SavedJSMessageHandler").SendMessage("GetSavedLocalAchievements", GameSaver.GetSavePath() + "/LocalAchievements.tallowmere");
            savedLocalAchievements = SavedLocalAchievementsBuilder.Global.savedLocalAchievements;
        }
        if (savedLocalAchievements == null)
        {
            return new SavedLocalAchievements();
        }
        return savedLocalAchievements;
    }

    public static SavedGame GetSavedGame(int players)
    {
        Debug.Log("Attempting to get saved game...");
        SavedGame savedGame = null;
        // Builds the shared file stem for this player count. For example, players 1 gives
        // "SavedGame_1Player" and players 2 gives "SavedGame_2Players"; only exactly one player
        // gets the singular form.
        string path = string.Concat(new object[]
        {
            GameSaver.GetSavePath(),
            "/SavedGame_",
            players,
            (players != 1) ? "Players" : "Player"
        });
        // The older and newer names differ only by the ".<ext>" segment, e.g.
        // SavedGame_2Players.tallowmere versus SavedGame_2Players.<ext>.tallowmere.
        string unityScriptSavePath = path + ".tallowmere";
        string savePath = path + "." + SaveLoad.FileExtension + ".tallowmere";
        if (File.Exists(savePath))
        {
            Debug.Log("C# SavedGame file exists @ " + savePath);
            savedGame = (SavedGame)SaveLoad.LoadFile(savePath, SavedFileType.SavedGame);
        }
        else if (File.Exists(unityScriptSavePath))
        {
            Debug.Log("UnityScript SavedGame file exists @ " + unityScriptSavePath);
            // Unlike the other legacy loads, this handler gets a list of two strings, the player
            // count first and the path second, because SendMessage passes a single argument.
            List<string> messageArgs = new List<string>();
            messageArgs.Add(players.ToString());
            messageArgs.Add(unityScriptSavePath);
            GameObject.FindWithTag("SavedJSMessageHandler").SendMessage("GetSavedGame", messageArgs);
            savedGame = SavedGameBuilder.Global.savedGame;
        }
        else
        {
            Debug.Log("No SavedGame file found.");
        }
        if (savedGame == null)
        {
            return new SavedGame();
        }
        return savedGame;
    }

    /// <summary>
    /// Per-player input files live under Application.persistentDataPath, not GameSaver.GetSavePath,
    /// and are keyed by hero.player.number. For example, player 2 reads
    /// HeroInput_Player2.&lt;ext&gt;.tallowmere.
    /// </summary>
    public static HeroInput GetHeroInput(Hero hero)
    {
        HeroInput heroInput = null;
        if (File.Exists(string.Concat(new object[]
        {
            Application.persistentDataPath, "/HeroInput_Player", hero.player.number, ".", SaveLoad.FileExtension, ".tallowmere"
        })))
        {
            Debug.Log("C# HeroInput file exists @ " + Application.persistentDataPath + "/HeroInput_Player" + hero.player.number + "." + SaveLoad.FileExtension + ".tallowmere. Attempting to load...");
            heroInput = (HeroInput)SaveLoad.LoadFile(string.Concat(new object[]
            {
                Application.persistentDataPath, "/HeroInput_Player", hero.player.number, ".", SaveLoad.FileExtension, ".tallowmere"
            }), SavedFileType.HeroInput);
        }
        else if (File.Exists(Application.persistentDataPath + "/HeroInput_Player" + hero.player.number + ".tallowmere"))
        {
            Debug.Log(string.Concat(new object[] { "UnityScript HeroInput file exists @ ", Application.persistentDataPath, "/HeroInput_Player", hero.player.number, ".tallowmere. Attempting to load..." }));
            GameObject.FindWithTag("SavedJSMessageHandler").SendMessage("GetHeroInput", Application.persistentDataPath + "/HeroInput_Player" + hero.player.number + ".tallowmere");
            heroInput = HeroInputBuilder.Global.heroInput;
        }
        if (heroInput == null)
        {
            return new HeroInput();
        }
        return heroInput;
    }

    /// <summary>
    /// Each kittensSacrificed value has its own list, with the same legacy fallback as the other
    /// getters. For example, 3 maps to HighScoreList_KittensSacrificed_3.&lt;ext&gt;.tallowmere.
    /// </summary>
    public static HighScoreList GetHighScoreList(int kittensSacrificed)
    {
        HighScoreList highScoreList = null;
        if (File.Exists(GameSaver.GetSavePath() + "/HighScoreList_KittensSacrificed_" + kittensSacrificed.ToString() + "." + SaveLoad.FileExtension + ".tallowmere"))
        {
            Debug.Log("C# HighScoreList file exists @ " + GameSaver.GetSavePath() + "/HighScoreList_KittensSacrificed_" + kittensSacrificed.ToString() + "." + SaveLoad.FileExtension + ".tallowmere");
            highScoreList = (HighScoreList)SaveLoad.LoadFile(GameSaver.GetSavePath() + "/HighScoreList_KittensSacrificed_" + kittensSacrificed.ToString() + "." + SaveLoad.FileExtension + ".tallowmere", SavedFileType.HighScoreList);
        }
        else if (File.Exists(GameSaver.GetSavePath() + "/HighScoreList_KittensSacrificed_" + kittensSacrificed.ToString() + ".tallowmere"))
        {
            Debug.Log(string.Concat(new object[] { "UnityScript HighScoreList file exists @ ", GameSaver.GetSavePath(), "/HighScoreList_KittensSacrificed_", kittensSacrificed.ToString(), ".tallowmere" }));
            GameObject.FindWithTag("SavedJSMessageHandler").SendMessage("GetHighScoreList", GameSaver.GetSavePath() + "/HighScoreList_KittensSacrificed_" + kittensSacrificed.ToString() + ".tallowmere");
            highScoreList = HighScoreListBuilder.Global.highScoreList;
        }
        if (highScoreList == null)
        {
            return new HighScoreList();
        }

        return highScoreList;
    }

    /// <summary>
    /// Settings have no UnityScript fallback; only the current-format file is tried.
    /// </summary>
    public static SavedSettings GetSavedSettings()
    {
        SavedSettings savedSettings = null;
        if (File.Exists(GameSaver.GetSavePath() + "/SavedSettings." + SaveLoad.FileExtension + ".tallowmere"))
        {
            Debug.Log("C# SavedSettings file exists @ " + GameSaver.GetSavePath() + "/SavedSettings." + SaveLoad.FileExtension + ".tallowmere. Attempting to load...");
            savedSettings = (SavedSettings)SaveLoad.LoadFile(GameSaver.GetSavePath() + "/SavedSettings." + SaveLoad.FileExtension + ".tallowmere", SavedFileType.SavedSettings);
        }
        if (savedSettings == null)
        {
            return new SavedSettings();
        }
        return savedSettings;
    }
}
