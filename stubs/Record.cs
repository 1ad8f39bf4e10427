// Not a stand-in for outside code: the log the stand-ins keep of what a player would see or hear
// (sounds, ad calls, shares, URLs opened, analytics screens), for the host (example/) to print.
using System.Collections.Generic;

public static class Record
{
	public static readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
	public static void Add(string kind, string text) { entries.Add(new KeyValuePair<string, string>(kind, text)); }
}
