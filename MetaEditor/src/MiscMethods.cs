namespace MetaEditor
{
    public class MiscMethods
    {
        /// <summary>
        /// The characters to trim from a string read from the map, for string.Trim.
        /// </summary>
        public static char[] CharSplitTrim(char TrimChar)
        {
            return new char[] { TrimChar };
        }
    }
}
