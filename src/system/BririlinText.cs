/*
 * Translates a UI string. A Language lookup is tried first, and Japanese gets the text unchanged.
 * Otherwise the text is matched against the first column of a static table after newlines become
 * <br>. The overloads then substitute one argument into the result.
 */
using System;
using java.lang;
using kairo.unity.util;

namespace system{
public class BririlinText {
    private static bool convertTranslateTable_;
    private static string[][] TRANSLATE_TABLE = new string[0][];
    public static string LT(string text)
    {
        string ret = Language.TranslateText(text, true);
        if(ret != text)
        {
            return ret;
        }
        if(Language.Japanese())
        {
            return text;
        }
        // The table is rewritten in place only once, guarded by this static flag, so later calls
        // compare against entries already holding <br>.
        if(!convertTranslateTable_)
        {
            //html用文字列修正：改行コードをhtmｌ用に補足
            for(int i = 0;i < TRANSLATE_TABLE.Length;i++)
            {
                for(int j = 0;j < TRANSLATE_TABLE[i].Length;j++)
                {
                    TRANSLATE_TABLE[i][j] = 
                        StringUtil.Replace(TRANSLATE_TABLE[i][j],
                        "\n", "<br>");
                }
            }
            convertTranslateTable_ = true;
        }
        string text_ = StringUtil.Replace(text,
                "\n", "<br>");
        // Column 1 is the returned translation, so the length check skips any row with fewer than
        // two entries.
        int lang = 1;
        for(int i = 0;i < TRANSLATE_TABLE.Length;i++)
        {
            if(lang < TRANSLATE_TABLE[i].Length &&
                TRANSLATE_TABLE[i][0].Equals(text_))
            {
                return TRANSLATE_TABLE[i][lang];
            }
        }
        // With no match, the caller gets the original text with its newlines, not the <br> form.
        return text;
    }

    
    public static string LT(string text, string arg){
        return StringUtil.Replace(LT(text), arg);
    }

    
    public static string LT(string text, int arg){
        return StringUtil.Replace(LT(text), JString.ValueOf(arg));
    }
}
}
