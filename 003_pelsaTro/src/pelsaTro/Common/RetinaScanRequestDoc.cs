/*
 * Reads a scan request from the named file into the public rsr field, then calls ProcessCreds and
 * BuildAddrList on it, in that order.
 */
using System;

namespace pelsaTro.Common
{
    public class RetinaScanRequestDoc
    {
        public RetinaScanRequestDoc(string filename)
        { fileName = filename; }

        private string fileName;

        public void SetFilename(string s)
        { fileName = s; }

        public RetinaScanRequest rsr;

        /// <summary>
        /// Logs the message and returns false if reading or either step throws; rsr may then hold a
        /// request whose later steps did not run.
        /// </summary>
        public bool load()
        {
            try
            {
                Log.writeline(Log.LogArea.LogEngine, Log.LogLevel.Info, "Loading Retina Scan Request File : " + fileName);
                rsr = (RetinaScanRequest)XMLFreeze.Thaw(fileName, typeof(RetinaScanRequest));
                Log.writeline(Log.LogArea.LogEngine, Log.LogLevel.Info, "Loading Complete - " + rsr.job);
                rsr.ProcessCreds();
                rsr.BuildAddrList();

                return true;
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.LogEngine, Log.LogLevel.Error, ex.Message);
            }

            return false;
        }


    }
}
