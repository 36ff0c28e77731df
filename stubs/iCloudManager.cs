// Stand-in for the iOS native plugin's iCloud key-value store: values live in memory only.
using System;
using System.Collections.Generic;

public class iCloudManager
{
	public static iCloudManager instance = new iCloudManager();

	public event Action<ISN_Result> OnCloundInitAction;
#pragma warning disable CS0067 // no other device here, so the data never changes from outside
	public event Action OnCloundDataChangedAction;
#pragma warning restore CS0067
	public event Action<iCloudData> OnCloudDataReceivedAction;

	readonly Dictionary<string, string> store = new Dictionary<string, string>();

	public void init()
	{
		if (OnCloundInitAction != null) OnCloundInitAction(new ISN_Result(true));
	}

	public void setString(string key, string val) { store[key] = val; }

	/// <summary>Kept as text the way iCloudGameData.GetGameDataByte reads it back.</summary>
	public void setData(string key, byte[] data) { store[key] = System.Text.Encoding.Default.GetString(data); }

	/// <summary>The stored text, or "null" when nothing is stored; also raised as received data.</summary>
	public string requestDataForKey(string key)
	{
		string value;
		if (!store.TryGetValue(key, out value) || value == null) value = "null";
		if (OnCloudDataReceivedAction != null) OnCloudDataReceivedAction(new iCloudData(key, value));
		return value;
	}
}
