// Stand-in for the Google Play expansion-file (OBB) download: the download belongs to the store's
// device service, which is not here. The expansion file counts as present, so the callback runs.
using System;
using UnityEngine;

public class DownloadObbExample
{
	static DownloadObbExample instance;

	public static DownloadObbExample Instance
	{
		get { return instance ?? (instance = new DownloadObbExample()); }
	}

	public void DownloadOBB(Action callback)
	{
		Debug.Log("OBB: expansion file present, no download needed");
		callback();
	}
}
