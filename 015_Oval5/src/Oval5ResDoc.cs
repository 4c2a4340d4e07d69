using System;
using System.Xml.Serialization;

using pelsaTro.Common;
using global::Common;
using global::Common.Target;

using Oval5.Results;

namespace Oval5
{
    /// <summary>
    /// Wraps one results file. Save writes o_res back to fileName.
    /// </summary>
    public class Oval5ResDoc : IeEyeDoc
    {
        public oval_results o_res;
        private String fileName;

        /** Sets the filename (only) for this file, to be used when calling the
         * save method.
         */
        public void SetFilename(String s)
        {
            fileName = s;
        }

        /** Creates a results document for the given file name.
         */
        public Oval5ResDoc(String filename)
        {
            fileName = filename;
        }

        /// <summary>
        /// Gets the file name
        /// </summary>
        public String FileName
        {
            get
            {
                return fileName;
            }
        }

        /// <summary>
        /// Load a results XML resource.
        /// </summary>
        /// <param name="t">The target which will process the resource.</param>
        public Boolean load(Target t)
        {
            try
            {
                // Succeeds only when reading yields a non-null object. Exceptions are logged and
                // give false.
                o_res = (oval_results)XMLFreeze.Thaw(fileName, typeof(oval_results));
                if (o_res != null)
                    return true;
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Process the OVAL results XML resource.
        /// </summary>
        /// <param name="t">The target which will process the resource.</param>
        public Boolean Process(Target t)
        {
            // There is nothing to evaluate in a results document, so this always reports success.
            return true;
        }

        /// <summary>
        /// Saves any changes to the XML resource.
        /// </summary>
        public Boolean Save()
        {
            try
            {
                // These prefix-to-namespace pairs are declared for the written document, so
                // elements from these schemas appear under these prefixes.
                XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
                xsn.Add("ind-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent");
                xsn.Add("oval", "http://oval.mitre.org/XMLSchema/oval-common-5");
                xsn.Add("oval-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5");
                xsn.Add("oval-sc", "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5");
                xsn.Add("win-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows");
                xsn.Add("linux-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux");

                return XMLFreeze.Freeze(fileName, o_res, xsn, "http://oval.mitre.org/XMLSchema/oval-results-5");
            }
            catch (Exception n)
            {
                Log.writeline(1, 1, n.ToString());
            }
            return false;
        }

        /// <summary>
        /// Create a blank oval_results structure for oval result document.
        /// Note that fileName is untouched, which means it is possible for us to save the
        /// resulting document to its original file.
        /// </summary>
        public Boolean Create()
        {
            // Replaces any loaded results and keeps fileName.
            o_res = new oval_results();

            return true;
        }
    }

}
