/*
 * Exposes functions of the native SpellingClient.dll through instance methods, with strings
 * marshalled as UTF-16. checkSpelling hands the native call four 1024-character buffers held as
 * fields. The getCorrectiveAction, getSuggestions, getReplacement and getIndices getters return
 * whatever text those buffers hold afterwards. So the getters should be called after
 * checkSpelling, and each later check can overwrite what they return.
 */
using System.Text;
using System.Runtime.InteropServices;

class SpellChecker
{
    public string getSupportedLanguages()
    {
        var str = new StringBuilder(1024);

        // The builder's capacity is passed as the length limit for the native side; the bool
        // result is discarded, so the caller gets the buffer's text either way.
        GetSupportedLanguages(str, str.Capacity);

        return str.ToString();
    }

    /// <summary>
    /// Without the I1 return attribute the result would be read as a four-byte native BOOL instead
    /// of a one-byte bool.
    /// </summary>
    [DllImport("SpellingClient.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetSupportedLanguages")]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool GetSupportedLanguages(StringBuilder str, int len);

    public bool checkSpelling(string word, string languageTag)
    {
        // The native call receives no buffer lengths, so the 1024 capacity of each field bounds
        // what it may write.
        return CheckSpelling(word, languageTag, correctiveAction_, suggestions_, replacement_, indices_);
    }

    public string getCorrectiveAction()
    {
        return correctiveAction_.ToString();
    }

    public string getSuggestions()
    {
        return suggestions_.ToString();
    }

    public string getReplacement()
    {
        return replacement_.ToString();
    }

    public string getIndices()
    {
        return indices_.ToString();
    }

    public int getInputLanguageLcid()
    {
        return GetInputLanguageLcid();
    }

    public void addWord(string word, string languageTag)
    {
        AddWord(word, languageTag);
    }

    public bool isAlpha(char c, string languageTag)
    {
        return IsAlpha(c, languageTag);
    }

    /// <summary>
    /// Kept as fields rather than locals so the getters can read the results of the last
    /// checkSpelling call.
    /// </summary>
    private StringBuilder correctiveAction_ = new StringBuilder(1024);
    private StringBuilder suggestions_ = new StringBuilder(1024);
    private StringBuilder replacement_ = new StringBuilder(1024);
    private StringBuilder indices_ = new StringBuilder(1024);

    [DllImport("SpellingClient.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CheckSpelling")]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool CheckSpelling(string word, string languageTag, StringBuilder correctiveAction, StringBuilder suggestions, StringBuilder replacement, StringBuilder indices);

    [DllImport("SpellingClient.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "AddWord")]
    private static extern void AddWord(string word, string languageTag);

    [DllImport("SpellingClient.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetInputLanguageLcid")]
    private static extern int GetInputLanguageLcid();

    /// <summary>
    /// With CharSet.Unicode the char is passed as one UTF-16 code unit.
    /// </summary>
    [DllImport("SpellingClient.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "IsAlpha")]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool IsAlpha(char c, string languageTag);
}
