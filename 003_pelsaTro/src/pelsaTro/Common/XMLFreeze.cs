/*
 * Saves objects to XML files and loads them back with XmlSerializer. The Freeze overloads return
 * true on success or false after logging the caught exception, and Thaw returns the object or
 * null. The class has only static members.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace pelsaTro.Common
{
    public sealed class XMLFreeze
    {

        /// <summary>
        /// The private constructor prevents instances, so every member is used statically.
        /// </summary>
        private XMLFreeze() { }

        /// <summary>
        /// A shortcut that serializes with the runtime type, no extra namespaces and no default
        /// namespace.
        /// </summary>
        public static bool Freeze(string Filename, object objtofreeze)
        {
            return Freeze(Filename, objtofreeze, null, null);
        }

        public static bool Freeze(string Filename, object objtofreeze, XmlSerializerNamespaces namespaces, string defaultNamespace)
        {
            TextWriter writer = null;
            try
            {
                // The serializer is built from the object's runtime type, so a null object throws
                // here, which is logged and gives false.
                XmlSerializer serializer = new XmlSerializer(objtofreeze.GetType(), defaultNamespace);

                // StreamWriter creates the file or overwrites an existing one, and the writer is
                // closed before true is returned.
                writer = new StreamWriter(Filename);
                if (namespaces != null)
                {
                    serializer.Serialize(writer, objtofreeze, namespaces);
                }
                else
                {
                    serializer.Serialize(writer, objtofreeze);
                }
                writer.Close();
                return true;
            }
            catch (FileNotFoundException)
            {
                Log.writeline(Euler.Flog.LoggedLevel.Error, 5, "XMLFreeze:Freeze: " + Filename + "Not Found");
            }
            catch (Exception e)
            {
                Log.writeline(Euler.Flog.LoggedLevel.Critical, 1, e.ToString());
            }

            // After a caught failure, the writer is closed if it had been opened, which releases
            // the file handle before false is returned.
            if (writer != null)
            {
                writer.Close();
            }
            return false;
        }

        /// <summary>
        /// Works like the overload above, but the serializer is built from the supplied type t
        /// instead of the object's runtime type.
        /// </summary>
        public static bool Freeze(string Filename, object objtofreeze, System.Type t, XmlSerializerNamespaces namespaces, string defaultNamespace)
        {
            Log.writeline(Log.LogArea.LogEngine, System.Diagnostics.TraceLevel.Verbose, String.Format("Freezing filename {0}", Filename));
            TextWriter writer = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(t, defaultNamespace);

                writer = new StreamWriter(Filename);
                if (namespaces != null)
                {
                    serializer.Serialize(writer, objtofreeze, namespaces);
                }
                else
                {
                    serializer.Serialize(writer, objtofreeze);
                }
                writer.Close();
                return true;
            }
            catch (FileNotFoundException)
            {
                Log.writeline(Euler.Flog.LoggedLevel.Error, 4, "XMLFreeze:Freeze: "  + Filename + "Not Found");
            }
            catch (Exception e)
            {
                Log.writeline(Euler.Flog.LoggedLevel.Critical, 1, e.ToString());
            }

            if (writer !=null)
            {
                writer.Close();
            }
            return false;
        }

        /// <summary>
        /// Attached in Thaw so that unrecognised elements are logged instead of stopping
        /// deserialization.
        /// </summary>
        private static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            Log.writeline(Euler.Flog.LoggedLevel.Error, 5, "Unknown Node:" + e.Name + "\t" + e.Text);
        }

        private static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            XmlAttribute attr = e.Attr;
            Log.writeline(Euler.Flog.LoggedLevel.Error, 5, "Unknown attribute " + attr.Name + "='" + attr.Value + "'");
        }

        /// <summary>
        /// Returns the deserialized object, or null when the file is missing or reading fails;
        /// callers cast the result to objtype.
        /// </summary>
        public static object Thaw(string Filename, System.Type objtype)
        {
            Log.writeline(Log.LogArea.LogEngine, System.Diagnostics.TraceLevel.Verbose, String.Format("Thawing filename {0}", Filename));
            object obj = null;
            try
            {

                XmlSerializer serializer = new XmlSerializer(objtype);
                serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
                serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
                // DTDs are ignored and no resolver is set, so DTD references and external entities
                // in the file are not fetched.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (FileStream reader = new FileStream(Filename, FileMode.Open, FileAccess.Read))
                {
                    obj = serializer.Deserialize(XmlReader.Create(reader, settings));
                    reader.Close();
                }
            }
            catch (FileNotFoundException)
            {
                Log.writeline(Euler.Flog.LoggedLevel.Error, 5, "XMLFreeze:Thaw: " + Filename + "Not Found");
            }
            catch (Exception e)
            {
                Log.writeline(Euler.Flog.LoggedLevel.Critical, 1, e.ToString());
            }

            return obj;
        }
    }
}
