/*
 * Stores objects as binary XML written by DataContractSerializer, in files named by the caller
 * under the persistent data path; the player's data goes to the file "Player". Loading a file that
 * doesn't exist gives null rather than throwing.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Binary saving and loading of the game data in Application.persistentDataPath
/// </summary>
public static class DiskTools
{
    #region PUBLIC_METHODS
    public static T LoadFileBinary<T>(string fileName) where T : class
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);

        if (!File.Exists(path))
        {
            return null;
        }

        using (FileStream stream = File.OpenRead(path))
        using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
        {
            // The reader uses the maximum quotas, so a large save isn't refused for its size.
            return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
        }
    }

    public static void SaveFileBinary(object obj, string fileName)
    {
        using (FileStream stream = File.Create(Path.Combine(Application.persistentDataPath, fileName)))
        using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
        {
            // The object is written under its runtime type, while loading reads it as typeof(T),
            // so the two types must match.
            new DataContractSerializer(obj.GetType()).WriteObject(writer, obj);
        }
    }

    public static PlayerData IosLoad()
    {
        return LoadFileBinary<PlayerData>("Player");
    }

    public static void IosSave(PlayerData playerData)
    {
        SaveFileBinary(playerData, "Player");
    }
    #endregion
}
