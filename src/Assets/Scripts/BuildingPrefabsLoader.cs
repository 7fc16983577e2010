/*
 * Scans a directory for building prefab files and deserializes each one, along with the image
 * stored beside it. The results go into three sorted lists keyed by one running index, so name,
 * file name and texture for entry n share key n. A file that throws while loading is logged and
 * skipped.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildingPrefabsLoader : MonoBehaviour {
	public static void loadPrefabs(string dirPath, out SortedList<int, string> prefabNames, 
		out SortedList<int, string> prefabFileNames, out SortedList<int, Texture2D> prefabTextures) {
		prefabNames = new SortedList<int, string> ();
		prefabFileNames = new SortedList<int, string> ();
		prefabTextures = new SortedList<int, Texture2D> ();
		DirectoryInfo dir = new DirectoryInfo (dirPath);
		FileInfo[] info = dir.GetFiles();
		int count = 0;
		foreach (FileInfo f in info) {
			// Picks files whose names hold the prefab prefix, leaving out the companion image
			// files that also hold the image suffix.
			if (f.Name.Contains (BuildingPrefabManager.PREFAB_PREFIX) && !f.Name.Contains(BuildingPrefabManager.IMAGE_SUFFIX)) {
				try {
					BuildingPrefab g = loadPrefab (f.FullName);
					Texture2D tx = loadPrefabTexture (f.FullName + BuildingPrefabManager.IMAGE_SUFFIX);
					prefabNames.Add (count, g.getName ());
					prefabFileNames.Add (count, f.Name);
					prefabTextures.Add (count, tx);
					// The index advances only after all three adds, so skipped files leave no
					// gaps.
					count++;
				} catch {
					Debug.Log ("Problem loading file: " + f.FullName);
				}
			}
		}
	}

	static BuildingPrefab loadPrefab(string filePath) {
		// Stays null when the file is absent, and getName on it then throws inside the caller's
		// catch.
		BuildingPrefab res = null;
		if (File.Exists(filePath)) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new WeaponisedAnimalPrefabsLoader.PrefabTypeBinder ();
			FileStream file = File.Open(filePath, FileMode.Open);
			res = (BuildingPrefab)bf.Deserialize(file);
			file.Close();
		}
		return res;
	}

	static Texture2D loadPrefabTexture(string filePath) {
		// Null when no image file exists, and that null is still added to the texture list.
		Texture2D tx = null;
		if (File.Exists(filePath)) {
			var fileData = File.ReadAllBytes(filePath);
			// The starting size is replaced by the image's own size when LoadImage decodes the
			// bytes.
			tx = new Texture2D (480, 270);
			tx.LoadImage (fileData);
		}
		return tx;
	}
}
