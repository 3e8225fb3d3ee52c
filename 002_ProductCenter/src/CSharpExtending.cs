/*
 * Adds string extensions that strip a whole substring, repeatedly, from the start or end of a
 * string.
 */
using System;

namespace DalreNia.MapSuite.ProductCenter
{
    static class CSharpExtending
    {
        public static string TrimStart(this string target, string trimString)
        {
            string result = target;
            // "abab-x" trimmed of "ab" gives "-x". A null or empty trimString returns the target
            // unchanged.
            while (!string.IsNullOrEmpty(trimString) && result.StartsWith(trimString))
            {
                result = result.Substring(trimString.Length);
            }
            return result;
        }

        public static string TrimEnd(this string target, string trimString)
        {
            string result = target;
            while (!string.IsNullOrEmpty(trimString) && result.EndsWith(trimString))
            {
                result = result.Substring(0, result.Length - trimString.Length);
            }
            return result;
        }
    }
}
