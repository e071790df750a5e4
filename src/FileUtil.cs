/*
 * Stores whole object graphs with BinaryFormatter and builds the cache paths they are kept under.
 * GetSaveUserPath returns a path and creates its folder, then ObjectSave writes the object there
 * or ObjectLoad reads it back; a loaded object must be cast back to the type that was saved.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Net;

public class FileUtil {
	
	public static void ObjectSave(string path , object obj)
	{
		// FileMode.Create truncates an existing file, so each save replaces the previous object.
		FileStream fs = new FileStream(path ,FileMode.Create, FileAccess.Write);
		BinaryFormatter bf = new BinaryFormatter();
		bf.Serialize(fs,obj);
		fs.Close();	
	}
	
	public static object ObjectLoad(string path)
	{
		FileStream fs = new FileStream(path ,FileMode.Open, FileAccess.Read);
		BinaryFormatter bf = new BinaryFormatter();
		object obj = bf.Deserialize(fs);
		fs.Close();
		return obj;
	}
	
	/// <summary>
	/// 引数で指定したフルパスのオブジェクトを取得する（!!シーン間で共有可能）
	/// </summary>
	/// <param name="objectName">オブジェクト名</param>
	/// <returns>フルパス</returns>
	public static string GetSaveUserPath(string objectName)
	{
		string streamingAssetsPath = Engine.Environment.GetSavePath();
		// Drops the last '/' segment, so "/x/y/files" becomes "/x/y" and the final path is
		// "/x/y/Save/Cache/<objectName>.dat".
		streamingAssetsPath = streamingAssetsPath.Substring(0, streamingAssetsPath.LastIndexOf('/'));
		streamingAssetsPath += "/Save/Cache/";
		
		string filePath = objectName + ".dat";

		if(!Directory.Exists(streamingAssetsPath))
		{
			Directory.CreateDirectory(streamingAssetsPath);
		}
		streamingAssetsPath += filePath;
		return streamingAssetsPath;
	}
	
}
