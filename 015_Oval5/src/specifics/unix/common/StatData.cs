namespace Oval5.specifics.unix.common
{
    using System;
    using System.Diagnostics;
    using global::Common.Target;
    using pelsaTro.Common;

    /// <summary>
    /// File metadata parsed from one line of stat output, with the mode held as the raw Unix
    /// st_mode value.
    /// </summary>
    public class StatData
    {
        /// <summary>
        /// File type values occupy the bits above the permission bits. For example, S_IFDIR 0x4000
        /// is octal 040000.
        /// </summary>
        public const UInt32 S_IFIFO  = 0x1000;    // fifo
        public const UInt32 S_IFCHR  = 0x2000;    // character
        public const UInt32 S_IFDIR  = 0x4000;    // directory
        public const UInt32 S_IFBLK  = 0x6000;    // block
        public const UInt32 S_IFREG  = 0x8000;    // regular
        public const UInt32 S_IFLNK  = 0xa000;    // symbolic link
        public const UInt32 S_IFSOCK = 0xc000;    // socket

        public const UInt32 S_ISUID  = 0x800;    // Set UID on execution
        public const UInt32 S_ISGID  = 0x400;    // Set GID on execution
        public const UInt32 S_ISVTX  = 0x200;    // Sticky bit

        public const UInt32 S_IRUSR  = 0x100;    // read permission for owner
        public const UInt32 S_IWUSR  = 0x80;     // write permission for owner
        public const UInt32 S_IXUSR  = 0x40;     // execute/search for owner
        public const UInt32 S_IRGRP  = 0x20;     // read permission for group
        public const UInt32 S_IWGRP  = 0x10;     // write permission for group
        public const UInt32 S_IXGRP  = 0x8;      // execute/search for group
        public const UInt32 S_IROTH  = 0x4;      // read permission for others
        public const UInt32 S_IWOTH  = 0x2;      // write permission for others
        public const UInt32 S_IXOTH  = 0x1;      // execute/search for others

        // Some special properties.
        public const UInt32 S_CACHED = 0x80000000;  // A cached entry.

        private UInt32 m_mode;
        private Int32 m_uid;
        private Int32 m_gid;
        private Int32 m_accessTime;
        private Int32 m_inodeChangeTime;
        private Int32 m_modifiedTime;
        private Int32 m_size;

        public StatData()
        {
            m_mode = 0;
            m_uid = 0;
            m_gid = 0;
            m_accessTime = 0;
            m_inodeChangeTime = 0;
            m_modifiedTime = 0;
            m_size = 0;
        }

        /// <summary>
        /// Needs at least seven tokens from start. On failure it returns false, and any fields
        /// parsed before the failing token have already been overwritten.
        /// </summary>
        public bool Load(string[] tokens, int start)
        {
            //
            // Format of input is a list of:
            //     file_mode uid gid atime ctime mtime size
            // Where:
            //    file_mode is in hexadecimal.
            //    all other fields are numbers.
            //    start indicates where in the list tokens to start.
            //
            if (tokens.Length - start < 7)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "StatData.Load: Too few tokens.");
                return false;
            }
            try
            {
                // The mode arrives in hexadecimal. For example, "41ed" gives 0x41ED, which is
                // S_IFDIR plus 0x1ED, that is octal 0755 permissions.
                m_mode = Convert.ToUInt32(tokens[start], 16);
                // Values outside Int32 range, such as a size over 2147483647, throw
                // OverflowException and make Load return false.
                m_uid = Convert.ToInt32(tokens[start + 1]);
                m_gid = Convert.ToInt32(tokens[start + 2]);
                m_accessTime = Convert.ToInt32(tokens[start + 3]);
                m_inodeChangeTime = Convert.ToInt32(tokens[start + 4]);
                m_modifiedTime = Convert.ToInt32(tokens[start + 5]);
                m_size = Convert.ToInt32(tokens[start + 6]);
            }
            catch (Exception e)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "StatData.Load: Exception parsing tokens: " + e.ToString());
                return false;
            }
            return true;
        }

        public UInt32 Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        public Int32 Uid
        {
            get { return m_uid; }
            set { m_uid = value; }
        }

        public Int32 Gid
        {
            get { return m_gid; }
            set { m_gid = value; }
        }

        public Int32 AccessTime
        {
            get { return m_accessTime; }
            set { m_accessTime = value; }
        }

        public Int32 InodeChangeTime
        {
            get { return m_inodeChangeTime; }
            set { m_inodeChangeTime = value; }
        }

        public Int32 ModifiedTime
        {
            get { return m_modifiedTime; }
            set { m_modifiedTime = value; }
        }

        public Int32 Size
        {
            get { return m_size; }
            set { m_size = value; }
        }
    }
}
