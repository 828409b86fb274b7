/*
 * Loads a language file of key and text pairs from Resources into a static table and looks strings
 * up by key, falling back to the key itself.
 */
using UnityEngine;

using System;
using System.Collections;
using System.IO;

public class TextManager : MonoBehaviour
{
	static TextManager Inst;
	static Hashtable TextTable;
	static string Language;
	
	public static bool LoadLanguage(string filename) 
    {
		// The name is recorded before loading, so GetLanguage reports it even when loading fails.
		Language = filename;
		if (filename == null)
        {
			GameLogic.DebugLog ("[TextManager] loading default language.");
			TextTable = null;
			return false;
		}

		string path = string.Format ("data/{0}.txt", filename);
		path = "Languages/"+filename;	// make sure to ignore the extension for the asset loader on unity5

		TextAsset ta = (TextAsset)Resources.Load(path, typeof(TextAsset));
		if ( ta == null )
        {
			GameLogic.DebugLog ("[TextManager] " + path + " file not found.");
			// A missing file leaves the previous table in place.
			return false;
		}

		StringReader r = new StringReader(ta.text);

		if ( TextTable == null )
			TextTable = new Hashtable();

		TextTable.Clear();

		String line, key = null, value = null;

		// Lines of two characters or fewer, or starting with / or #, or with / as second
		// character, are skipped.
		while ((line = r.ReadLine()) != null) 
        {

			// ignore empty lines, and comments
			if (line.Length <= 2 || line [0] == '/' || line [1] == '/' || line [0] == '#')
				continue;

#pragma warning disable	// Disable "variable assigned, but never used"

			// The key runs up to the first space and the rest is the text; for example the line
			// Title Hello\nWorld stores Title with a real line break in its text.
			int sp = line.IndexOf (" ");
			if ( sp >= 0 ) 
            {
				key = line.Substring (0, sp);
				value = line.Substring (sp + 1, line.Length - (sp + 1));
			} 
            else if ( line.Trim().Length > 0 )
            {
				key = line.Trim();
				value = string.Empty;		// The key is on its own
			}

			if (key != null && value != null) 
            {
				// A repeated key overwrites the earlier entry.
				TextTable [key] = value.Replace("\\n", "\n");
				value = null; key = null;
			} 
            else if (line.Trim().Length > 0 && line[0] != '#') 
            {
				GameLogic.DebugLog ("Unparsable line:"+line);
			}
#pragma warning restore
		}

		r.Close();			
		return true;
	}
	
	public static string GetText(string key, string context = "")
    {
		// A missing key, a null key or no loaded table returns the key unchanged.
		string text = key;

		if ( key != null && TextTable != null && TextTable.ContainsKey (key) ) 
        {
			text = (string)TextTable [key];			
		}

		return text;
	}

    /// <summary>
    /// Check if the key is defined in the current language file.
    /// </summary>
    /// <param name="key">Key.</param>
    public static bool HasKey(string key) {
        return key != null && TextTable != null && TextTable.ContainsKey(key);
    }

    public static string GetLanguage()
    {
        return Language;
    }

}
