/*
 * Ensures a named subdirectory exists under a base path, creating it when absent.
 */
using System.IO;
using UnityEngine;
using System.Security.Cryptography;

public class DataPaser : MonoSingleton<DataPaser>
{
    public string makeDirectory(string path, string dirName)
    {
        string dirPath = path + "/" + dirName;
        DirectoryInfo directory = new DirectoryInfo(dirPath);

        if (directory.Exists == false)
        {
            directory.Create();
        }

        // Returns only the name, not the combined path, so callers must join it with path again.
        return dirName;
    }

    public void getDataXMLTable(string folder, string fileName)
    {
    }
}
