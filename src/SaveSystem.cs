using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.SceneManagement;

public static class SaveSystem
{
    // Only lets the settings type be read back from the file
    private sealed class SettingsDataBinder : SerializationBinder
    {
        /// <summary>
        /// Any other type name found in the stream aborts the load with a SerializationException
        /// instead of creating that type.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(SettingsData).FullName)
                return typeof(SettingsData);

            throw new SerializationException("Unexpected type in settings file: " + typeName);
        }
    }

    /// <summary>
    /// FileMode.Create overwrites an existing file. If Serialize throws, the file may be partial.
    /// </summary>
    public static void SaveSettings()
    {
        // We create the Binary formater 
        BinaryFormatter formatter = new BinaryFormatter();
        // We create the path where we're going to save the file on our pc
        string path = Application.persistentDataPath + "/settings.mau";
        // We create a filestream to read and write on that path
        using FileStream stream = new FileStream(path, FileMode.Create);

        // We create our data
        SettingsData data = new SettingsData();

        // We serialize firts where we will store it and then what will will store
        formatter.Serialize(stream, data);
        // We CLOSE THE STREAM
        stream.Close();
    }

    public static SettingsData LoadSettings()
    {
        string path = Application.persistentDataPath + "/settings.mau";
        if (File.Exists(path))
        {
            // We create the Binary formater 
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder limits which types the stream may name; it must be set before
            // Deserialize.
            formatter.Binder = new SettingsDataBinder();
            // We create a filestream to read and write on that path
            using FileStream stream = new FileStream(path, FileMode.Open);

            // We deserialize it and convert it to a game data object
            SettingsData data = formatter.Deserialize(stream) as SettingsData;
            // We CLOSE THE STREAM
            stream.Close();

            // Return the game data
            return data;
        }
        else
        {
            Debug.LogError("Save file not found in " + path);
            return null;
        }
    }

    public static bool SettingsPathExists()
    {
        return File.Exists(Application.persistentDataPath + "/settings.mau");
    }
}
