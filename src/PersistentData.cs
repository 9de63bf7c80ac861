/*
 * Keeps the game's save data in one static SaveData object and reads or writes it as XML in the
 * app's persistent data folder. getData creates default data on first use, loadState replaces it
 * from the file when that file exists and can be read, saveState writes it back, and resetData
 * returns it to defaults. The PersistentData component itself is a scene singleton kept across
 * scene loads, and the static data calls work without it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class SaveData
{
    private bool[] _progress;
    private int _stage;
    public bool _Ready_To_Claim;
    public bool Already_Claimed;
    public string Last_Day;

    /// <summary>
    /// These are public properties over private fields, so XmlSerializer still saves stage and
    /// progress.
    /// </summary>
    public int stage
    {
        get{ return _stage;}
        set{_stage = value;}
    }
    public bool[] progress
    {
        get{ return _progress;}
        set{_progress = value;}
    }
    
    public SaveData()
    {
        // Starts with six progress flags, all false, and Last_Day set to the text Never.
        progress = new bool[6];
        stage = 0;
        Last_Day = "Never";
        _Ready_To_Claim = false;
        Already_Claimed = false;
    }
}

public class PersistentData : MonoBehaviour
{
    private PersistentData ()
    {
        //empty constructor...
    }

    public static PersistentData Instance
    {
        get
        {
            // The scene's instance is used first; one is created on a new object only if there is
            // none.
            if (instance == null) 
            {
            instance = FindObjectOfType<PersistentData>();
            if (instance == null)
                instance = new GameObject("PersistentData").AddComponent<PersistentData>();
            }
            return instance;
        }
    }
    static PersistentData instance;

    public void Awake()
    {
        // The first instance survives scene loads, also when Instance found it before this Awake;
        // any later copy destroys itself.
        if (instance == null || instance == this) 
        {
            DontDestroyOnLoad(gameObject);
            instance =this;
        }
        else 
        if(instance != this)
        {
            Destroy(gameObject);
        }
    }

        

    public static SaveData getData
    {
        get
        {
            if (m_saveData == null)
            {
                m_saveData = new SaveData();
            }
            return m_saveData;
        }
    }

    static SaveData m_saveData;

    public static void saveState()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
        // Overwrites any earlier file.
        FileStream file = File.Create(  Application.persistentDataPath + "/info1.dat"); //you can call it anything you want
        serializer.Serialize(file, m_saveData);
        file.Close();
    }

    public static void loadState()
    {
        // only load data if it exists
        if (File.Exists(Application.persistentDataPath + "/info1.dat"))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SaveData));

            FileStream file = File.Open(Application.persistentDataPath + "/info1.dat", FileMode.Open);

            XmlReaderSettings settings = new XmlReaderSettings();
            // The reader rejects DTDs and resolves no external references.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(file, settings))
                {
                    m_saveData = (SaveData)serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                // A file that does not deserialize leaves the current data unchanged, because the
                // assignment happens only after a successful read.
                Debug.LogWarning("Save file could not be read...");
            }
            file.Close();
        }
        else
        {
            Debug.LogWarning("Save file does not exist...");
        }
    }

    public static void resetData()
    {
        if (m_saveData != null)
        {
            m_saveData = null;
        }
        // Any earlier data is dropped and replaced by fresh defaults; nothing is written to disk
        // until saveState is called.
        m_saveData = new SaveData();
    }
}
