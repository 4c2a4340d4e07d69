/*
 * Writes a registry key under HKEY_LOCAL_MACHINE, and every subkey below it, to a file as text in
 * the .reg format, handing the finished text to FileManager.WriteToFile. ExportRegistryKey writes
 * the header line, then GetKeyValues walks the tree depth-first, appending one bracketed section
 * per key followed by its values. String and DWORD values are formatted inline, while binary and
 * multi-string values go through FormatBinaryData and FormatMultiStringData, which wrap hex bytes
 * onto continuation lines. One StringBuilder is shared through the whole recursion, so sections
 * appear in the order the keys are visited.
 */
using System;
using System.Text;
using Microsoft.Win32;

namespace PackageDiagnostics
{
    public class RegistryManager
    {
        /// <summary>
        /// sRegistryKey is a path relative to HKEY_LOCAL_MACHINE; the whole tree is formatted first
        /// and written to sFileName in a single call at the end.
        /// </summary>
        public static void ExportRegistryKey(string sRegistryKey, string sFileName) 
        {
            RegistryKey rtKey = Registry.LocalMachine.OpenSubKey(sRegistryKey);

            StringBuilder sbKeyData = new StringBuilder();

            #region Header of the regedit file

            // The header line a .reg file starts with; each key section then begins with its own
            // blank line, which GetKeyValues adds.
            sbKeyData.Append("Windows Registry Editor Version 5.00\r\n");
            #endregion

            GetKeyValues(sbKeyData, rtKey);

            string sOut = sbKeyData.ToString();

            FileManager.WriteToFile(sFileName, sOut);
        }

        /// <summary>
        /// Appends the section for key, then recurses into each subkey in the order GetSubKeyNames
        /// returns them, so a parent's section always comes before its children's.
        /// </summary>
        static private void GetKeyValues(StringBuilder sb, RegistryKey key) 
        {
            // RegistryKey.Name is the full path starting with the hive name, which is what a .reg
            // section header holds.
            sb.Append("\r\n[" + key.Name + "]\r\n");

            string[] headers = key.GetValueNames();

            for (int a = 0; a < headers.Length; a++) 
            {
                // Only String, DWord, Binary and MultiString values are written; a value of any
                // other kind produces no line at all.
                RegistryValueKind oType = key.GetValueKind(headers[a]);

                if (oType == RegistryValueKind.String) 
                {
                    sb.Append("\"" + EscapeName(headers[a]) + "\"=");
                    string sVal = (string)key.GetValue(headers[a]);

                    // Backslashes are doubled before quotes are escaped, so the backslash added
                    // for a quote is not doubled again; C:\x is written as "C:\\x".
                    if (sVal.IndexOf("\\") >= 0) 
                    {
                        sVal = sVal.Replace("\\", "\\\\");
                    }
                    sb.Append("\"" + sVal.Replace("\"", "\\\"") + "\"\r\n");
                }
                else if (oType == RegistryValueKind.DWord) 
                {
                    // GetValue returns a DWORD as an int; {0:x8} prints its bits as eight
                    // lowercase hex digits, so 255 gives dword:000000ff and -1 gives
                    // dword:ffffffff.
                    int nVal = (int)key.GetValue(headers[a]);

                    sb.Append("\"" + EscapeName(headers[a]) + "\"=");
                    string sVal = String.Format("{0:x8}", nVal);
                    sb.Append("dword:" + sVal + "\r\n");
                }
                else if (oType == RegistryValueKind.Binary) 
                {
                    byte[] arr = (byte[])key.GetValue(headers[a]);
                    sb.Append(FormatBinaryData(headers[a], arr));
                }
                else if (oType == RegistryValueKind.MultiString) 
                {
                    string[] arr = (string[])key.GetValue(headers[a]);
                    sb.Append(FormatMultiStringData(headers[a], arr));
                }
            }

            string[] subKeyNames = key.GetSubKeyNames();

            for (int a = 0; a < subKeyNames.Length; a++)
            {
                RegistryKey tempKey = key.OpenSubKey(subKeyNames[a]);

                GetKeyValues(sb, tempKey);
            }
        }


        /// <summary>
        /// A value name as a .reg file quotes it: backslashes and double quotes escaped with a
        /// backslash.
        /// </summary>
        static private string EscapeName(string sName)
        {
            return sName.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Builds a hex(7) value: each string as UTF-16LE bytes plus a two-byte zero terminator,
        /// then two more zero bytes to end the list. For {"ab"} that is 61,00,62,00,00,00,00,00,
        /// which is 8 bytes; an empty array gives just 00,00.
        /// </summary>
        static private string FormatMultiStringData(string sName, string[] values) 
        {
            Encoding enc = Encoding.Unicode;

            StringBuilder sb = new StringBuilder();
            string sOut = "";

            // The first pass only sizes the byte array, so that the second pass can fill it by
            // index.
            int nBytesLength = 0;
            int nValuesLenght = 0;

            for (int a = 0; a < values.Length; a++) 
            {
                byte[] valuebytes = enc.GetBytes(values[a]);
                //2 pour le 00 de fin de ligne
                nBytesLength += valuebytes.Length;
                nBytesLength += 2;
            }

            // 2 pour le 00 de fin de multistring
            nBytesLength += 2;
            int a2 = 0;
            byte[] bytes = new byte[nBytesLength];

            for (int a = 0; a < values.Length; a++)
            {
                byte[] valuebytes = enc.GetBytes(values[a]);

                for (int a1 = 0; a1 < valuebytes.Length; a1++)
                {
                    bytes[a2] = valuebytes[a1];
                    a2++;
                }

                //2 pour le 00 de fin de ligne
                bytes[a2] = 0;
                a2++;

                bytes[a2] = 0;
                a2++;
            }

            bytes[a2] = 0;
            a2++;
            bytes[a2] = 0;
            a2++;

            int a3 = 0;

            string sTemp = "";

            sOut = "\"" + EscapeName(sName) + "\"=hex(7):";

            // Bytes are appended as "xx," while the line is shorter than 77 characters, so a line
            // can reach 79. Every line but the last ends with a backslash continuation, and each
            // later line starts with two spaces, which leaves room for 25 bytes per continuation
            // line.
            while (a3 < bytes.Length)
            {
                while (sOut.Length < 77 && a3 < bytes.Length)
                {
                    sTemp = String.Format("{0:x2}", bytes[a3]);
                    a3++;

                    // The last byte gets no trailing comma.
                    if (a3 == bytes.Length)
                    {
                        sOut += sTemp;
                    }
                    else
                    {
                        sOut += sTemp + ",";
                    }
                }

                if (a3 == bytes.Length)
                {
                    sb.Append(sOut + "\r\n");
                }
                else
                {
                    sb.Append(sOut + "\\\r\n");
                }

                sOut = "  ";
            }

            return sb.ToString();
        }


        /// <summary>
        /// Uses the same wrapping as FormatMultiStringData, but with the hex: prefix and the raw
        /// bytes; an empty array gives the name and hex: alone on one line.
        /// </summary>
        static private string FormatBinaryData(string sValue, byte[] arr) 
        {
            StringBuilder sb = new StringBuilder();

            string sOut = "";
            int nIndex = 0;
            string sTemp = "";

            sOut = "\"" + EscapeName(sValue) + "\"=hex:";

            if (arr.Length == 0)
            {
                return sOut + "\r\n";
            }

            while (nIndex < arr.Length) 
            {
                while (sOut.Length < 77 && nIndex < arr.Length) 
                {
                    sTemp = String.Format("{0:x2}", arr[nIndex]);
                    nIndex++;

                    if (nIndex == arr.Length)
                    {
                        sOut += sTemp;
                    }
                    else 
                    {
                        sOut += sTemp + ",";
                    }
                }

                if (nIndex == arr.Length)
                {
                    sb.Append(sOut + "\r\n");
                }
                else
                {
                    sb.Append(sOut + "\\\r\n");
                }

                sOut = "  ";
            }

            return sb.ToString();


        }
    }
}
