/*
 * Checks that loading a save file whose content is not a saved game throws SerializationException
 * and leaves the current savedGame instance in place. Each test gets its own temp folder as
 * persistent path, with the save reset before and after.
 */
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
    public void SaveFileWithForeignTypeIsRefused() {
        using (FileStream stream = File.Create(Application.persistentDataPath + "/savedGames1.gd")) {
#pragma warning disable SYSLIB0011
            // A list serialized under the save file's name gives a file of the wrong type.
            new BinaryFormatter().Serialize(stream, new List<int> { 1, 2 });
#pragma warning restore SYSLIB0011
        }
        GameState before = SaveLoad.savedGame;

        Assert.Throws<SerializationException>(() => SaveLoad.Load());
        Assert.Same(before, SaveLoad.savedGame);
    }
}
