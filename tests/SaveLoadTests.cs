using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveLoadTests : IDisposable {
    readonly string folder = Path.Combine(Path.GetTempPath(), "savetest-" + Guid.NewGuid().ToString("N"));

    public SaveLoadTests() {
        EngineHost.PersistentDataPath = folder;
        SaveLoad.ResetSave();
    }

    public void Dispose() {
        SaveLoad.ResetSave();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    [Fact]
    public void SavedProgressLoadsBack() {
        GameState state = SaveLoad.savedGame;
        state.bestScore = 42;
        state.collected = 310;
        state.handStyle = 5;
        state.handsStatuses[5] = 2;
        state.sushiTutorial = false;
        state.daysInRow = 3;
        state.lastOpenedDate = new DateTime(2026, 12, 1);
        state.periodName = "Second";
        SaveLoad.Save();

        SaveLoad.ResetSave();
        SaveLoad.Load();

        GameState loaded = SaveLoad.savedGame;
        Assert.NotSame(state, loaded);
        Assert.Equal(42, loaded.bestScore);
        Assert.Equal(310, loaded.collected);
        Assert.Equal(5, loaded.handStyle);
        Assert.Equal(2, loaded.handsStatuses[5]);
        Assert.False(loaded.sushiTutorial);
        Assert.Equal(3, loaded.daysInRow);
        Assert.Equal(new DateTime(2026, 12, 1), loaded.lastOpenedDate);
        Assert.Equal("Second", loaded.periodName);
    }

    [Fact]
    public void SaveFileWithForeignTypeIsRefused() {
        using (FileStream stream = File.Create(Application.persistentDataPath + "/savedGames1.gd")) {
#pragma warning disable SYSLIB0011
            new BinaryFormatter().Serialize(stream, new List<int> { 1, 2 });
#pragma warning restore SYSLIB0011
        }
        GameState before = SaveLoad.savedGame;

        Assert.Throws<SerializationException>(() => SaveLoad.Load());
        Assert.Same(before, SaveLoad.savedGame);
    }
}
