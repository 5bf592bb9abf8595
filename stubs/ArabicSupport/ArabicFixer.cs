// Stand-in for the ArabicSupport library: joins Arabic and Persian letters and lays lines out right to left.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Letters that join only the letter before them; ء joins neither.
        private const string RightJoining = "آأؤإاةدذرزوىژ";
        private const string Alefs = "آأإا";

        // Each letter's isolated form; its final, initial and medial forms follow.
        private static readonly Dictionary<char, char> Isolated = new Dictionary<char, char>
        {
            ['پ'] = '\uFB56', ['چ'] = '\uFB7A', ['ژ'] = '\uFB8A', ['گ'] = '\uFB92'
        };

        static ArabicFixer()
        {
            var form = '\uFE80';
            for (var letter = 'ء'; letter <= 'ي'; letter++)
            {
                if (letter < '\u063B' || letter > '\u0640')
                {
                    Isolated[letter] = form;
                    form += (char)Forms(letter);
                }
            }
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            var text = new StringBuilder();
            foreach (var ch in str)
            {
                var letter = Isolated.FirstOrDefault(form => form.Value == ch).Key;
                text.Append(letter > 0 ? letter : ch);
            }
            return string.Join("\n", Shape(text.ToString()).Split('\n').Select(RightToLeft));
        }

        private static bool IsHaraka(char ch) => ch >= '\u064B' && ch <= '\u0652';

        private static int Forms(char ch) => !Isolated.ContainsKey(ch) ? 0 : ch == 'ء' ? 1 : RightJoining.Contains(ch) ? 2 : 4;

        // The forms of the letter beside text[i] on the side of step, past any harakat.
        private static int NeighbourForms(string text, int i, int step)
        {
            do
            {
                i += step;
            }
            while (i >= 0 && i < text.Length && IsHaraka(text[i]));
            return i >= 0 && i < text.Length ? Forms(text[i]) : 0;
        }

        private static string Shape(string text)
        {
            var result = new StringBuilder();
            for (var i = 0; i < text.Length; i++)
            {
                var forms = Forms(text[i]);
                var joinsBefore = forms > 1 && NeighbourForms(text, i, -1) == 4 ? 1 : 0;
                var alef = text[i] == 'ل' && i + 1 < text.Length ? Alefs.IndexOf(text[i + 1]) : -1;
                if (alef >= 0)
                {
                    result.Append((char)('\uFEF5' + alef * 2 + joinsBefore));
                    i++;
                }
                else
                {
                    var joinsAfter = forms == 4 && NeighbourForms(text, i, 1) > 1 ? 2 : 0;
                    result.Append(forms == 0 ? text[i] : (char)(Isolated[text[i]] + joinsBefore + joinsAfter));
                }
            }
            return result.ToString();
        }

        // Each letter keeps its harakat after it, and each run of Latin letters and digits its order.
        private static string RightToLeft(string line)
        {
            var result = new StringBuilder();
            for (int end = line.Length, start; end > 0; end = start)
            {
                start = end - 1;
                while (start > 0 && (IsLeftToRight(line[start]) ? IsLeftToRight(line[start - 1]) : IsHaraka(line[start])))
                {
                    start--;
                }
                result.Append(line, start, end - start);
            }
            return result.ToString();
        }

        private static bool IsLeftToRight(char ch) => char.IsDigit(ch) || char.IsLetter(ch) && ch < '\u0590';
    }
}
