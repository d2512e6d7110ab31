/*
 * Keeps the player's saved progress and settings in PlayerStats. Constructing a DataManager loads
 * from disk at once, using the iOS DiskTools routines on iPhone and a binary file named Player
 * elsewhere; SaveData writes back through the same platform split. A null load result replaces the
 * data with a fresh PlayerData holding defaults. PlayerData can also write itself as XML to the
 * persistent data folder.
 */
using System;
using UnityEngine;

/// <summary>
/// Класс, управляющий данными для игро мира
/// И методами сохранения данных для загрузки в следующий раз
/// Вся игровая статистика также загружается сюда из локально сохраненных данных
/// </summary>
public class DataManager
{
    #region PROPERTIES
    public PlayerData PlayerStats;
    #endregion

    #region CONSTRUCTORS

   
    public DataManager()
    {
        PlayerStats = new PlayerData();

        LoadData();
    }

    #endregion

    #region PUBLIC_METHODS
    public void LoadData()
    {
        PlayerData loadedPlayerData;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            loadedPlayerData = DiskTools.IosLoad();
        }
        else
        {
            loadedPlayerData = DiskTools.LoadFileBinary<PlayerData>("Player");
        }
        
        // A null result resets PlayerStats to defaults, also when LoadData is called again later,
        // discarding whatever was held in memory.
        if (loadedPlayerData == null)
        {
            Debug.Log("Player data is null, creating new player data");
            createNewPlayerData();
        }
        else PlayerStats = loadedPlayerData;
    }

    public void SaveData()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DiskTools.IosSave(PlayerStats);
        }
        else
        {
            DiskTools.SaveFileBinary(PlayerStats, "Player");
        }
    }
    #endregion

        #region PRIVATE_METHODS

        private void createNewPlayerData()
    {
        PlayerStats = new PlayerData();
    }
    #endregion
}

[Serializable]
public class PlayerData
{
    #region PROPERTIES

    public bool HorrorMode;
    public bool TutorialCompleted;
    public float MusicVolume;
    public float SoundVolume;

	public int[] ChaptersCompletedTimes;
	public int TotalHoneyDropsCount;
	public int MaxHoneyDropsForOneRun;

    public int[] BuyableRunesCount;
    public int[] BuyableRunesUpgradeIndexes;

    #endregion



    #region CONSTRUCTORS

    public PlayerData()
    {
        // Defaults for a new player are horror mode on, both volumes at 0.5, and zeroed chapter,
        // rune count and upgrade arrays. TutorialCompleted stays false and MaxHoneyDropsForOneRun
        // stays 0.
        HorrorMode = true;

		ChaptersCompletedTimes = new int[5];

		TotalHoneyDropsCount = 0; 

		MusicVolume = SoundVolume = 0.5f;

        BuyableRunesCount = new int[6];
        BuyableRunesUpgradeIndexes = new int[6];
    }


	#endregion

    #region PUBLIC_METHODS
    public void Serialize()
    {
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(PlayerData));

        System.IO.StringWriter writer = new System.IO.StringWriter();

        // Serializing first into an in-memory writer means a failure is logged and the method
        // returns before File.Create, so an existing PlayerData.xml is left untouched.
        try
        {
            serializer.Serialize(writer, this);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return;
        }

        // File.Create truncates any existing file, and the data is then serialized a second time,
        // this time into the file.
        using (var stream = System.IO.File.Create(Application.persistentDataPath + "/PlayerData.xml"))
        {
            serializer.Serialize(stream, this);
        }
    }
    #endregion
}
