/*
 * Stores and lists save files under the app's persistent data path, and reads bundled data from
 * Resources. Awake sets the static instance and userDataPath, ensures the folder exists and loads
 * definitions, so the other members depend on it having run. Saves are built in memory through
 * getWriteStream and written whole by saveStreamLocal. Reads load the whole file into memory and
 * wrap it in a FileReadStream. The async listing and loading run as coroutines that pass a
 * FileMgrResult array to a FileMgrResultHandler; the single-file load reads on a thread-pool
 * thread while its coroutine polls for completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

public class FileMgr : MonoBehaviour
{
	public static FileMgr instance;
	public static string userDataPath;

	/// <summary>
	/// Orders newest first: if f1 was written later than f2 it returns -1. Equal times also give
	/// -1, so it never reports a tie; getMostRecentFileLocal takes index 0 of the sorted list as
	/// the newest file.
	/// </summary>
	public static int CompareFileInfo(System.IO.FileInfo f1, System.IO.FileInfo f2)
	{
		if(f1.LastWriteTime >= f2.LastWriteTime)
		{
			return -1;
		}
		return 1;
	}
		
	public static bool iCloudAvailable;
	public static string FILE_EXT = ".sav";
	/// <summary>
	/// getLocalDir appends this with no separator, so a non-empty value must begin with one.
	/// </summary>
	public static string DIR_HOME = "";

	public string lastFileSaved;
	
	private void Awake()
	{
		instance = this;
		userDataPath = Application.persistentDataPath;
		Debug.Log ("Persistent Data path: " + userDataPath);
		init();
	}

	public string getLocalDir()
	{
		return userDataPath + DIR_HOME;
	}

	protected void init()
	{
		iCloudAvailable = false;

		if (!System.IO.Directory.Exists(getLocalDir()))
		{
			System.IO.Directory.CreateDirectory(getLocalDir());
		}

		DefinitionLoader.loadDefinitions();
	}

	public string getLocalFilename(string s)
	{
		return getLocalDir() + "/" + s;
	}

	public string getAutoSaveFilename()
	{
		return "autosave" + FileMgr.FILE_EXT;
	}

	public string getNewSaveFilename()
	{
		// A fresh GUID gives each new save a name that will not collide with an existing one.
		return System.Guid.NewGuid().ToString() + FileMgr.FILE_EXT; 
	}

	public void getFilesAsync(FileMgrResultHandler handler)
	{
		StartCoroutine(doGetFilesAsyncLocal(handler));
	}

	protected IEnumerator doGetFilesAsyncLocal(FileMgrResultHandler handler)
	{
		DirectoryInfo dir = new DirectoryInfo(getLocalDir());
		FileInfo[] fileInfo = null;
		fileInfo = dir.GetFiles("*" + FILE_EXT);
		List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
		for (int i = 0; i < fileInfo.Length; ++i) 
		{
			Debug.Log ("Local file: " + fileInfo [i].Name + " length: " + fileInfo [i].Length);
			files.Add (fileInfo [i]);
		}
		// The files are sorted newest first, so the handler receives them in that order.
		Util.InsertionSort<System.IO.FileInfo> (files, CompareFileInfo);

		List<FileMgrResult> listResults = new List<FileMgrResult>();
		foreach (System.IO.FileInfo info in files)
		{
			FileMgrResult result = new FileMgrResult();
			result.filename = info.Name;
			result.desc = GameState.loadGameDesc(instance.getReadStreamLocal(result.filename));
			result.stream = null;
			result.timestamp = info.LastWriteTime;
			// A file whose description is null or shorter than 3 characters is logged and left out
			// of the list passed to the handler.
			if(result.desc == null || result.desc.Length < 3)
			{
				result.isValid = false;
				Debug.Log("Invalid File Length: " + info.Length);
			}
			else
			{
				result.isValid = true;
				listResults.Add(result);
			}

			// Yields one frame per file, so listing many saves does not stall a single frame.
			yield return null;
		}
		
		handler.Invoke(true,"OK",listResults.ToArray());
	}

	public List<System.IO.FileInfo> getFilesLocal()
	{
		DirectoryInfo dir = new DirectoryInfo(getLocalDir());
		FileInfo[] fileInfo = null;
		fileInfo = dir.GetFiles("*" + FILE_EXT);
		List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
		for (int i = 0; i < fileInfo.Length; ++i) 
			files.Add (fileInfo [i]);

		Util.InsertionSort<System.IO.FileInfo> (files, CompareFileInfo);

		return files;
	}

	public string getMostRecentFileLocal()
	{
		List<System.IO.FileInfo> files = getFilesLocal ();
		if (files.Count > 0)
			return files [0].Name;
		else
			return null;
	}

	public void getFileAsync(FileMgrResultHandler handler, string filename)
	{
		StartCoroutine(doGetFileLocal(handler,filename));
	}

	protected IEnumerator doGetFileLocal(FileMgrResultHandler handler, string filename)
	{
		FileMgrResult[] results = new FileMgrResult[1];
		results [0] = new FileMgrResult ();
		results [0].filename = filename;
		// For a missing file, timestamp and desc stay unset. The worker's read then throws, the
		// error is caught and the result is still marked valid, so the handler receives success
		// with a null stream.
		FileInfo info = new FileInfo(getLocalFilename(filename));
		if (info.Exists)
		{
			results [0].timestamp = info.LastWriteTime;
			results [0].desc = GameState.loadGameDesc(instance.getReadStreamLocal(filename));
		}

		// The worker sets isValid when its read attempt ends, whether or not the read succeeded;
		// the loop below polls that flag once per frame.
		ThreadPool.QueueUserWorkItem(threadReadFileLocal, results[0]);
		bool done = false;
		float timeElapsed = 0f;
		while(!done)
		{
			// Counts real frame time from SimpleGUI and gives up with "Timed Out" once more than
			// 10 seconds have passed.
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			if(results[0].isValid)
			{
				done = true;
				handler(true,"OK",results);
			}
			else if(timeElapsed > 10.0f)
			{
				done = true;
				handler(false,"Timed Out",results);
			}
			yield return null;
		}
	}

	private void threadReadFileLocal(System.Object parameters)
	{
		FileMgrResult result = parameters as FileMgrResult;

		try
		{
			result.stream = getReadStreamLocal(result.filename);
		}
		catch (Exception e)
		{
			Debug.Log("threadReadFileLocal: " + e.Message);
			result.stream = null;
		}
		result.isValid = true;
	}

	public FileReadStream getReadStreamLocal(string filename)
	{
		Debug.Log ("getFileReadStreamLocal: " + getLocalFilename (filename));
		byte[] data = System.IO.File.ReadAllBytes(getLocalFilename(filename));
		if (data == null)
			return null;

		// A file under 20 bytes is not treated as a save and yields null; a missing file makes
		// ReadAllBytes throw before this point.
		if (data.Length < 20)
			return null;

		// The reader works over an in-memory copy of the bytes, so the file is not held open.
		System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
		System.IO.BinaryReader br = new System.IO.BinaryReader(ms);
		
		return new FileReadStream(br);
	}

	public byte[] getLocalBytes(string filename)
	{
		Debug.Log ("getLocalBytes " + getLocalFilename(filename));
		byte[] data = System.IO.File.ReadAllBytes(getLocalFilename(filename));
		Debug.Log ("Bytes read: " + data.Length);
		return data;
	}

	public FileWriteStream getWriteStream()
	{
		System.IO.MemoryStream ms = new System.IO.MemoryStream();
		System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);

		// saveStreamLocal reads the MemoryStream passed here; the single-argument FileWriteStream
		// constructor leaves it null.
		return new FileWriteStream(bw,ms);
	}

	public void saveStreamLocal(FileWriteStream fws, string filename)
	{
		lastFileSaved = filename;
		// Writes everything the memory stream holds at this point and overwrites any file of the
		// same name.
		System.IO.File.WriteAllBytes(getLocalFilename(filename), fws.ms.ToArray());
	}

	public void saveLocalBytes(byte[] bytes, string filename)
	{
		System.IO.File.WriteAllBytes(getLocalFilename(filename), bytes);
	}

	public void saveStreamCloud(FileWriteStream fws, string filename)
	{
	}

	public void saveCloudBytes(byte[] bytes, string filename)
	{
	}

	public void deleteFile(string filename)
	{
		Debug.Log("DeleteFile: " + getLocalFilename(filename));
		// File.Delete does not throw when the file is absent.
		System.IO.File.Delete(getLocalFilename(filename));
	}

	public FileReadStream getCoreDataStream()
	{
		// Loads Resources/Data/coreData as raw bytes through a TextAsset.
		TextAsset asset = Resources.Load("Data/coreData") as TextAsset;
		System.IO.MemoryStream ms = new System.IO.MemoryStream(asset.bytes);
		System.IO.BinaryReader br = new System.IO.BinaryReader(ms);
		
		return new FileReadStream(br);
	}

	public string getResourceDataString(string name)
	{
		TextAsset asset = Resources.Load("Data/"+name) as TextAsset;
		if (asset == null)
			return null;
		else
			return asset.text;
	}

	public byte[] getResourceDataBytes(string name)
	{
		TextAsset asset = Resources.Load("Data/"+name) as TextAsset;
		return asset.bytes;
	}
}
