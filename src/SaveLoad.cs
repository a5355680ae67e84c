/*
 * Keeps the one in-memory GameState and moves it to and from a single binary file under
 * Application.persistentDataPath. Load replaces savedGame only when the file exists. Reading goes
 * through a binder that accepts only GameState, DateTime, int[] and string and rejects any other
 * type name in the stream.
 */
using System; 
using UnityEngine; 
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveLoad
{
	/// <summary>
	/// Starts as fresh defaults, so code that reads it before Load sees a new player.
	/// </summary>
	public static GameState savedGame = new GameState();

    /// <summary>
    /// BindToType runs for each type the stream names; throwing SerializationException stops
    /// Deserialize and leaves savedGame as it was.
    /// </summary>
    private sealed class GameStateBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(GameState).FullName)
            {
                return typeof(GameState);
            }
            if (typeName == typeof(DateTime).FullName)
            {
                return typeof(DateTime);
            }
            if (typeName == typeof(int[]).FullName)
            {
                return typeof(int[]);
            }
            if (typeName == typeof(string).FullName)
            {
                return typeof(string);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

    public static void Save()
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // File.Create truncates any existing save, so each Save writes the whole state.
        FileStream fileStream = File.Create(Application.persistentDataPath + "/savedGames1.gd");
        binaryFormatter.Serialize(fileStream, SaveLoad.savedGame);
        fileStream.Close();
    }

    public static void Load()
    {
        // With no file, savedGame keeps whatever it already held.
        if (File.Exists(Application.persistentDataPath + "/savedGames1.gd"))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new GameStateBinder();
            using (FileStream fileStream = File.Open(Application.persistentDataPath + "/savedGames1.gd", FileMode.Open))
            {
                SaveLoad.savedGame = ((GameState)binaryFormatter.Deserialize(fileStream));
            }
        }
        else
        {
        }
    }

    public static void ResetSave()
    {
        // Resets memory only; the file stays until the next Save overwrites it.
        SaveLoad.savedGame = new GameState();
    }
}
