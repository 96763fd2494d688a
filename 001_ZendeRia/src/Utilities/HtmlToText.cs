using System.Text;
using System.Text.RegularExpressions;

namespace ZendeRia.Utilities
{
    public class HtmlToText
    {
        /// <summary>
        /// HTMLCode must not be null. Newlines and tabs become spaces first, so the only line
        /// breaks in the output are the ones inserted before br and p tags.
        /// </summary>
        public static string HTMLToTextHelper(string HTMLCode)
        {
            // Remove new lines since they are not visible in HTML

            HTMLCode = HTMLCode.Replace("\n", " ");

            // Remove tab spaces

            HTMLCode = HTMLCode.Replace("\t", " ");

            // Remove multiple white spaces from HTML

            HTMLCode = Regex.Replace(HTMLCode, "\\s+", " ");

            // Remove HEAD tag

            HTMLCode = Regex.Replace(HTMLCode, "<head.*?</head>", ""

            , RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Remove any JavaScript

            HTMLCode = Regex.Replace(HTMLCode, "<script.*?</script>", ""

              , RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Replace special characters like &, " etc. (< and > only once the tags are removed)

            StringBuilder sbHTML = new StringBuilder(HTMLCode);

            // Note: There are many more special characters, these are just

            // most common. You can add new characters in this arrays if needed

            string[] OldWords = {"&nbsp;", "&amp;", "&quot;",

   "&reg;", "&copy;", "&bull;", "&trade;","&#39;"};
            // NewWords[i] replaces OldWords[i], so both arrays must keep the same length and
            // order.
            string[] NewWords = { " ", "&", "\"", "®", "©", "•", "™", "'" };
            for (int i = 0; i < OldWords.Length; i++)
            {

                sbHTML.Replace(OldWords[i], NewWords[i]);

            }

            // Check if there are line breaks (<br>) or paragraph (<p>)

            sbHTML.Replace("<br>", "\n<br>");

            // "<br " covers "<br/>"-style and attributed forms. A bare "<p>" gets no newline; only
            // "<p " does.
            sbHTML.Replace("<br ", "\n<br ");

            sbHTML.Replace("<p ", "\n<p ");

            // Finally, remove all HTML tags, turn &lt; and &gt; into < and >, and return plain text

            return System.Text.RegularExpressions.Regex.Replace(

              sbHTML.ToString(), "<[^>]*>", "").Replace("&lt;", "<").Replace("&gt;", ">");

        }
    }
}
