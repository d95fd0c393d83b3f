using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Story pages of the levels, one entry per level (entry 0 is level 1), as imported from a
    /// spreadsheet; TypeWritingEffect types the pages of the selected level. A page starting with
    /// '~' ends the story, so every entry needs six non-empty pages.
    /// </summary>
    public class Sheet1 : ScriptableObject
    {
        public Sheet1Data[] dataArray;
    }

    [System.Serializable]
    public class Sheet1Data
    {
        public string Page_1;
        public string Page_2;
        public string Page_3;
        public string Page_4;
        public string Page_5;
        public string Page_6;
    }
}
