/*
 * Stores one JSON file per type, named after the type, under the app's persistent data path, using
 * Unity's JsonUtility. Load returns the type's default, null for these classes, when the file is
 * missing or cannot be parsed.
 */
using System.IO;
using System;
using UnityEngine;

public class SaveLoad 
{
	private static string path = Application.persistentDataPath;

	private static string GetFileName<T>()
	{
		return Path.Combine (path, typeof(T).Name);
	}

	public static void Save<T> (T data)
	{
		string file = GetFileName<T> ();

		if(File.Exists(file) == false)
		{
			try
			{
				FileStream fileStream = File.Create (file);
				fileStream.Close();
				Debug.Log("creating " + file);
			}
			catch(Exception e)
			{
				Debug.Log(e.Message);
			}
		}

		// FileMode.Create truncates, so the new JSON replaces the whole file.
		using (StreamWriter writer = new StreamWriter (File.Open (file, FileMode.Create)))
		{
			writer.Write (JsonUtility.ToJson (data));
			Debug.Log("saving " + file);
		}
	}

	public static T Load<T>()
	{
		string file = GetFileName<T> ();

		if (File.Exists (file)) 
		{
			using (StreamReader reader = new StreamReader (File.Open (file, FileMode.OpenOrCreate))) 
			{
				try
				{
					return JsonUtility.FromJson<T> (reader.ReadToEnd ());
				}
				catch (ArgumentException)
				{
					return default(T);
				}
			}
		}

		return default(T);
	}

	public static void Delete<T>()
	{
		string file = GetFileName<T> ();

		if(File.Exists(file))
		{
			File.Delete (file);
		}
	}
}
