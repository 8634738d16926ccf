// Stand-in for ICSharpCode.Core.StringParser and StringTagPair: replaces ${res:key} and ${tag} in texts.
using System;
using System.Text;

namespace ICSharpCode.Core
{
    /// <summary>
    /// A tag and the text that replaces ${tag}.
    /// </summary>
    public struct StringTagPair
    {
        readonly string tag;
        readonly string value;

        public StringTagPair(string tag, string value)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            this.tag = tag;
            this.value = value;
        }

        public string Tag
        {
            get { return tag; }
        }

        public string Value
        {
            get { return value; }
        }
    }

    /// <summary>
    /// Replaces ${res:key} with the string resource (whose text is parsed in turn) and ${tag}
    /// with the value of a given pair (tags compare case-insensitively). A tag that cannot be
    /// resolved stays as it is.
    /// </summary>
    public static class StringParser
    {
        const int MaxDepth = 10;

        public static string Parse(string input, params StringTagPair[] customTags)
        {
            return Parse(input, customTags, 0);
        }

        static string Parse(string input, StringTagPair[] customTags, int depth)
        {
            if (input == null)
                return null;
            int pos = input.IndexOf("${", StringComparison.Ordinal);
            if (pos < 0)
                return input;
            StringBuilder output = new StringBuilder();
            int copied = 0;
            while (pos >= 0)
            {
                int end = FindClosingBrace(input, pos + 2);
                if (end < 0)
                    break;
                string tag = input.Substring(pos + 2, end - pos - 2);
                string value = GetValue(tag, customTags, depth);
                output.Append(input, copied, pos - copied);
                output.Append(value ?? input.Substring(pos, end - pos + 1));
                copied = end + 1;
                pos = input.IndexOf("${", copied, StringComparison.Ordinal);
            }
            output.Append(input, copied, input.Length - copied);
            return output.ToString();
        }

        static int FindClosingBrace(string input, int start)
        {
            int nesting = 0;
            for (int i = start; i < input.Length; i++)
            {
                if (input[i] == '{')
                    nesting++;
                else if (input[i] == '}')
                {
                    if (nesting == 0)
                        return i;
                    nesting--;
                }
            }
            return -1;
        }

        /// <summary>
        /// Only custom tags and res: keys resolve in this stub. The ICSharpCode.Core parser also
        /// resolves other forms, such as env: and property: prefixes, which stay unreplaced here.
        /// </summary>
        static string GetValue(string tag, StringTagPair[] customTags, int depth)
        {
            if (customTags != null)
            {
                foreach (StringTagPair pair in customTags)
                    if (string.Equals(pair.Tag, tag, StringComparison.OrdinalIgnoreCase))
                        return pair.Value;
            }
            if (tag.StartsWith("res:", StringComparison.OrdinalIgnoreCase))
            {
                string text;
                try
                {
                    text = ResourceService.GetString(tag.Substring(4));
                }
                catch (ResourceNotFoundException)
                {
                    return null;
                }
                return depth < MaxDepth ? Parse(text, customTags, depth + 1) : text;
            }
            return null;
        }
    }
}
