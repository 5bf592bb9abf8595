/*
 * Extension methods for Arabic-script strings: RtlFix shapes a string for display, and IsRtl
 * detects one.
 */
using System;

namespace UPersian.Utils
{
    public static class UPersianUtils
    {
        public static string RtlFix(this string str)
        {
            str = str.Replace('ی', 'ﻱ');
            str = str.Replace('ک', 'ﻙ');
            str = ArabicSupport.ArabicFixer.Fix(str, true, false);
            str = str.Replace('ﺃ', 'آ');
            return str;
        }

        public static bool IsRtl(this string str)
        {
            bool res = false;
            foreach (var ch in str)
            {
                // The ranges are the Arabic block U+0600 to U+06FF and Arabic Presentation Forms-B
                // U+FE70 to U+FEFF, and one match is enough.
                if ((ch >= 1536 && ch <= 1791) || (ch >= 65136 && ch <= 65279))
                {
                    res = true;
                    break;
                }
            }
            return res;
        }
    }
}
