/*
 * iCloudData wraps one key with its string value, where the literal text "null" marks an empty
 * entry. iCloudGameData is a singleton that subscribes logging handlers to iCloudManager's events
 * and passes get and set calls through to it. Awake sets Instance, and then Init attaches the
 * handlers and starts the manager.
 */
using UnityEngine;

public class iCloudData
{
	string _key;
	string _val;
	bool _IsEmpty = false;

	public iCloudData(string k , string v)
	{
		_key = k;
		_val = v;

		// The text "null" makes the getters return null, 0 or null instead of parsing.
		if(_val.Equals("null"))
			_IsEmpty = true;
	}

	public string key
	{
		get {return _key;}
	}

	public string stringValue
	{
		get 
		{
			if(_IsEmpty)
				return null;

			return  _val;
		}
	}

	public float floatValue
	{
		get 
		{
			if(_IsEmpty)
				return 0f;

			// Convert.ToSingle parses with the current culture and throws FormatException on
			// non-numeric text.
			return System.Convert.ToSingle(_val);
		}
	}

	public byte[] bytesValue
	{
		get 
		{
			if(_IsEmpty)
				return null;

			// The value is split on the char ','; "1,2,255" gives {1, 2, 255}. Any entry outside
			// 0–255 makes ToByte throw.
			string[] values = _val.Split(","[0]);
			System.Collections.Generic.List<byte>  _bytes = new System.Collections.Generic.List<byte>() ;

			foreach(string v in values)
			{
				_bytes.Add(System.Convert.ToByte(v));
			}

			return _bytes.ToArray();
		}
	}

	public bool IsEmpty
	{
		get {return _IsEmpty;}
	}
}

public class iCloudGameData : MonoBehaviour
{
    public static iCloudGameData Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        // All three handlers are attached before init() is called, and OnDestroy detaches the same
        // three.
        iCloudManager.instance.OnCloundInitAction += OnCloundInitAction;
        iCloudManager.instance.OnCloundDataChangedAction += OnCloundDataChangedAction;
        iCloudManager.instance.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
        iCloudManager.instance.init();
    }

    public string GetGameData(string key)
    {
        string value = string.Empty;

        value = iCloudManager.instance.requestDataForKey(key);

        return value;
    }

    public void SetGameData(string key, string value)
    {
        iCloudManager.instance.setString(key, value);

    }

    public void GetGameDataByte(string key, System.Action<byte[]> callback)
    {        
        string value = string.Empty;
         value = iCloudManager.instance.requestDataForKey(key);

        // The string is turned into bytes with Encoding.Default, not with the comma format that
        // bytesValue parses. The callback runs synchronously.
        callback.Invoke(System.Text.Encoding.Default.GetBytes(value));


    }

    public void SetGameDataByte(string key, byte[] value)
    {
        iCloudManager.instance.setData(key, value);
    }


    void OnCloundInitAction(ISN_Result result)
    {
        if (result.IsSucceeded)
        {
            Debug.Log("iCloud============Initialization Success!");
        }
        else
        {
            Debug.Log("iCloud============Initialization Failed!");
        }
    }

    void OnCloudDataReceivedAction(iCloudData data)
    {			
		if(data.IsEmpty)
		{
			Debug.Log(data.key+"===data is empty");
			return;
		}		

        Debug.Log(data.key + data.stringValue);
    }
	
	void OnCloundDataChangedAction()
	{ 
		Debug.Log("iCloud === Cloud Data Was Changed On Other Device");
	}
	

	void OnDestroy()
	{
		// The handlers are detached only if a manager instance still exists.
		if ( iCloudManager.instance != null )
		{
            iCloudManager.instance.OnCloundInitAction -= OnCloundInitAction;
            iCloudManager.instance.OnCloundDataChangedAction -= OnCloundDataChangedAction;
            iCloudManager.instance.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
		}

	}

}
