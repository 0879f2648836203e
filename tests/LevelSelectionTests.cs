/*
 * Tests load the level-selection scene through Example.LoadScene, each with its own temporary save
 * folder and a cleared LevelManger.ins, and check the icon rows, which levels are open or current,
 * and the bytes of LevelData.dat. Write seeds a save in the layout that Saved reads back, so a
 * test can start from known progress. Icons collects both rows and sorts them by their numeric
 * names, so Open and Current index by level number, whatever row an icon sits in.
 */
using System;
using System.IO;
using System.Linq;
using LevelSelection;
using UnityEngine;
using Xunit;

// All tests stand in one class, so xunit runs them one at a time: LevelManger.ins is static.
public class LevelSelectionTests : IDisposable
{
    readonly string save;

    public LevelSelectionTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        save = Path.Combine(Application.persistentDataPath, "LevelData.dat");
        // A LevelManger left over from an earlier test would otherwise be kept, and the new
        // scene's one destroyed, as the last test shows.
        LevelManger.ins = null;
    }

    /// <summary>
    /// The recursive delete also removes the save file.
    /// </summary>
    public void Dispose() => Directory.Delete(Application.persistentDataPath, true);

    static GameObject[] Children(Transform row) => Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).gameObject).ToArray();

    static string[] Names(Transform row) => Children(row).Select(icon => icon.name).ToArray();

    static Levels[] Icons(LevelManger scene) => Children(scene.parentFirst).Concat(Children(scene.parentSecond))
        .Select(icon => icon.GetComponent<Levels>()).OrderBy(icon => int.Parse(icon.gameObject.name)).ToArray();

    /// <summary>
    /// An icon counts as open only when all three parts of the prefab's locked look are reversed.
    /// </summary>
    static bool[] Open(LevelManger scene) => Icons(scene).Select(i => !i.LockIcon.activeSelf && i.btn.interactable && i.LevelNo.gameObject.activeSelf).ToArray();

    /// <summary>
    /// The result has one element when exactly one icon shows the marker.
    /// </summary>
    static int[] Current(LevelManger scene) => Icons(scene).Where(i => i.CurrentLevel.activeSelf).Select(i => int.Parse(i.LevelNo.text)).ToArray();

    void Write(int score, int highScore, bool[] levels)
    {
        using var writer = new BinaryWriter(File.Create(save));
        writer.Write(score);
        writer.Write(highScore);
        writer.Write(levels.Length);
        foreach (var level in levels)
            writer.Write(level);
        // The trailing bool is always written false here.
        writer.Write(false);
    }

    // Reads LevelData.dat in the layout that LevelManger.Save documents.
    object[] Saved()
    {
        using var reader = new BinaryReader(File.OpenRead(save));
        int score = reader.ReadInt32(), highScore = reader.ReadInt32();
        var levels = new bool[reader.ReadInt32()];
        for (int i = 0; i < levels.Length; i++)
            levels[i] = reader.ReadBoolean();
        var saved = new object[] { score, highScore, levels, reader.ReadBoolean() };
        // Position equal to Length proves nothing follows the last bool, so a missing or extra
        // field fails the test.
        Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
        return saved;
    }

    [Fact]
    public void FirstStartBuildsTheRowsUnlocksLevelOneAndSaves()
    {
        var scene = Example.LoadScene();

        // Levels alternate between the rows: odd numbers go in the first row, even numbers in the
        // second.
        Assert.Equal(new[] { "1", "3", "5" }, Names(scene.parentFirst));
        Assert.Equal(new[] { "2", "4", "6" }, Names(scene.parentSecond));
        var levels = new[] { true, false, false, false, false, false };
        Assert.Equal(levels, LevelManger.ins.Levels);
        Assert.Equal(1, LevelManger.ins.currentLevel);
        // A first start saves at once, with scores of 0 and only level 1 unlocked.
        Assert.Equal(new object[] { 0, 0, levels, false }, Saved());
        Assert.Equal(levels, Open(scene));
        Assert.Equal(new[] { 1 }, Current(scene));
    }

    [Fact]
    public void LaterStartLoadsTheSavedProgress()
    {
        Write(40, 90, new[] { true, true, false, false, false, false });

        var scene = Example.LoadScene();

        Assert.Equal(40, LevelManger.ins.Score);
        Assert.Equal(90, LevelManger.ins.highScore);
        // With levels 1 and 2 unlocked, the current level is 2.
        Assert.Equal(2, LevelManger.ins.currentLevel);
        Assert.Equal(new[] { true, true, false, false, false, false }, Open(scene));
        Assert.Equal(new[] { 2 }, Current(scene));
    }

    [Fact]
    public void LevelCompletedUnlocksTheNextLevelAndSavesItButNotPastTheLast()
    {
        Write(40, 90, new[] { true, false, false, false, false, false });
        Example.LoadScene();

        LevelManger.ins.LevelCompleted();
        // Starting from level 1 alone, two completions unlock levels 2 and 3, and the scores stay
        // at 40 and 90.
        LevelManger.ins.LevelCompleted();

        var unlocked = new[] { true, true, true, false, false, false };
        Assert.Equal(new object[] { 40, 90, unlocked, false }, Saved());
        var scene = Example.LoadScene();
        Assert.Equal(unlocked, Open(scene));
        Assert.Equal(new[] { 3 }, Current(scene));

        var all = Enumerable.Repeat(true, 6).ToArray();
        Write(0, 0, all);
        // Without this reset, the earlier manager would be kept and the new all-true save would
        // not be read.
        LevelManger.ins = null;
        Example.LoadScene();
        LevelManger.ins.LevelCompleted();
        // With all six levels open, a completion neither extends Levels nor moves the current
        // level past 6.
        Assert.Equal(all, LevelManger.ins.Levels);
        Assert.Equal(6, LevelManger.ins.currentLevel);
    }

    [Fact]
    public void TruncatedSaveFileIsTakenAsAFirstStart()
    {
        Write(40, 90, new[] { true, true, true, false, false, false });
        // Ten bytes keep the two int32 scores and half of the level count, so the load falls back
        // to a first start and overwrites the file.
        File.WriteAllBytes(save, File.ReadAllBytes(save)[..10]);

        Example.LoadScene();

        Assert.Equal(1, LevelManger.ins.currentLevel);
        Assert.Equal(new object[] { 0, 0, new[] { true, false, false, false, false, false }, false }, Saved());
    }

    [Fact]
    public void SecondSceneLoadKeepsTheFirstLevelMangerAndDestroysTheSecond()
    {
        var first = Example.LoadScene();

        var second = Example.LoadScene();

        Assert.Same(first, LevelManger.ins);
        Assert.True(first.gameObject != null);
        Assert.True(second.gameObject == null);
        // The destroyed second manager's rows were still filled with icons.
        Assert.Equal(new[] { "1", "3", "5" }, Names(second.parentFirst));
    }
}
