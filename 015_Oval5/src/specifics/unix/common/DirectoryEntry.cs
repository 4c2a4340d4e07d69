/*
 * Builds an in-memory tree of a Unix target's directories from one remote find run. Load writes
 * stat output for each directory to a remote temporary file and fetches it with FileFinder. It
 * parses each line into a StatData, skips the /proc, /dev and /sys trees, and caches each kept
 * path on the target. Each kept path is then linked into a first-child/next-peer tree by comparing
 * slash counts against a stack of ancestors. Once the temporary file name is known, a remove
 * command runs after both retrieval and parsing, and null is returned when a step fails or the
 * listing breaks the expected order.
 */
namespace Oval5.specifics.unix.common
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using global::Common.Target;
    using pelsaTro.Common;

    /// <summary>
    /// Each node holds one directory's full path and stat data; its children form a singly linked
    /// list that starts at FirstChild and is chained through NextPeer.
    /// </summary>
    public class DirectoryEntry
    {
        private string m_name;
        private StatData m_stat_data;
        private DirectoryEntry m_first_child;
        private DirectoryEntry m_next_peer;
        private DirectoryEntry m_parent;

        /// <summary>
        /// The constructor is private, so nodes are created only by Load.
        /// </summary>
        private DirectoryEntry(string name, StatData sd)
        {
            m_name = name;
            m_stat_data = sd;
            m_first_child = null;
            m_next_peer = null;
            m_parent = null;
        }

        public string Name
        {
            get { return m_name; }
        }

        public StatData Stats
        {
            get { return m_stat_data; }
        }

        public DirectoryEntry FirstChild
        {
            get { return m_first_child; }
        }

        public DirectoryEntry NextPeer
        {
            get { return m_next_peer; }
        }

        /// <summary>
        /// Returns the root node, or null if the command, retrieval or parse fails; a parse that
        /// stops early still leaves the paths read so far cached on the target.
        /// </summary>
        public static DirectoryEntry Load(UnixTarget ut)
        {
            DirectoryEntry result = null;
            string command, output, tfile;
            uint retval;

            // mktemp creates the temporary file from the template in the remote working directory,
            // and || exit 1 stops the command if that fails.
            command  = "OVALDIRS=`mktemp ovaldirs.XXXXXXXX` || exit 1; ";
            // find lists each directory before its contents, which the level logic below depends
            // on. stat errors go to /dev/null and find's output is redirected to the file, so the
            // echoed file name is the only standard output.
            command += "find / -type d -name \"*\" -exec ";
            // The format writes eight space-separated fields: path, raw mode in hex, uid, gid,
            // access time, change time, modify time and size.
            command += "stat --format \"%n %f %u %g %X %Z %Y %s\" '{}' ";
            command += "2>/dev/null \\; > $OVALDIRS; ";
            command += "echo $OVALDIRS";
            output = null;
            // 600 is passed as the timeout because this single command walks the whole file
            // system.
            retval = ut.SSH_Session.DoCommandWithTimeout(command, ut.SSH_Session.CommandMode, 600, ref output);
            if (retval != 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Command failed #1", ut.IP);
                return null;
            }
            tfile = output.Trim();
            if (tfile.Length == 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Command failed #2", ut.IP);
                return null;
            }
            // Do the retrieval
            output = null;
            FileFinder ff = new FileFinder(ut);
            // On retrieval failure the result stays null, but the cleanup at the end still runs.
            if (ff.Retrieve(tfile, ref output) == false)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Retrieve failed", ut.IP);
            }
            else
            {
                string path, dec;
                string[] tokens;
                StringReader sr;
                StatData sd;
                DirectoryEntry de, current;
                int current_level, level, i;
                Stack<DirectoryEntry> stack = new Stack<DirectoryEntry>();

                path = null;
                sd = null;
                de = null;

                // Parse the output
                current = null;
                current_level = 0;

                sr = new StringReader(output);
                while ((dec = sr.ReadLine()) != null)
                {
                    dec = dec.Trim();
                    if(dec.Length == 0)
                    {
                        continue;
                    }
                    tokens = dec.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Exactly eight tokens are required, so a path containing spaces produces more
                    // tokens and its line is skipped.
                    if(tokens.Length != 8)
                    {
                        continue;
                    }
                    path = tokens[0];
                    sd = new StatData();
                    // StatData.Load parses from index 1, reading the mode as hex and the rest as
                    // decimal integers; any parse failure skips the line.
                    if(sd.Load(tokens, 1) == false)
                    {
                        continue;
                    }

                    //
                    // This approach is primitive... but it works.
                    // It makes sure that only aprticular directories are cached:
                    //   The normal (non-virtual) directoris, including /tmp.
                    // 
                    if (path == "/proc")
                    {
                        continue;  // bail out.
                    }
                    if (path.StartsWith("/proc/") == true)
                    {
                        continue;  // bail out.
                    }
                    if (path == "/dev")
                    {
                        continue;  // bail out.
                    }
                    // Unlike the /proc/ and /sys/ tests, this prefix has no trailing slash, so any
                    // path starting with the characters /dev is skipped.
                    if (path.StartsWith("/dev") == true)
                    {
                        continue;  // bail out.
                    }
                    if (path == "/sys")
                    {
                        continue;  // bail out.
                    }
                    if (path.StartsWith("/sys/") == true)
                    {
                        continue;  // bail out.
                    }

                    // Entries are cached on the target as soon as they pass the filters, before
                    // their position in the tree is checked.
                    de = new DirectoryEntry(path, sd);

                    // And cache the internal entry.
                    ut.CachePath(path, sd);

                    //
                    // Determine the level of this entry.
                    // The level is simply the number of slashes, except for the root.
                    // 
                    level = 0;
                    // Level is the slash count, less one for a trailing slash: / is 0, /usr is 1
                    // and /usr/bin is 2.
                    for(i = 0; i < path.Length; i++)
                    {
                        if(path[i] == '/')
                        {
                            ++level;
                        }
                    }
                    if (path.EndsWith("/") == true)
                    {
                        --level;       // remove trailing entry.
                    }
                    // Equal level means a sibling of current; the first accepted line must be / at
                    // level 0, and it becomes the root.
                    if(current_level == level)
                    {   // peer entry
                        if (current == null)
                        {   // initial value
                            if (path != "/")
                            {
                                Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Expecting root directory, got {1} instead.", ut.IP, path);
                                result = null;
                                break;
                            }
                            result = de;
                            current = result;
                        }
                        else
                        {
                            current.m_next_peer = de;
                            current = de;
                        }
                    }
                    else if (level == current_level + 1)
                    {   // subdirectory of the current entry
                        if (result == null)
                        {
                            Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Unexpected directory #1: {1}.", ut.IP, path);
                            break;
                        }
                        // One level deeper means a child of current. The entry is appended to
                        // current's child list, current is pushed as an ancestor, and the new
                        // entry becomes current. Example: after / and then /usr, the stack holds /
                        // and current is /usr at level 1.
                        if(current.m_first_child == null)
                        {
                            current.m_first_child = de;
                        }
                        else
                        {
                            DirectoryEntry last = current.m_first_child;
                            while(last.m_next_peer != null)
                            {
                                last = last.m_next_peer;
                            }
                            last.m_next_peer = de;
                        }
                        stack.Push(current);
                        current = de;
                        current_level = level;
                    }
                    else if (level > current_level + 1)
                    {   // Unexpected situation.
                        // A jump of two or more levels cannot be placed because its parent is not
                        // the current entry, so the whole load fails.
                        Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Unexpected directory #2: {1}.", ut.IP, path);
                        result = null;
                        break;
                    }
                    else if(level < current_level)
                    {   // the entry maybe an upper-level entry, or something else.
                        if(result == null)
                        {
                            Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Unexpected directory #3: {1}.", ut.IP, path);
                            break;
                        }
                        // A shallower entry pops one ancestor per level climbed, and the last node
                        // popped gets the new entry as its next peer. Example: at /a/b/c with
                        // stack /, /a, /a/b, the entry /d pops /a/b and then /a, and /a.NextPeer
                        // becomes /d.
                        DirectoryEntry top = null;
                        while(level < current_level)
                        {
                            try
                            {
                                top = stack.Pop();
                                --current_level;
                            }
                            catch(Exception e)
                            {
                                //
                                // Reached the maximum level, something is wrong.
                                //
                                Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Bad stack exception processing: {1}: {2}.", ut.IP, path, e.ToString());
                                result = null;
                                break;
                            }
                        }
                        if(result == null)
                        {   // exception reached
                            break;
                        }
                        // Okay.
                        top.m_next_peer = de;
                        // The pops have already brought current_level down to the new entry's
                        // level, so the next line is compared against this entry.
                        current = de;
                    }
                }
            }
            // Clean up.
            command = "rm -f " + tfile;
            // The remove runs after success and after any parse or retrieval failure; a failed
            // remove is only logged and does not change the returned tree.
            output = null;
            retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out output);
            if (retval != 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "DirectoryEntry({0}): Cleanup failed", ut.IP);
            }
            return result;
        }
    }
}
