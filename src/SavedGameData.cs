using UnityEngine;
using System.IO;

/// <summary>
/// Reads and writes the XML save strings, one file per name in the Data folder under
/// persistentDataPath: the level's props under the level name, the tribe under "humanData".
/// </summary>
public class SavedGameData
{
	private static SavedGameData _instance;

	public static SavedGameData instance {
		get {
			if (_instance == null) {
				_instance = new SavedGameData();
			}
			return _instance;
		}
	}

	// The same path GameManager tests with File.Exists.
	private string GetFilePath(string fileName)
	{
		return Application.persistentDataPath + "//Data//" + fileName + ".xml";
	}

	public void DoSaveFileData(string fileName, string fileData)
	{
		string filePath = GetFilePath(fileName);
		Directory.CreateDirectory(Path.GetDirectoryName(filePath));	// nothing to do when it is there
		File.WriteAllText(filePath, fileData);
	}

	/// <summary>
	/// Empty, not null, when nothing is saved under that name: the loaders read its Length.
	/// </summary>
	public string GetSaveFileData(string fileName)
	{
		string filePath = GetFilePath(fileName);
		return File.Exists(filePath) ? File.ReadAllText(filePath) : "";
	}
}
