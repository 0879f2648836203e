/*
 * Holds one save record: score, high score, per-level unlock flags and a first-start flag, behind
 * get/set pairs that LevelManger copies to and from its own fields.
 */
using UnityEngine;
using System;
namespace LevelSelection
{
    [Serializable]
    class LevelData
    {

        int Score;
        int highScore;
        /// <summary>
        /// Index i is the unlock flag for the level numbered i + 1.
        /// </summary>
        bool[] Levels;
        bool IsGameStartedFirstTime;
        public void setScore(int score)
        {
            this.Score = score;
        }
        public int getScore()
        {
            return this.Score;
        }
        public void setHighScore(int highscore)
        {
            this.highScore = highscore;
        }
        public int getHighScore()
        {
            return this.highScore;
        }
        public void setLevels(bool[] levels)
        {
            this.Levels = levels;
        }
        public bool[] getLevels()
        {
            return this.Levels;
        }
        public void setIsGameStartedFirstTime(bool isGameStartedFirstTime)
        {
            this.IsGameStartedFirstTime = isGameStartedFirstTime;
        }
        public bool getIsGameStartedFirstTime()
        {
            return this.IsGameStartedFirstTime;
        }

    }
}
