namespace Retina.Core.enums
{
    /// <summary>
    /// Values match what the product enumerator returns
    /// </summary>
    public enum ProductCode
    {
        /// <summary>
        /// Codes are fixed numbers, so renumbering breaks the match with the enumerator. 110 and
        /// 112 have no member.
        /// </summary>
        None = 0,
        Retina = 101,
        Iris = 102,
        SecureIIS = 103,
        EventsServer = 104,
        EventsManager = 105,
        RetinaRemote = 106,
        Blink = 107,
        BlinkServer = 108,
        UpdateServer = 109,
        BlinkPersonal = 111,
        Appliance1505 = 113,
        Appliance651 = 114,
        RetinaWeb = 115
    }
    /// <summary>
    /// Values match what the service control manager enumerator returns.
    /// While the service returns an unmanaged wrapped version of this, it can also
    /// return managed versions of the retina state, thus requring this DataContract.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum RetinaEngineStatus
    {
        /// <summary>
        /// Values 1 to 7 follow the Windows service current-state codes from Stopped through
        /// Paused. Values 0, 8 and -1 fall outside that set.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        UnknownError = 0,
        [System.Runtime.Serialization.EnumMember]
        Stopped = 1,
        [System.Runtime.Serialization.EnumMember]
        StartPending = 2,
        [System.Runtime.Serialization.EnumMember]
        StopPending = 3,
        [System.Runtime.Serialization.EnumMember]
        Running = 4,
        [System.Runtime.Serialization.EnumMember]
        ContinuePending = 5,
        [System.Runtime.Serialization.EnumMember]
        PausePending = 6,
        [System.Runtime.Serialization.EnumMember]
        Paused = 7,
        [System.Runtime.Serialization.EnumMember]
        Restricted = 8,
        /// <summary>
        /// Distinct from UnknownError. The default value of this enum is UnknownError (0), not
        /// Unknown.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown = -1
    }

    /// <summary>
    /// DataContract enums serialize by member name, so renaming a member breaks peers. The numbers
    /// are implicit: 0, 1 and 2.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum LicenseState
    {
        [System.Runtime.Serialization.EnumMember]
        NotLicensed = 0,
        [System.Runtime.Serialization.EnumMember]
        Licensed,
        [System.Runtime.Serialization.EnumMember]
        Unknown
    }

    public enum LicenseMeterType
    {
        None = 0,
        Days = 1,  // correstponds to the values in eLicenseMetertype
        Runs = 2
    }

}
/*
 * pelsaTro.REM.CoreService.REMConfig.Licensing is replicated here but since we do not have solutions for different c# namespaces
 * for particular files, it is necessary to have the first part be contningeous with this solution like so:
 * 
 * ./retina/5.0/retina_main/core/retina_core
 */
namespace pelsaTro.REM.CoreService.REMConfig.Licensing
{
    /// <summary>
    /// Codes group by range: 2xx success, 4xx generation, 5xx term code, 6xx connection and web,
    /// 650 internal, 700 restart. LIC_TERM_CODE_OK is 201 and sits in the success range.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum LicenseResult
    {
        //legacy message codes
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_SUCCESS = 200,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_EXTRA_LIC = 202,

        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_SN_DISABLED = 400,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_SN_NOT_EXISTENT = 401,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_SN_CORRUPT = 402,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_WRONG_PRODUCT = 403,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_NO_TRIES_LEFT = 404,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_SN_USED = 405,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_SN_EXPIRED = 406,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_WRONG_DATA = 407,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_LIC_NOT_FOUND = 408,
        [System.Runtime.Serialization.EnumMember]
        LIC_GEN_UPGRADE_ONLY = 409,

        [System.Runtime.Serialization.EnumMember]
        LIC_TERM_CODE_OK = 201,
        [System.Runtime.Serialization.EnumMember]
        LIC_TERM_CODE_INVALID = 500,
        [System.Runtime.Serialization.EnumMember]
        LIC_TERM_CODE_USED = 501,
        [System.Runtime.Serialization.EnumMember]
        LIC_TERM_CODE_WRONG_PROD = 502,
        [System.Runtime.Serialization.EnumMember]
        LIC_TERM_CODE_DENIED = 503,
        [System.Runtime.Serialization.EnumMember]
        LIC_TERM_CODE_WRONG_MACHINE = 504,

        //initial LPS106 codes
        [System.Runtime.Serialization.EnumMember]
        LIC_ERROR = 600,
        [System.Runtime.Serialization.EnumMember]
        LIC_FAILED_CONNECT = 601,
        [System.Runtime.Serialization.EnumMember]
        LIC_FAILED_NO_INTERNET = 602,
        [System.Runtime.Serialization.EnumMember]
        LIC_WEB_ERROR = 603,
        [System.Runtime.Serialization.EnumMember]
        LIC_WEB_NOT_READY = 604,

        //stand-alone codes
        [System.Runtime.Serialization.EnumMember]
        LIC_INTERNAL_ERROR = 650,

        //legacy again
        [System.Runtime.Serialization.EnumMember]
        LIC_NEW_SN_RESTART = 700
    }
}

namespace pelsaTro.Retina.Core
{
    /// <summary>
    /// Implicit values run from 0 to 9, Config through BasePath. Inserting a member shifts every
    /// later number.
    /// </summary>
    public enum eRegistryPath
    {
        Config,
        Data,
        Groups,
        Jobs,
        Logs,
        Output,
        Requests,
        Root,
        ScanRequests,
        BasePath
    }

    /// <summary>
    /// Implicit values are Audit=0, Address=1 and Port=2.
    /// </summary>
    public enum eGroupFile
    {
        Audit, Address, Port
    }
}
