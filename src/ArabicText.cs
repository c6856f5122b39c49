/*
 * Extension methods that clean Arabic hadith text. One keeps only Arabic letters and collapsed
 * whitespace, one strips Tashkeel marks, and one removes numeric markup tokens while keeping
 * Tashkeel. GetTaraf and GetMatn cut a segment out of a raw hadith between "/20" and "/27"
 * delimiters, then run it through the markup remover.
 */
using System;
using System.Linq;
using System.Text;
using DataAccessLayer;
using DataEntityLayer;
using System.Text.RegularExpressions;

namespace DataAccessLayer
{
    public static class ArabicText
    {



        /// <summary>
        /// Inclusive code point range of the characters kept as letters; anything outside it,
        /// Tashkeel included, is dropped by RemoveAll_ExceptArabicChars.
        /// </summary>
        private const int _ArabicLettersStartIndex = 1569;
        private const int _ArabicLettersEndIndex = 1610;

        /// <summary>
        /// Inclusive code point range, eight values, that RemoveTshkeel deletes one by one.
        /// </summary>
        private const int _TashkeelStartIndex = 1611;
        private const int _TashkeelEndIndex = 1618;





        /// <summary>
        /// Keep only the Arabic letters and the white space of the text,
        /// removing the Tashkeel and collapsing repeated white space
        /// </summary>
        public static string RemoveAll_ExceptArabicChars(this string InputText)
        {

            // Seeded with a space so the last-character check below never sees an empty builder,
            // and so leading whitespace in the input is never appended; Trim removes the seed.
            StringBuilder Output = new StringBuilder(" ");
            foreach (char c in InputText)
            {
                int i = c;

                if (!((i >= _ArabicLettersStartIndex && i <= _ArabicLettersEndIndex) || c == '\n' || c == ' ' || c == '\r' || c == '\t'))
                {
                    continue;
                }

                if (c == '\n' || c == ' ' || c == '\r' || c == '\t')
                {
                    // Whitespace is appended only after a non-space, so a letter followed by two
                    // spaces and a tab keeps just the first space; a '\n' or '\t' already at the
                    // end does not block the next one.
                    if (Output[Output.Length - 1] != ' ')
                        Output.Append(c);
                }
                else
                    Output.Append(c);
            }
            // Each pass halves runs of plain spaces that survived the loop, such as a space
            // following a kept tab or newline.
            Output.Replace("  ", " ");
            Output.Replace("  ", " ");
            return Output.ToString().Trim();
        }



        /// <summary>
        /// Applies a chain of regex passes that turn markup tokens into an "MM" marker, then strips
        /// the marker and the characters '*', 'E' and 'M'; letters and Tashkeel are untouched.
        /// </summary>
        public static string RemoveTarmeez_LeaveTashkeel(this string InputText)
        {
            StringBuilder Output = new StringBuilder(InputText);

            // A '$' followed by digits and one space, for example "$12 ".
            Regex regex = new Regex(@"\$\d+ ");

            MatchCollection matches = regex.Matches(Output.ToString());

            foreach (Match m in matches)
            {
                // StringBuilder.Replace swaps every occurrence of the matched text, not only the
                // matched position.
                Output.Replace(m.Value, "MM");
            }



            // A slash, digits, one non-digit character and any trailing whitespace, for example
            // "/27x ".
            regex = new Regex(@"/(\d)+\D\s*");

            matches = regex.Matches(Output.ToString());


            foreach (Match m in matches)
            {
                Output.Replace(m.Value, "MM");
            }

            // Later patterns start with 'M', so they can also match an "MM" marker left by an
            // earlier pass together with the digits after it.
            regex = new Regex(@"M\d+\s*:\s*\d+ ");

            matches = regex.Matches(Output.ToString());

            foreach (Match m in matches)
            {
                Output.Replace(m.Value, "MM");
            }

            regex = new Regex(@"M\d+\s*-\s*\d+ ");

            matches = regex.Matches(Output.ToString());

            foreach (Match m in matches)
            {
                Output.Replace(m.Value, "MM");
            }

            regex = new Regex(@"M\s*\d+ ");

            matches = regex.Matches(Output.ToString());

            foreach (Match m in matches)
            {
                Output.Replace(m.Value, "MM");
            }
            regex = new Regex(@"L\d+ ");

            matches = regex.Matches(Output.ToString());

            foreach (Match m in matches)
            {
                Output.Replace(m.Value, "MM");
            }



            // Markers go first, then any stray '*', 'E' and 'M' in the text, including Latin
            // capitals that were never markers.
            Output.Replace("MM", "");
            Output.Replace("*", "");
            Output.Replace("E", "");
            Output.Replace("M", "");
            return Output.ToString().Trim();

        }
        public static string RemoveTshkeel(this string InputText)
        {

            StringBuilder Output = new StringBuilder(InputText);

            // Runs once per code point in the Tashkeel range, deleting every occurrence of each
            // mark.
            for (int c = _TashkeelStartIndex; c <= _TashkeelEndIndex; c++)
            {
                Output.Replace(((char)c).ToString(), "");
            }
            return Output.ToString().Trim();
        }


        /// <summary>
        /// Gets the Text of the Taraf Part in the hadith
        /// </summary>
        public static string GetTaraf(this string HadithText)
        {
            // Lazy match with lookarounds: the shortest text after the first "/20" up to the next
            // "/27", delimiters excluded; with no match, Value is empty and the result is "". A
            // null input throws on ToString.
            Regex regex = new Regex(@"(?<=/20).*?(?=/27)");

            Match match = regex.Match(HadithText.ToString());

            return RemoveTarmeez_LeaveTashkeel(match.Value);

        }
        /// <summary>
        /// Gets The Text The Matan Part In The Hadith
        /// </summary>
        public static string GetMatn(this string HadithText)
        {
            // Takes the text between the first "/27" and the next "/27"; '.' stops at newlines, so
            // both delimiters must be on the same line.
            Regex regex = new Regex(@"(?<=/27).*?(?=/27)");

            Match match = regex.Match(HadithText.ToString());

            return RemoveTarmeez_LeaveTashkeel(match.Value);

        }


    }
}
