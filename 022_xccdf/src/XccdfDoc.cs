/*
 * Loads an XCCDF benchmark for a target, runs it, and writes the result back to XML. load takes
 * the benchmark from a shared cache keyed by file name, or thaws it from the file and caches it.
 * It then works on a copy and applies the profile whose id matches the target's profile name.
 * Process needs a benchmark from load or Create: it adds a test result, fills it from the target
 * and the benchmark title, and records the score the benchmark returns. Save freezes the current
 * benchmark to the file name, which SetFilename can change first.
 */
namespace xccdf
{
    using pelsaTro.Common;
    using System;
    using System.Xml.Serialization;

    public class XccdfDoc : IeEyeDoc
    {
        /// <summary>
        /// Null until Create or a successful load; Process returns false while it is null.
        /// </summary>
        public Benchmark bm;
        private string fileName;

        public XccdfDoc(string filename)
        {
            this.fileName = filename;
        }

        public bool Create()
        {
            this.bm = new Benchmark();
            return true;
        }
 
        /// <summary>
        /// Returns false if the benchmark is null or any step throws; the exception message is
        /// logged, not rethrown.
        /// </summary>
        public bool load(Target t)
        {
            Benchmark benchmark;
            Benchmark benchmark2;
            try
            {
                Log.writeline(4, 3, "Loading XCCDF File : " + this.fileName);
                // The cache holds the thawed benchmark before the target's profile is applied, so
                // each load applies this target's profile again; copies share the cached items.
                if (XCCDF_Cache.xccdfbms.ContainsKey(this.fileName))
                {
                    XCCDF_Cache.xccdfbms.TryGetValue(this.fileName, out benchmark);
                    Log.writeline(4, 3, "Loaded XCCDF File from Cache");
                    this.bm = benchmark.GetCopy();
                }
                else
                {
                    benchmark2 = (Benchmark)XMLFreeze.Thaw(this.fileName, typeof(Benchmark));
                    // The unprocessed benchmark is cached, so later loads of the same file skip
                    // the thaw.
                    XCCDF_Cache.xccdfbms.Add(this.fileName, benchmark2);
                    Log.writeline(4, 3, "Loaded XCCDF File from file");
                    // This loop only logs items that extend another item; it changes nothing.
                    foreach (ItemType type in XCCDF_Cache.xccdfItem.Values)
                    {
                        if (type.extends != null)
                        {
                            Log.writeline(
                                4,
                                5,
                                "Extend Processing " + type.id);
                        }
                    }
                    // Copies share the cached items, which the profile below changes in place.
                    this.bm = benchmark2.GetCopy();
                }
                if (this.bm == null)
                {
                    return false;
                }
                foreach (profileType type2 in this.bm.Profile)
                {
                    if (type2.extends != null)
                    {
                        Log.writeline(4, 4, "Extend Profile processing " + type2.id);
                    }
                    // Ids match by exact, case-sensitive comparison. If none match, or profileName
                    // is null, no profile is applied and load still returns true.
                    if (type2.id.Equals(t.profileName))
                    {
                        Log.writeline(4, 3, "Applying Profile " + type2.id);
                        type2.Process();
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                Log.writeline(1, 1, exception.Message);
            }
            return false;
        }

        public bool Process(Target t)
        {
            if (this.bm == null)
            {
                return false;
            }
            testResultType item = new testResultType();
            // Each call adds another result, so calling Process twice leaves two results in the
            // benchmark.
            this.bm.TestResult.Add(item);
            item.id = this.bm.id;
            item.start_time = DateTime.Now;
            item.test_system = "Retina";
            if (t.profileName != null)
            {
                item.profile = new xccdf.types.idrefType();
                item.profile.idref = t.profileName;
            }
            foreach (xccdf.types.textType type in this.bm.title)
            {
                item.title.Add(type);
            }
            item.target = t.IP;
            item.target_address = t.IP;
             
            Log.writeline(4, 4, "Added TestResult Item to output Benchmark");
            decimal num = this.bm.Process(t, item);
            scoreType type2 = new scoreType();
            type2.maximum = 100M;
            // The format keeps at least two integer digits and four decimals: 87.5 gives
            // "87.5000", 5 gives "05.0000", 100 gives "100.0000". Invariant culture keeps the
            // separator a period.
            type2.score = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:00.0000}", num);
            item.score.Add(type2);
            item.end_time = DateTime.Now;
            return true;
        }

        public bool Save()
        {
            try
            {
                // Writes to the current fileName, so after SetFilename the output goes to the new
                // path, not the source file.
                return XMLFreeze.Freeze(this.fileName, this.bm);
            }
            catch (Exception exception)
            {
                Log.writeline(1, 1, exception.Message);
            }
            return false;
        }

        public void SetFilename(string s)
        {
            this.fileName = s;
        }
    }
}
