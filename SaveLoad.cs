/*
 * Handles whole-file binary persistence. SaveFile serialises any object graph to a path with
 * BinaryFormatter, LoadFile reads one back, and DeleteFile removes a file. Each method reports
 * failure through its return value and a logged message instead of throwing to the caller.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class SaveLoad
{
	public static string FileExtension
	{
		get
		{
			// A fixed extension string; none of these methods appends it, so callers build full
			// paths themselves.
			return "csharp";
		}
	}

	public static bool DeleteFile (string filename)
	{
		// A missing file returns false without logging; only a delete that throws logs a warning.
		if (File.Exists (filename)) {
			try {
				File.Delete (filename);
				return true;
			} catch (Exception e) {
				Debug.LogWarning ("Save.DeleteFile(): Failed to delete file " + filename + " (Reason: " + e.ToString () + ")");
				return false;
			}
		} else {
			return false;
		}
	}

	/// <summary>
	/// Saves the object to a file with the filename argument.
	/// </summary>
	/// <param name="obj">Object to save.</param>
	public static bool SaveFile (string filename, object obj)
	{
		try {
			// FileMode.Create replaces an existing file or makes a new one, and every object
			// reachable from obj must be marked Serializable for Serialize to succeed.
			Stream destination = File.Open (filename, FileMode.Create);
			var formatter = new BinaryFormatter ();
			formatter.Serialize (destination, obj);
			destination.Close ();
			return true;
		} catch (Exception e) {
			Debug.LogWarning ("SaveLoad.SaveFile(): Failed to serialize object to a file " + filename + " (Reason: " + e.ToString () + ")");
			return false;
		}
	}

	public static object LoadFile (string filename, SavedFileType fileType)
	{
		Debug.Log ("SaveLoad is attempting to load file " + filename);
		try {
			// A missing file yields null, just as a failed read does, so callers cannot tell the
			// two cases apart from the result alone.
			object obj = null;
			if (File.Exists (filename)) {
				Stream source = File.Open (filename, FileMode.Open, FileAccess.Read);
				var formatter = new BinaryFormatter ();
				obj = formatter.Deserialize (source);
				source.Close ();
			}
			return obj;
		} catch (Exception e) {
			Debug.LogError ("SaveLoad.LoadFile(): Failed to deserialize a file " + filename + " (Reason: " + e.ToString () + ")");
			return null;
		}
	}
}
