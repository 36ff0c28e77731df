// Stand-in for the remote-config part of the SDK layer: parameters come from SDKCombo.txt
// (key=value lines) beside the build, read once on first use.
using System;
using System.Collections.Generic;
using System.IO;

public class SDKCombo
{
	public static SDKCombo Instance = new SDKCombo();

	Dictionary<string, string> table;

	public string UM_GetConfigParamForKey(string key)
	{
		if (table == null) table = Load();
		string value;
		return key != null && table.TryGetValue(key, out value) ? value : string.Empty;
	}

	static Dictionary<string, string> Load()
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, "SDKCombo.txt");
		if (!File.Exists(path)) return result;
		foreach (string line in File.ReadAllLines(path)) {
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return result;
	}
}
