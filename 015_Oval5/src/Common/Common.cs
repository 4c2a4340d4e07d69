using System;
using System.IO;
using System.Diagnostics;

using global::Common;

namespace Oval5.Common
{
    public class Common
    {
        public static string BuildFilePath(string path, string filename, string pathSeparator)
        {
            // Failure would generate a path of the target root rather than something actionable - throw an exception
            if (path.CompareTo("") == 0)
                throw new InvalidOperationException("An empty path was specified when building a file path");

            string fullPath = path;
            if (filename.CompareTo("") != 0)
            {
                if (!path.EndsWith(pathSeparator))
                    fullPath += pathSeparator;
                if (!filename.StartsWith(pathSeparator))
                    fullPath += filename;
                else // HACK: strange building of filepaths that causes issues with the UNIX paths when given relative paths from an OVAL variable
                    fullPath += filename.Substring(1);
            }
            return fullPath;
        }

        /**
         * Returns the directory and filename separated into a Pair, or null if the input is flawed.
         */
        public static Pair<string, string> SplitFilePath(string fpath, string pathSeparator)
        {
            Pair<string,string> tmp = null;
            int lastSlash = fpath.LastIndexOf(pathSeparator);
            if (lastSlash < 0)
                return tmp;
            tmp = new Pair<string,string>();
            tmp.First = fpath.Substring(0, lastSlash) + pathSeparator;
            tmp.Second = fpath.Substring(lastSlash + 1);
            return tmp;
        }

        /// <summary>
        /// The show_subcommand text without line breaks, or null when its first word is not "show"
        /// or an abbreviation of it ("sh", "sho").
        /// </summary>
        public static string ShowSubcommand(string text)
        {
            string subcommand = (text ?? string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty);
            string verb = subcommand.TrimStart().Split(new char[] { ' ', '\t' })[0].ToLowerInvariant();
            return verb.Length < 2 || !"show".StartsWith(verb, StringComparison.Ordinal) ? null : subcommand;
        }

        /// <summary>
        /// Perform a manual transformation of the OVAL specified POSIX regex '[:class:]' tokens into the
        /// .NET character classes. Escaped characters are copied as they are.
        /// </summary>
        public static string TransformPosixRegex(string posixRegex)
        {
            bool escaped = false;
            bool inBracket = false;
            string result = "";
            int index = 0;

            // Nothing to transform
            if (!posixRegex.Contains("[:"))
                return posixRegex;

            while (index < posixRegex.Length)
            {
                char current = posixRegex[index];
                bool literal = escaped;
                if (current == '\\')
                {
                    escaped = !escaped;
                }
                else if (escaped)
                {
                    escaped = false;
                }
                else if (index + 9 < posixRegex.Length)
                {
                    string token = posixRegex.Substring(index, 9);
                    string replacement = null;
                    switch (token)
                    {
                        case "[:alnum:]":
                            replacement = "A-Za-z0-9";
                            break;
                        case "[:alpha:]":
                            replacement = "A-Za-z";
                            break;
                        case "[:blank:]":
                            replacement = "\\s\\t";
                            break;
                        case "[:cntrl:]":
                        case "[:graph:]":
                        case "[:print:]":
                        case "[:punct:]":
                            // No equivalent is provided for these classes
                            pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Warning, 0, "Unexpected POSIX class: " + token);
                            break;
                        case "[:digit:]":
                            replacement = "0-9";
                            break;
                        case "[:lower:]":
                            replacement = "a-z";
                            break;
                        case "[:space:]":
                            replacement = "\\s";
                            break;
                        case "[:upper:]":
                            replacement = "A-Z";
                            break;
                        default:
                            if (index + 10 < posixRegex.Length && posixRegex.Substring(index, 10) == "[:xdigit:]")
                            {
                                result += inBracket ? "A-Fa-f0-9" : "[A-Fa-f0-9]";
                                index += 10;
                                continue;
                            }
                            break;
                    }

                    if (replacement != null)
                    {
                        // Inside a bracket expression only the ranges go in; a class alone gets its own brackets
                        result += inBracket ? replacement : "[" + replacement + "]";
                        index += 9;
                        continue;
                    }
                }

                if (!literal && current == '[')
                    inBracket = true;
                else if (!literal && current == ']')
                    inBracket = false;
                result += current;
                index++;
            }

            return result;
        }
    }

    /**
    * See OVAL 5.3/5.4 section 7.6.1 and feature request #371 for the expected behaviors
    * for this class, especially with regards to trailing slashes in the paths/patterns.
    */
    public class FileMatcher
    {
        public const String REGEX_CHARS = "^$\\.[](){}*+?|";

        /**
          * Helper function this returns true if the given byte is a chracter used
          * in regular expressions.
          */
        public static bool IsRegexChar(char c)
        {
            return REGEX_CHARS.Contains(c.ToString());
        }

        /**
         * Returns true if the given string does not contain ".", "*", "?",
         * "[", "\", "]", "(", ")", "|", "+", "{", and "}".
         * except for when preceeded with the ^ as the first char.
         */
        public static bool IsConstant(String pattern)
        {
            int index = -1;
            bool myreturn = true;

            //empty string is constant
            if (pattern.Length == 0)
                return true;

            // find the first ocurrance of a regex char.
            index = FindFirstRegexChar(pattern);

            //if regex was found
            if (index != -1)
            {
                //check for exception "^"
                if (index == 0 && pattern[index] == '^')
                {
                    String myreduce = pattern.Substring(1,pattern.Length -1);
                    myreturn = IsConstant(myreduce);
                }
                else
                {
                   myreturn = false;
                }
            }

            return myreturn;
        }

        /**
         * Returns the index of the first occurance of a character in REGEX_CHARS
         * within stringIn.  Returns -1 if nothing found.
         */
        public static int FindFirstRegexChar(String stringIn)
        {
            for (int i = 0; i < stringIn.Length; i++)
            {
                if (stringIn[i] == '\\')
                {
                    if (i < stringIn.Length - 1)
                    {
                        if (IsRegexChar(stringIn[i + 1]))
                            i++; //escaped character, skip over
                        else
                            return i;
                    }
                }
                else if (IsRegexChar(stringIn[i]))
                    return i;
            }
            return -1;
        }

        /*
         * Returns the part of the given path after its last path separator,
         * or the path itself if there is no separator or it is the last character.
         */
        public static String RemoveExtraSlashes(String path)
        {
            String myreturn = path;
            int location;

            //hack based upon OVAL5.3 spec having //new_file after [0-9]+.
            //we'll just strip up to the last file separator unless that is the last
            //character.
            location = path.LastIndexOf(Path.PathSeparator);
            if (location != -1 && location < path.Length - 1)
                myreturn = path.Substring(location + 1);

            return myreturn;
        }

        /*
         * Returns true if the given path holds a path separator before its last character.
         */
        public static bool HasEndSlashes(String path)
        {
            int location;

            location = path.LastIndexOf(Path.DirectorySeparatorChar);
            if (location != -1 && location < path.Length - 1)
                return true;

            return false;
        }

        /**
         * Checks to see how much of the beginning of the given patternIn is a constant verse its being made
         * of regular expressions.
         */
        public static void GetConstantPortion(String patternIn, char delimIn,
           out String patternOut, out String constOut)
        {
            int index = -1;
            patternOut = patternIn;
            constOut = "";
            Boolean hasBeginning = false;
            Boolean hasEnd = false;
            String constPart;
            String delim = "" + delimIn;

            if (IsRegexChar(delimIn))
                delim = "\\" + delim;

            int delimLen = delim.Length;

            //Handle ^ and $
            if (patternOut[0] == '^')
            {
                patternOut = patternOut.Substring(1,patternOut.Length -1);
                hasBeginning = true;
            }

            //remove ending $ if there
            if (patternOut[patternOut.Length - 1] == '$')
            {
                patternOut = patternOut.Substring(0, patternOut.Length - 1);
                hasEnd = true;
            }

            while ((index = patternOut.IndexOf(delim)) != -1) // need to do this if starts with sep.
            {
                constPart = patternOut.Substring(0, index + delimLen);

                if (IsConstant(constPart))
                {
                    constOut += constPart;
                    patternOut = patternOut.Substring(index + delimLen);
                }
                else
                    break;
            }
            // if the remaining part is a constant, bring it all over and set the current to empty
            if (IsConstant(patternOut))
            {
                constOut += patternOut;
                patternOut = "";
            }

            //Handle ^ and $
            if ((hasBeginning || hasEnd) && patternOut.Length != 0)
                patternOut = patternOut + "$";
            if (hasBeginning || constOut.Length != 0)
            {
                if (patternOut.Length > 0)
                    patternOut = "^" + patternOut;
            }
        }
    } //End of class
}
