/*
 * Wraps one XCCDF benchmark file for a target scan. load takes the benchmark from the process-wide
 * XCCDF_Cache when the file name is cached; otherwise it deserializes and caches it. It then works
 * on a GetCopy and applies any profile the target names. Process scores the benchmark tree and
 * appends a testResultType with times, host, platform specification and score. Save serializes the
 * working benchmark back to the file name. load or Create must come before Process or Save, which
 * rely on _benchmark being set.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using Common.Target;
using xccdf.types;

namespace xccdf
{
    public class XccdfDoc : IeEyeDoc
    {
        private string _fileName;
        public Benchmark _benchmark;

        public void SetFilename(string s)
        {
            _fileName = s;
        }

        public XccdfDoc(string filename)
        {
            _fileName = filename;
        }

        public XccdfDoc(string filename, Benchmark benchmark)
        {
            _fileName = filename;
            _benchmark = benchmark;
        }

        public Benchmark bm
        {
            get
            {
                return _benchmark;
            }
        }

        public bool load(Target t)
        {
            Benchmark cachedBenchmark;
            try
            {
                Log.writeline(4, 3, "Loading XCCDF File : " + _fileName);
                // Deserializes only when no benchmark was supplied through the constructor and the
                // file name is not yet cached.
                if (_benchmark == null && !XCCDF_Cache.xccdfbms.ContainsKey(_fileName))
                {
                    _benchmark = (Benchmark)XMLFreeze.Thaw(_fileName, typeof(Benchmark));
                }
                // A cache hit wins even over a benchmark passed to the constructor, which is then
                // replaced by a copy of the cached one.
                if (XCCDF_Cache.xccdfbms.ContainsKey(_fileName))
                {
                    XCCDF_Cache.xccdfbms.TryGetValue(_fileName, out cachedBenchmark);
                    Log.writeline(4, 3, "Loaded XCCDF File from Cache");
                    _benchmark = cachedBenchmark.GetCopy();
                }
                else if (_benchmark != null)
                {
                    // Only a freshly deserialized or constructor-supplied benchmark reaches this
                    // point, and it is cached under the file name before any profile runs.
                    XCCDF_Cache.xccdfbms.Add(_fileName, _benchmark);
                    Log.writeline(4, 3, "Loaded XCCDF File from file");
                    // Process Extends
                    foreach (ItemType it in XCCDF_Cache.xccdfItem.Values)
                    {
                        if (it.extends != null)
                        {
                            Log.writeline(4, 5, "Extend Processing " + it.id);

                        }
                    }
                    //alows removing items from benchmark without it hanging around between loads
                    _benchmark = _benchmark.GetCopy();
                }
                if (_benchmark != null)
                {
                    // Process Profile: each load applies this target's profile, also on a cache hit
                    foreach (profileType p in _benchmark.Profile)
                    {
                        if (p.extends != null)
                        {
                            Log.writeline(4, 4, "Extend Profile processing " + p.id);
                        }
                        // A profile matches when its id, or the text of its first title, equals
                        // the target's profile name. Every matching profile is processed, in list
                        // order.
                        if (p.id.Equals(t.profileName) || p.title[0].text.Equals(t.profileName))
                        {
                            Log.writeline(4, 3, "Applying Profile " + p.id);
                            p.Process(t);
                        }
                    }
                    // Returns true whenever a benchmark is present, even if no profile matched.
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any exception, such as unreadable XML, is logged and load returns false.
                Log.writeline(1, 1, e.ToString());
            }
            return false;
        }

        public bool Process(Target t)
        {
            // Check to see if we have a benchmark
            if (_benchmark == null)
            {
                return false;
            }

            // Generate TestResult to hold Benchmark Run
            testResultType testResult = new testResultType();
            // Each call appends a new result, so processing the same document twice leaves two
            // results in the benchmark.
            _benchmark.TestResult.Add(testResult);
            testResult.id = _benchmark.id;
            testResult.start_time = DateTime.Now;
            testResult.test_system = "Retina";
            if (t.profileName != null)
            {
                testResult.profile = new xccdf.types.idrefType();
                testResult.profile.idref = t.profileName;
            }

            // Set Platform specification from cpe dictionary file
            _benchmark.ps = getCPE(t);

            // Resent Benchmark Title to TestResult Title
            foreach (xccdf.types.textType txt in _benchmark.title)
            {
                testResult.title.Add(txt);
            }

            // Set the technical basis informaion
            testResult.target = getHostName(t.IP);
            testResult.target_address = t.IP;
            // Stored on the target before the tree is scored, because item checks such as
            // checkPlatformOld read t.systemInfo.
            t.systemInfo = Oval5.sc.sc_sytem_infoType.GetSystemInfo(t);

            Log.writeline(4, 4, "Added TestResult Item to output Benchmark");

            // Process Benchmark Item Tree and get Score.
            decimal score = _benchmark.Process(t, testResult);

            scoreType testResultScore = new scoreType();
            testResultScore.maximum = 100;
            // Formatted with invariant culture, two integer digits and four decimals: 87.5 becomes
            // 87.5000 and 5 becomes 05.0000.
            testResultScore.score = score.ToString("00.0000", System.Globalization.CultureInfo.InvariantCulture);
            testResult.score.Add(testResultScore);
            testResult.end_time = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Reverse-resolves the address through DNS and falls back to the IP text when a socket
        /// error occurs. Other exceptions reach the caller.
        /// </summary>
        private static string getHostName(string IP)
        {
            try
            {
                System.Net.IPHostEntry e = System.Net.Dns.GetHostEntry(IP);
                if (e != null)
                {
                    return e.HostName;
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                Log.writeline(3, 1, string.Format("Socket error resolving hostname for {0}. {1}", IP, e.Message));
            }
            return IP;
        }

        /// <summary>
        /// Builds a one-platform specification with id 1, titled from getCPETitle. Its single
        /// non-negated AND test refers to the benchmark's first platform; when there are no
        /// platforms, the reference name stays unset.
        /// </summary>
        private xccdf.cpe2.platformspecification getCPE(Target t) {

            xccdf.cpe2.textType[] txt = new xccdf.cpe2.textType[1];
            xccdf.cpe2.PlatformType[] ps = new xccdf.cpe2.PlatformType[1];
            xccdf.cpe2.FactRefType[] fref = new xccdf.cpe2.FactRefType[1];


            xccdf.cpe2.textType t1 = new xccdf.cpe2.textType();
            t1.Value = getCPETitle(t);
            txt[0] = t1;

            xccdf.cpe2.PlatformType p1 = new xccdf.cpe2.PlatformType();
            p1.id = "1";
            p1.title = txt;
            ps[0] = p1;

            xccdf.cpe2.FactRefType fr1 = new xccdf.cpe2.FactRefType();
            if (_benchmark.platform != null && _benchmark.platform.Count > 0)
            {
                fr1.name = _benchmark.platform[0].idref;
            }
            fref[0] = fr1;

            xccdf.cpe2.LogicalTestType lt1 = new xccdf.cpe2.LogicalTestType();
            lt1.cpeoperator = xccdf.cpe2.OperatorEnumeration.AND;
            lt1.negate = false;
            lt1.factref = fref;
            p1.logicaltest = lt1;

            xccdf.cpe2.platformspecification sps = new xccdf.cpe2.platformspecification();
            sps.platform = ps;
            return sps;
        }



        private string getCPETitle(Target t)
        {
            // Stays empty when no dictionary file or matching item is found, or when any step
            // throws, since the catch only logs.
            string result = "";
            string fileLocation = "";

            try
            {
                string dir = System.IO.Path.GetDirectoryName(t.docPath);
                string[] files = System.IO.Directory.GetFiles(dir);
                foreach (string s in files)
                {
                    // Tests the lowercased full path returned by GetFiles. When several files
                    // match, the last one listed is used.
                    if (s.ToLower().Contains("cpe-dictionary"))
                    {
                        fileLocation = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(t.docPath), s);
                    }
                }


                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // A null resolver stops the load from fetching external DTDs or entities that the
                // dictionary file refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(fileLocation);
                System.Xml.XPath.XPathNavigator nav = xmlDoc.CreateNavigator();

                System.Xml.XmlNamespaceManager manager = new System.Xml.XmlNamespaceManager(nav.NameTable);
                manager.AddNamespace("", "");
                manager.AddNamespace("cpe", "http://cpe.mitre.org/dictionary/2.0");
                string platformName = _benchmark.platform[0].idref;

                // Finds the title of the cpe-item whose name attribute equals the first platform
                // id, with the cpe prefix bound to the dictionary namespace.
                System.Xml.XmlNode node = xmlDoc.SelectSingleNode("cpe:cpe-list/cpe:cpe-item[@name='" + platformName + "']/cpe:title", manager);
                if (node != null)
                {
                    result = node.InnerText;
                }
            }
            catch (Exception e)
            {
                Log.writeline(Log.LogArea.Reporter, System.Diagnostics.TraceLevel.Verbose, e.ToString());
            }

            return result;
        }

      
        /// <summary>
        /// Replaces any current benchmark with an empty one; nothing is read from disk or cached.
        /// </summary>
        public bool Create()
        {
            _benchmark = new Benchmark();
            return true;
        }

        public bool Save()
        {
            try
            {
                // Writes the working benchmark, including profile changes and test results from
                // this load, to the file name.
                if (XMLFreeze.Freeze(_fileName, _benchmark)) return true;
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.ToString());
            }
            return false;
        }
    }
}
