/*
 * Configures one level-select icon from its object name, which LevelManger sets to the 1-based
 * level number.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LevelSelection
{
    public class Levels : MonoBehaviour
    {
        public bool Unlock;
        public Button btn;
        public Text LevelNo;
        public GameObject[] Stars;
        public GameObject CurrentLevel;
        public GameObject LockIcon;

        void Start()
        {
            InitializeLevel();
        }
        public void InitializeLevel()
        {
            LevelNo.text = "" + gameObject.name;
            int levelNo = int.Parse(gameObject.name);
            // Level numbers start at 1, so name "3" reads Levels[2]; locked icons keep their
            // prefab state.
            Unlock = LevelManger.ins.Levels[levelNo - 1];
            if (Unlock)
            {
                LockIcon.SetActive(false);
                btn.interactable = true;
                LevelNo.gameObject.SetActive(true);
            }
            // Highlights only the highest unlocked level.
            if (LevelManger.ins.currentLevel == levelNo)
            {
                CurrentLevel.SetActive(true);
            }

        }
    }
}
