using System.IO;

namespace GenericList.Common.Util
{
    /// <summary>
    /// Validation of input values.
    /// </summary>
    public class ValidateUtil
    {
        /// <summary>
        /// Validates that a value is given.
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>true when the value is neither null nor empty</returns>
        public static bool ValidateRequired(string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Validates that every character is half-width (ASCII or half-width katakana).
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>true when every character is half-width</returns>
        public static bool ValidateAllHankaku(string value)
        {
            foreach (char c in value)
            {
                if (!IsHankaku(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Validates the length of a value.
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="maxLength">maximum length</param>
        /// <param name="fullWidthAsTwo">whether a full-width character counts two</param>
        /// <returns>true when the value is not longer than maxLength</returns>
        public static bool ValidateMaxLength(string value, int maxLength, bool fullWidthAsTwo)
        {
            int length = 0;
            foreach (char c in value)
            {
                length += (fullWidthAsTwo && !IsHankaku(c)) ? 2 : 1;
            }
            return length <= maxLength;
        }

        /// <summary>
        /// Validates that a value holds no character that is invalid in a file name.
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>true when no invalid character is found</returns>
        public static bool ValidateInvalidFilenameChars(string value)
        {
            return value.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Validates that a value holds no character that is invalid in a file path.
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>true when no invalid character is found</returns>
        public static bool ValidateInvalidFilePathChars(string value)
        {
            return value.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }

        private static bool IsHankaku(char c)
        {
            return c <= '\u007F' || (c >= '\uFF61' && c <= '\uFF9F');
        }
    }
}
