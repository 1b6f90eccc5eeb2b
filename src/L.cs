using System.Collections.Generic;
using UnityEngine;

//##########################################################

// The game's texts, from Resources/strings: one row a key, one tab-separated column a language.
public static class L {
    private static Dictionary<string, string[]> mStrings;

    //##########################################################
    // The text for the current language; English where its cell is empty.
    public static string Get(string key) {
        if (mStrings == null) {
            mStrings = new Dictionary<string, string[]>();
            foreach (string line in Resources.Load<TextAsset>("strings").text.Split('\n')) {
                string[] cells = line.TrimEnd('\r').Split('\t');
                mStrings[cells[0]] = cells;
            }
        }
        string[] row = mStrings[key];
        int column = (int)Singleton<PlayerDataManager>.Instance.currentLanguage + 1;
        return column < row.Length && row[column].Length > 0 ? row[column] : row[1];
    }
}
