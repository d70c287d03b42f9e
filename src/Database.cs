/*
 * Keeps the game's settings and progress. Settings (haptics, low poly) go to PlayerPrefs, with
 * defaults written on first run, and progress (level, score, skins, chosen skin, unlocked flags)
 * is written as a binary Hashtable in persistentDataPath. Load fills every missing key with the
 * same default Create uses and then saves again, so the file always ends up holding all five keys.
 * SaveBinder limits which types Deserialize will resolve.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using UnityEngine;

public class Database
{
    private GameManager game;
    public Database(GameManager game)
    {
        this.game = game;
    }

    public void LoadPrefs()
    {
        // On first run the default is stored and saved right away, so later runs take the else
        // branch.
        if (!PlayerPrefs.HasKey(Global.PREF_HAPTIC))
        {
            PlayerPrefs.SetInt(Global.PREF_HAPTIC, 1);
            PlayerPrefs.Save();
            game.haptic = true;
        }
        else
        {
            // Any stored value other than 1 counts as off.
            game.haptic = (PlayerPrefs.GetInt(Global.PREF_HAPTIC) == 1) ? true : false;
        }

        if (!PlayerPrefs.HasKey(Global.PREF_LOWPOLY))
        {
            PlayerPrefs.SetInt(Global.PREF_LOWPOLY, 0);
            PlayerPrefs.Save();
            game.lowpoly = false;
        }
        else
        {
            game.lowpoly = (PlayerPrefs.GetInt(Global.PREF_LOWPOLY) == 1) ? true : false;
        }
    }
    public void SavePrefs()
    {
        PlayerPrefs.SetInt(Global.PREF_HAPTIC, (game.haptic) ? 1 : 0);
        PlayerPrefs.SetInt(Global.PREF_LOWPOLY, (game.lowpoly) ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void Save()
    {
        // Keys must match those read in Load; arrays are stored as the game's own references.
        Hashtable data = new Hashtable()
        {
            { "level", game.level },
            { "score", game.score },
            { "skins", game.skins },
            { "skin", game.skin },
            { "unlocked", game.unlocked }
        };

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing save.
        FileStream file = File.Create(Application.persistentDataPath + "/" + Global.DB_FILE);
        bf.Serialize(file, data);
        file.Close();
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/" + Global.DB_FILE))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + Global.DB_FILE, FileMode.Open);
            // A corrupt file or an unlisted type throws out of Load, closing the file; there is no
            // fallback to Create.
            Hashtable data = (Hashtable)bf.Deserialize(file);
            file.Close();

            // Each missing key falls back to the same value Create uses, so a save from a build
            // with fewer keys still loads.
            if (data.ContainsKey("level"))
                game.level = (int)data["level"];
            else
                game.level = 1;

            if (data.ContainsKey("score"))
                game.score = (int)data["score"];
            else
                game.score = 0;

            if (data.ContainsKey("skins"))
                game.skins = (bool[])data["skins"];
            else
                game.skins = new bool[9] { false, false, false, false, false, false, false, false, true };

            if (data.ContainsKey("skin"))
                game.skin = (int)data["skin"];
            else
                game.skin = 8;

            if (data.ContainsKey("unlocked"))
                game.unlocked = (bool[])data["unlocked"];
            else
                game.unlocked = new bool[10];

            // Writes the file back with every key filled in.
            Save();
        }
        else
        {
            Create();
        }
    }

    public void Create()
    {
        game.level = 1;
        game.score = 0;
        game.skin = 8;
        game.skins = new bool[9] { false, false, false, false, false, false, false, false, true };
        game.unlocked = new bool[10];
        Save();
    }

    private sealed class SaveBinder : SerializationBinder
    {
        /// <summary>
        /// Matched against the exact type name, so assembly-qualified or generic names are refused.
        /// </summary>
        private static readonly string[] allowed =
        {
            "System.Collections.Hashtable",
            "System.Int32",
            "System.Boolean",
            "System.Boolean[]",
            "System.String",
            "System.Object[]"
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Any type outside the list stops Deserialize with an exception instead of resolving
            // the type.
            if (Array.IndexOf(allowed, typeName) < 0)
                throw new SerializationException("Unexpected type in save file: " + typeName);
            return Type.GetType(typeName);
        }
    }
}
