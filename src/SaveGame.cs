/*
 * Writes and reads the player's progress as a binary file under the platform's persistent data
 * folder. SaveData flattens an Inventory into coins, the unlocked level, an ads flag and two
 * jagged arrays of status and slot pairs. SaveGame serializes it with BinaryFormatter, and
 * LoadGame reads it back through a binder that admits only SaveData and a few primitive type
 * names, returning null on a missing file or any failure.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Inv;

[System.Serializable]
public class SaveData
{
    public float coins;
    public int levelUnlocked;
    public int[][] arma;
    public int[][] construcao;
    public bool showAds;

    public SaveData(Inventory inv)
    {
        this.coins = inv.coins;
        this.levelUnlocked = inv.levelUnlocked;
        // Each row is placed at the item's own index, not in list order, so indices must lie in 0
        // to Count minus one; armas indexed 0, 2 and 1 still fill rows 0, 1 and 2.
        arma = new int[inv.armas.Count][];
        this.showAds = inv.showAds;
        foreach(ArmasItem armasItem in inv.armas)
        {
            arma[armasItem.arma.index] = new int[2];
            // Row layout: element 0 holds the status enum as an int, element 1 the equipped slot.
            arma[armasItem.arma.index][0] = (int)armasItem.status;
            arma[armasItem.arma.index][1] = armasItem.equipedSlot;
        }
        construcao = new int[inv.construcoes.Count][];
        foreach (ConstructionItem construcaoItem in inv.construcoes)
        {
            construcao[construcaoItem.construcao.index] = new int[2];
            construcao[construcaoItem.construcao.index][0] = (int)construcaoItem.status;
            construcao[construcaoItem.construcao.index][1] = construcaoItem.equipedSlot;
        }
    }
}


public static class SaveSystem
{
    public static string relativePath = "/saveGame.zombieinvaders";
    public static string path;
    public static bool isSavingOnline;
    public static bool isColoudDataLoaded;

    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(SaveData).FullName)
            {
                return typeof(SaveData);
            }
            // Returning null for these primitive names leaves their resolution to the formatter's
            // default binding; any other name throws, which LoadGame turns into a null result.
            if (typeName.StartsWith("System.Int32") || typeName == "System.Single" || typeName == "System.Boolean")
            {
                return null;
            }
            throw new SerializationException("Tipo não permitido: " + typeName);
        }
    }

    public static void SaveGame(Inventory inv)
    {
        BinaryFormatter formatter = new BinaryFormatter(); 
        path = Application.persistentDataPath + relativePath;
        // The data is built before the file is truncated, and the stream is closed even when a step throws.
        SaveData data = new SaveData(inv);

        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            formatter.Serialize(stream, data);
            stream.Close();
        }
    }

    public static SaveData LoadGame()
    {
        try
        {
            path = Application.persistentDataPath + relativePath;
            if (File.Exists(path))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new SaveDataBinder();
                // Closed even when the file cannot be read.
                using (FileStream stream = new FileStream(path, FileMode.Open))
                {
                    // The as cast turns a root object of another type into null rather than an
                    // exception.
                    SaveData data = formatter.Deserialize(stream) as SaveData;
                    stream.Close();

                    return data;
                }
                
                
            }
            else
            {
                Debug.Log("Erro ao carregar");
                return null;
            }
        }
        catch 
        { 
            
            return null;
        }
    }
}
