// The start: plays Unity's part for the level-selection scene and prints what it shows.
// An optional argument N: the player completes N levels, and the scene is loaded again after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace LevelSelection
{
    public static class Example
    {
        static void Main(string[] args)
        {
            int completed = args.Length > 0 ? int.Parse(args[0]) : 0;
            Print(LoadScene());
            for (int i = 0; i < completed; i++)
            {
                LevelManger.ins.LevelCompleted();
                Print(LoadScene());
            }
        }

        /// <summary>
        /// Builds the scene as its file holds it, then calls Awake on all of it and then Start, as
        /// Unity does when a scene loads. Returns the scene's own LevelManger.
        /// </summary>
        public static LevelManger LoadScene()
        {
            var root = new GameObject("LevelSelection");
            var manager = Child(root, "LevelManager").AddComponent<LevelManger>();
            manager.TotalLevels = 6;
            manager.parentFirst = Child(root, "FirstRow").transform;
            manager.parentSecond = Child(root, "SecondRow").transform;

            // The icon prefab, in the locked look. It is an asset, not part of the scene.
            var icon = new GameObject("Icon");
            var levels = icon.AddComponent<Levels>();
            levels.btn = icon.AddComponent<Button>();
            levels.btn.interactable = false;
            levels.LevelNo = Child(icon, "LevelNo").AddComponent<Text>();
            levels.LevelNo.gameObject.SetActive(false);
            levels.Stars = new[] { Child(icon, "Star"), Child(icon, "Star"), Child(icon, "Star") };
            levels.CurrentLevel = Child(icon, "CurrentLevel");
            levels.CurrentLevel.SetActive(false);
            levels.LockIcon = Child(icon, "LockIcon");
            manager.IconPrefab = icon;

            root.BroadcastMessage("Awake");
            root.BroadcastMessage("Start");
            return manager;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        static void Print(LevelManger scene)
        {
            var ins = LevelManger.ins;
            Console.WriteLine($"score {ins.Score}, high score {ins.highScore}, current level {ins.currentLevel}");
            foreach (var row in new[] { scene.parentFirst, scene.parentSecond })
                Console.WriteLine("  " + string.Join(", ", Enumerable.Range(0, row.childCount)
                    .Select(i => row.GetChild(i).gameObject.GetComponent<Levels>())
                    .Select(l => l.LevelNo.text + (l.LockIcon.activeSelf ? " locked" : "") + (l.CurrentLevel.activeSelf ? " current" : ""))));
        }
    }
}
