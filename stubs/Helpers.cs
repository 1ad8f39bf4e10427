// Stand-ins for small outside helpers, written from their callers: SocialConnector (the share
// sheet) and Analytics (the analytics service) record and print; CSVReader splits CSV text into a
// grid[column, row] (quoted fields may hold commas); PlayerPrefsX keeps bools and int arrays in
// PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class SocialConnector
{
	public static void Share(string text, string url, string imagePath)
	{
		Record.Add("shares", text + " | " + imagePath);
		Console.WriteLine("[share] " + text.Replace("\n", " ") + " | " + imagePath);
	}
}

public class Analytics
{
	public static void changeScreen(string screen)
	{
		Record.Add("screens", screen);
	}
}

public class CSVReader
{
	// The grid has one spare column and row beyond the data, so GetUpperBound(1) is the row count.
	public static string[,] SplitCsvGrid(string csvText)
	{
		var rows = csvText.Replace("\r", "").Split('\n').Select(SplitCsvLine).ToList();
		while (rows.Count > 0 && rows[rows.Count - 1].All(f => f == "")) rows.RemoveAt(rows.Count - 1);
		int width = rows.Count == 0 ? 0 : rows.Max(r => r.Count);
		var grid = new string[width + 1, rows.Count + 1];
		for (int y = 0; y < rows.Count; y++)
			for (int x = 0; x < rows[y].Count; x++) grid[x, y] = rows[y][x];
		return grid;
	}

	static List<string> SplitCsvLine(string line)
	{
		var fields = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
			else if (c == '"') quoted = !quoted;
			else if (c == ',' && !quoted) { fields.Add(field.ToString()); field.Clear(); }
			else field.Append(c);
		}
		fields.Add(field.ToString());
		return fields;
	}
}

public class PlayerPrefsX
{
	public static bool GetBool(string name, bool defaultValue) { return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1; }
	public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }

	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		string saved = PlayerPrefs.GetString(key, "");
		if (saved == "") return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
		return saved.Split(',').Select(int.Parse).ToArray();
	}

	public static void SetIntArray(string key, int[] values) { PlayerPrefs.SetString(key, string.Join(",", values)); }
}
