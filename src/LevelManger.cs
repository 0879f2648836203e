/*
 * Builds the level-select icons and persists the player's progress in a binary file under
 * Application.persistentDataPath. Awake keeps one instance across scenes, spawns TotalLevels
 * icons, then loads the save or creates a fresh one with only the first level unlocked. The public
 * fields Score, highScore, Levels and IsGameStartedFirstTime are the live state; Save copies them
 * into the LevelData record before writing, and Load replaces that record from disk. currentLevel
 * is the 1-based number of the highest unlocked level, which LevelCompleted advances and each icon
 * compares with its own number.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;

namespace LevelSelection
{
    public class LevelManger : MonoBehaviour
    {
        public static LevelManger ins;
        LevelData data;
        public int TotalLevels;
        public Transform parentFirst;
        public Transform parentSecond;
        public GameObject IconPrefab;

        [HideInInspector]
        public int Score;
        [HideInInspector]
        public int highScore;
        [HideInInspector]
        public bool[] Levels;
        [HideInInspector]
        public bool IsGameStartedFirstTime;
        [HideInInspector]
        public int currentLevel = 0;
        [HideInInspector]
        public int currentHighScore = 0;
        void Awake()
        {
            MakeSingleton();
            // Icons are spawned before progress is loaded; they read Levels in their own Start,
            // which runs after this Awake completes.
            InitializeLevel();
            InitializVariables();
        }
        void MakeSingleton()
        {
            if (ins != null)
                Destroy(gameObject);
            else
            {
                ins = this;
                DontDestroyOnLoad(gameObject);
            }
        }
        // Start is called before the first frame update
        void Start()
        {
        }

        public void InitializeLevel()
        {

            // Odd-numbered levels go under parentFirst and even ones under parentSecond, so with
            // TotalLevels 5 parentFirst gets 1, 3, 5 and parentSecond gets 2, 4.
            for (int i = 1; i <= TotalLevels; i++)
            {
                if (i % 2 == 0)
                {
                    GameObject icon = Instantiate(IconPrefab);
                    icon.transform.SetParent(parentSecond);
                    icon.transform.localScale = new Vector3(1f, 1f, 1f);
                    // The name carries the 1-based level number that Levels parses back.
                    icon.name = "" + i;
                }
                else
                {
                    GameObject icon = Instantiate(IconPrefab);
                    icon.transform.SetParent(parentFirst);
                    icon.transform.localScale = new Vector3(1f, 1f, 1f);
                    icon.name = "" + i;
                }
            }
        }
        public void InitializVariables()
        {
            // With no save file, Load throws internally and data stays null, which is handled as a
            // first start.
            Load();
            if (data != null)
            {
                IsGameStartedFirstTime = data.getIsGameStartedFirstTime();
            }
            else
            {
                IsGameStartedFirstTime = true;

            }

            if (IsGameStartedFirstTime)
            {

                Score = 0;
                highScore = 0;
                // Cleared before saving so the next launch takes the loading branch.
                IsGameStartedFirstTime = false;
                Levels = new bool[TotalLevels];
                Levels[0] = true;
                for (int i = 1; i < Levels.Length; i++)
                {
                    Levels[i] = false;
                }
                data = new LevelData();
                data.setScore(Score);
                data.setHighScore(highScore);
                data.setLevels(Levels);
                data.setIsGameStartedFirstTime(IsGameStartedFirstTime);
                Save();
                Load();
            }
            else
            {
                Score = data.getScore();
                highScore = data.getHighScore();
                Levels = data.getLevels();
                IsGameStartedFirstTime = data.getIsGameStartedFirstTime();

            }

            // Leaves currentLevel one past the last unlocked index, the 1-based number of the
            // highest unlocked level: {true, true, false} ends at 2.
            for (int i = 0; i < Levels.Length; i++)
            {
                if (Levels[i])
                {
                    currentLevel = i;

                    currentLevel++;
                }
            }

        }
        public void Save()
        {
            FileStream file = null;

            try
            {
                // File.Create truncates any existing save, so the record is rewritten whole.
                file = File.Create(Application.persistentDataPath + "/LevelData.dat");

                if (data != null)
                {
                    data.setScore(Score);
                    data.setHighScore(highScore);
                    data.setLevels(Levels);
                    data.setIsGameStartedFirstTime(IsGameStartedFirstTime);
                    BinaryWriter writer = new BinaryWriter(file);
                    // Layout: score, high score, level count (-1 for a null array), one bool per
                    // level, then the first-start flag; Load reads in this same order.
                    writer.Write(data.getScore());
                    writer.Write(data.getHighScore());
                    bool[] levels = data.getLevels();
                    writer.Write(levels == null ? -1 : levels.Length);
                    if (levels != null)
                    {
                        for (int i = 0; i < levels.Length; i++)
                            writer.Write(levels[i]);
                    }
                    writer.Write(data.getIsGameStartedFirstTime());
                    writer.Flush();
                }


            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }
        public void Load()
        {
            FileStream file = null;

            try
            {
                file = File.Open(Application.persistentDataPath + "/LevelData.dat", FileMode.Open);
                BinaryReader reader = new BinaryReader(file);
                LevelData loaded = new LevelData();
                loaded.setScore(reader.ReadInt32());
                loaded.setHighScore(reader.ReadInt32());
                int count = reader.ReadInt32();
                bool[] levels = null;
                // A count of -1 restores a null array; on any read error the exception is
                // swallowed and data keeps its previous value.
                if (count >= 0)
                {
                    levels = new bool[count];
                    for (int i = 0; i < count; i++)
                        levels[i] = reader.ReadBoolean();
                }
                loaded.setLevels(levels);
                loaded.setIsGameStartedFirstTime(reader.ReadBoolean());
                data = loaded;

            }
            catch (Exception e)
            {

            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }
        public void LevelCompleted()
        {

            // With 5 levels and currentLevel 2, index 2 (level 3) is unlocked and currentLevel
            // becomes 3; once currentLevel equals Levels.Length nothing is unlocked or saved.
            if (currentLevel < Levels.Length)
            {

                // currentLevel is 1-based, so as an index it refers to the following level, which
                // this unlocks and makes the current one.
                Levels[currentLevel] = true;
                currentLevel++;
                Save();
            }

        }

    }
}
