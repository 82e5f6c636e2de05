using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Agilent.Vee.UIControls
{
    static class FormatScpiCommand
    {
        public const string c_rootString = "All";

        /// <summary>
        /// Returns the text from just after the last ';' before caretPos up to the caret. caretPos
        /// must be in 0..Length, otherwise Substring throws. Example: "A:B;C:D", caret 7, gives
        /// "C:D".
        /// </summary>
        private static string GetOneItemCommandString(string commandStr, int caretPos)
        {
            string strCommand = commandStr.Substring(0, caretPos);
            int headCmdPos = strCommand.LastIndexOf(";");
            if (headCmdPos != -1)
            {
                strCommand = strCommand.Substring(
                   headCmdPos + 1,
                   strCommand.Length - (headCmdPos+1));
            }

            return strCommand;
        }
        /*
        * Trim a charactor from the string presented.
        *
        */
        public static string TrimAChar(string srourceString, string charToTrim)
        {
            if (string.IsNullOrEmpty(srourceString)
                || string.IsNullOrEmpty(charToTrim))
            {
                return string.Empty;
            }
           
            // Removes every leading and trailing occurrence of each character in charToTrim, not
            // just one. Null or empty input gives an empty string.
            return srourceString.Trim(charToTrim.ToCharArray());
        }

        public static string FormatCommand(string commandText)
        {
            if (string.IsNullOrEmpty(commandText)) return string.Empty;
            // Removes the outer quotes, then splits on the inner ones and joins the pieces with
            // spaces at their ends cut, so spacing around a quote is lost.
            string retString = commandText.Trim();
            retString = TrimAChar(retString, "\"");
            string[] tokens = retString.Split(new char[] { '"' });
            retString = string.Empty;
            for (int index1 = 0; index1 < tokens.Length; index1++)
            {
                retString = retString + tokens[index1].Trim();
            }

            int startIndex = 0;
            while (startIndex < retString.Length)
            {
                int starIndex = retString.IndexOf("*", startIndex);
                if (starIndex == -1)
                {
                    break;
                }
                startIndex = starIndex + 1;
                int startCheck = retString.IndexOf("*", starIndex + 1);
                // Each run of '*' is reduced to one. Example: "a**b" becomes "a*b", and startIndex
                // is moved back so a third '*' is checked too.
                if (starIndex == startCheck - 1)
                {
                    retString = retString.Remove(starIndex, 1);
                    startIndex = starIndex;

                }
            }
            // The result is always wrapped in one pair of quotes, even when it is empty.
            return string.Format("\"{0}\"", retString);
        }

        /// <summary>
        /// Decide if to pop up the member list window when the user double click a node in the tree node
        /// </summary>
        /// <param name="commandStr">entire command string</param>
        /// <param name="caretPos">Current cursor position</param>
        /// <returns> True: pop up ; False: do not pop up </returns>
        public static bool
            ShouldPopUpMemberListFromCmdPerspect(string commandStr, int caretPos)
        {
            //Do not show the member list pop up window if there is no current command
            if (string.IsNullOrEmpty(commandStr) || commandStr.Equals(":"))
            {
                return false;
            }
            string strCommand = FormatScpiCommand.GetOneItemCommandString(commandStr, caretPos);
            if (strCommand.Equals("*") || strCommand.Equals("\"") || strCommand.Equals("\"*"))
            {
                return true;
            }
            // '.' matches any character, so this is true whenever a ':' has at least three
            // characters before it.
            Regex rgx = new Regex("...:");
            if (rgx.IsMatch(strCommand))
            {
                return true;
            }

            string tempString = TrimAChar(strCommand, "\"");
            tempString = tempString.Trim();
            if (tempString.Equals("*")) return true;
            Regex rgx2 = new Regex("[a-zA-Z]");
            // Pops up when any letter is left in the current command.
            return rgx2.IsMatch(tempString);
        }

        /// <summary>
        /// A mnemonic's short form is its leading capitals. Example: "MEASure" gives "MEAS". If the
        /// first character is lowercase, the whole string is returned.
        /// </summary>
        public static string GetShorForm(string mnemonic)
        {
            int index;
            for (index = 0; index < mnemonic.Length; index++)
            {
                if (Char.IsLower(mnemonic[index])) break;
            }
            if (index != 0)
                return mnemonic.Substring(0, index);
            else
                return mnemonic;
        }
        /// <summary>
        /// Fetch the mnemocin from command string
        /// </summary>
        /// <param name="commandStr">Entire command string</param>
        /// <param name="caretPos">Current cursor position</param>
        /// <returns> the command on current cursor position </returns>
        public static string GetCommandString(string commandStr, int caretPos)
        {
            if (string.IsNullOrEmpty(commandStr)
                || commandStr.Equals("\"")
                || commandStr.Equals("*")
                || commandStr.Equals("\"*"))
            {
                return c_rootString;
            }
            string commandHeader = GetOneItemCommandString(commandStr, caretPos);
            commandHeader = TrimAChar(commandHeader, "\"");


            //If the command string here end space, it should be a mandaroty or optional parameter.
            //Display the root information
            if (commandHeader.EndsWith(" "))
            {
                return c_rootString;
            }
            //trim the space 
            commandHeader = commandHeader.Trim();
            if (commandHeader.EndsWith(":"))
            {
                return commandHeader;
            }
            else
            {
                int colonIndex = commandHeader.LastIndexOf(":");
                if (colonIndex != -1)
                {
                    // Drops the last partial mnemonic. Example: "SYST:ERR" gives "SYST"; the
                    // leading ':' of ":SYST" gives an empty string.
                    return commandHeader.Substring(0, colonIndex);
                }
                else
                {
                    return c_rootString;
                }
            }//else
        }//method

        /// <summary>
        /// If position, find prefix of current command string
        /// </summary>
        /// <returns>Scpi command until position</returns>
        public static string GetSuffixCommandString(string commandStr, int caretPos)
        {
            if (string.IsNullOrEmpty(commandStr))
            {
                return "";
            }
            string strCommand = FormatScpiCommand.GetOneItemCommandString(commandStr, caretPos);
            strCommand = TrimAChar(strCommand, "\"");
            // After a space or ':' there is no partial word to match, so the result is empty.
            if (strCommand.EndsWith(" ") || strCommand.EndsWith(":"))
            {
                return string.Empty;
            }
            else
            {
                return strCommand;
            }
        }

        /// <summary>
        ///Return the complete command text.
        ///If not found, return empty string.
        /// </summary>
        /// <param name="commandStr">entire command</param>
        /// <param name="caretPos">The caret position</param>
        /// <returns>The complete command text</returns>
        public static string GetItemStringForParameter(string commandStr, int caretPos)
        {
            if (string.IsNullOrEmpty(commandStr))
            {
                return string.Empty;
            }
            string strCommand = FormatScpiCommand.GetOneItemCommandString(commandStr, caretPos);
            strCommand = TrimAChar(strCommand, "\"");
            strCommand = strCommand.Trim();

            int spaceIndex = strCommand.IndexOf(" ");
            if (spaceIndex != -1)
            {
                return strCommand.Substring(0, spaceIndex);
            }
            else
            {
                return strCommand;
            }
        }

        /// <summary>
        /// Calculate the comma number from command string
        /// </summary>
        /// <param name="commandStr">Command string</param>
        /// <param name="caretPos">Position of command cursor</param>
        public static Int32 GetCurrentParameterPosition(string commandStr, int caretPos)
        {
            // Int32.MaxValue is returned only when the text is empty and the caret is at or before
            // 0. An empty string with a positive caret makes Substring throw.
            if (string.IsNullOrEmpty(commandStr) && caretPos <= 0)
            {
                return Int32.MaxValue;
            }
            string strCommand = FormatScpiCommand.GetOneItemCommandString(commandStr, caretPos);
            int commaIndex = strCommand.IndexOf(",");
            int counter = 0;
            // Counts the commas before the caret in the current command, which is the 0-based
            // index of the parameter being typed. Example: "V 1,2," gives 2.
            while (commaIndex != -1)
            {
                counter++;
                commaIndex = strCommand.IndexOf(",", commaIndex + 1);
            }
            return counter;
        }

        /// <summary>
        /// Calculate Text for parameter selection free string
        /// </summary>
        /// <param name="commandStr">Command string</param>
        /// <param name="caretPos">position of cursor of command</param>
        public static string CommandStringForParameter(string commandStr, int caretPos)
        {
            if (string.IsNullOrEmpty(commandStr) && caretPos <= 0)
            {
                return "";
            }
            string strCommand = FormatScpiCommand.GetOneItemCommandString(commandStr, caretPos);

            // Only one leading quote is removed, unlike TrimAChar.
            if (strCommand.StartsWith("\""))
            {
                strCommand = strCommand.Substring(1, strCommand.Length - 1);
            }
            //cut at space
            int spaceIndex = strCommand.IndexOf(" ");
            if (spaceIndex == -1)
                return strCommand;
            else
                return strCommand.Substring(0, spaceIndex);
        }

        public static string GetMatchSentence(string commandStr, int caretPos)
        {
            if (string.IsNullOrEmpty(commandStr))
                return string.Empty;
            // The caret must not be past the end of the string, or Substring throws.
            commandStr = commandStr.Substring(0, caretPos);
            commandStr = TrimAChar(commandStr, "\"");
            int colonIndex = commandStr.LastIndexOf(";");

            if (colonIndex != -1)
            {
                commandStr = commandStr.Substring(colonIndex + 1, commandStr.Length - colonIndex-1);
            }
            // Looks for the word being typed in order: after the last comma, then after the last
            // space, then after the last ':'.
            colonIndex = commandStr.LastIndexOf(',');
            if (colonIndex != -1)
            {
                return commandStr.Substring(colonIndex + 1, commandStr.Length -colonIndex - 1);
            }
            colonIndex = commandStr.LastIndexOf(" ");
            if (colonIndex != -1)
            {
                return commandStr.Substring(colonIndex + 1, commandStr.Length - colonIndex - 1);
            }
            if (commandStr.EndsWith(":"))
            {
                return string.Empty;
            }
            colonIndex = commandStr.LastIndexOf(":");
            if (colonIndex != -1)
            {
                return commandStr.Substring(colonIndex+1, commandStr.Length - colonIndex - 1);
            }
            return commandStr;
        }

        /// <summary>
        /// Tell if the cursor position relies in parameter area
        /// </summary>
        public static bool IsInParameter(string commandStr, int caretPos)
        {
            if (string.IsNullOrEmpty(commandStr))
                return false;
            string strCommand = FormatScpiCommand.GetOneItemCommandString(commandStr, caretPos);
            strCommand = TrimAChar(strCommand, "\"");
            //find last colon
            int colonIndex = strCommand.LastIndexOf(":");
            //no colon, so not in parameter area
            if (colonIndex == -1)
            {
                return false;
            }
            //-------------------------

            strCommand = strCommand.Substring(colonIndex + 1, strCommand.Length - colonIndex - 1);
            //-------------------------
            //return if any space occur in substr
            if (strCommand.IndexOf(" ") == -1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Check if the command str pass in is number
        /// </summary>
        public static bool IsNumber(string strNumber)
        {
            // True when there is no character outside 0-9. An empty string therefore counts as a
            // number, and signs or decimal points do not.
            Regex rgx = new Regex("[^0-9]");
            return !(rgx.IsMatch(strNumber));
        }
    }
}
