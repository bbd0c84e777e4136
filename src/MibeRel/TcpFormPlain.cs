/*
 * Builds the text of one JSON object: each AddField adds a comma after the first field, then the
 * quoted key and the value. FinalizeD returns the text with a closing brace and leaves the builder
 * open for more fields. A null string value is written as "".
 */
using System.Text;

namespace MibeRel
{
    /// <summary>
    /// The unencrypted sibling of TcpForm: builds one JSON object for the multiplayer rooms.
    /// </summary>
    public class TcpFormPlain
    {
        private StringBuilder sb = new StringBuilder().Append('{');

        public void AddField(string key, string value)
        {
            Key(key).Append('\"');
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\"' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c < ' ')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            sb.Append('\"');
        }

        public void AddField(string key, int value)
        {
            Key(key).Append(value);
        }

        private StringBuilder Key(string key)
        {
            if (sb.Length > 1)
                sb.Append(',');
            return sb.Append('\"').Append(key).Append("\":");
        }

        public string FinalizeD()
        {
            return sb.ToString() + "}";
        }
    }
}
