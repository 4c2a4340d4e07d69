/*
 * Writes objects to XML files with XmlSerializer and reads them back. The two Freeze overloads
 * differ only in where the serialized type comes from: the object's runtime type or a type the
 * caller passes. Each logs the file name, writes the file, and returns true on success or false
 * after logging any exception. Thaw deserializes a file into the given type and logs unknown nodes
 * and attributes without stopping. It returns null on any failure, and relative file names resolve
 * against the current working directory.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Retina.Core.Logging;
using System.Diagnostics;
using System.Xml.Schema;

namespace Retina.Core.Utilities
{
    public sealed class XMLFreeze
    {
        /// <summary>
        /// The private constructor blocks instances, since every member is static.
        /// </summary>
        private XMLFreeze() { }

        /// <summary>
        /// Thaw/freeze will occur to/from the current working dir
        /// unless a path is specified.
        /// </summary>

        // Some useful information on xmlserializer and namespaces
        // http://msdn.microsoft.com/en-us/library/418dz344.aspx
        // http://msdn.microsoft.com/en-us/library/system.xml.serialization.xmlserializernamespaces.aspx
        public static bool Freeze(string Filename, object objtofreeze, XmlSerializerNamespaces namespaces,string defaultNamespace)
        {
            Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Verbose, 0, string.Format("XMLFreeze:Freeze:1: {0}", Filename));
            try
            {
                // A null objtofreeze throws here, and the general catch below turns that into a
                // logged error and a false return. defaultNamespace applies to elements that
                // declare no namespace of their own.
                XmlSerializer serializer = new XmlSerializer(objtofreeze.GetType(),defaultNamespace);
                // StreamWriter creates the file or overwrites an existing one. A missing directory
                // or denied access is caught below as a general exception.
                using (TextWriter writer = new StreamWriter(Filename))
                {
                    // When namespaces is null, the serializer writes its default xsi and xsd
                    // namespace declarations on the root element.
                    if (namespaces != null)
                        serializer.Serialize(writer, objtofreeze,namespaces);
                    else
                        serializer.Serialize(writer, objtofreeze);

                }
                return true;
            }
            catch (FileNotFoundException )
            {
                Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, string.Format("XMLFreeze:Freeze: {0} Not Found", Filename)); 
            }
            catch (Exception e)
            {
                Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
            return false;
        }

        /// <summary>
        /// The serializer is built for t rather than for the object's runtime type. If the object
        /// is a type this serializer cannot write, Serialize throws and the method returns false.
        /// </summary>
        public static bool Freeze(string Filename, object objtofreeze, Type t, XmlSerializerNamespaces namespaces, string defaultNamespace)
        {
            Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Verbose, 0, string.Format("XMLFreeze:Freeze:2: {0}", Filename));
            try
            {
                XmlSerializer serializer = new XmlSerializer(t,defaultNamespace);
                using (TextWriter writer = new StreamWriter(Filename))
                {
                    if (namespaces != null)
                        serializer.Serialize(writer, objtofreeze, namespaces);
                    else
                        serializer.Serialize(writer, objtofreeze);

                }
                return true;
            }
            catch (FileNotFoundException )
            {
                Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, string.Format("XMLFreeze:Freeze: {0} Not Found", Filename)); 
            }
            catch (Exception e)
            {
                Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Unknown elements are logged at Error level, but deserialization goes on and leaves their
        /// data out of the result.
        /// </summary>
        static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, "Unknown Node:" + e.Name + "\t" + e.Text);
        }

        /// <summary>
        /// Same as for nodes: the unknown attribute's name and value are logged and it is skipped.
        /// </summary>
        static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            System.Xml.XmlAttribute attr = e.Attr;
            Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, "Unknown attribute " + attr.Name + "='" + attr.Value + "'");
        }

        /// <summary>
        /// Thaw/freeze will occur to/from the current working dir
        /// unless a path is specified.
        /// </summary>
        public static Object Thaw(string Filename, Type objtype)
        {
            Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Verbose, 0, string.Format("XMLFreeze:Thaw:2: {0}", Filename));
            object obj = null;
            try
            {
                // Unlike Freeze, no default namespace is passed, so the file's elements must match
                // the namespaces the type's own attributes declare.
                XmlSerializer serializer = new XmlSerializer(objtype);
                                                   
                serializer.UnknownNode +=new XmlNodeEventHandler(serializer_UnknownNode);
                serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);

                // FileMode.Open throws FileNotFoundException when the file is missing, which the
                // first catch logs as "Not Found".
                using (FileStream fs = new FileStream(Filename ,FileMode.Open, FileAccess.Read))
                {
                    obj = serializer.Deserialize(fs);
                }

            }
            catch (FileNotFoundException )
            {
                Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, string.Format("XMLFreeze:Thaw: {0} Not Found", Filename)); 
            }
            catch (Exception e)
            {
                Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
            // obj stays null after any failure, so callers must check for null before casting.
            return obj;
        }
    }
}
