/*
 * Defines the status and flag values used in agent message handling: CommandStatusCode is sent as
 * its integer value in command results, and eCleanFlags bits are parsed from the numeric Flags
 * element of a clean-job command.
 */
using System;
using System.Security.Cryptography;

namespace Retina.Core.Repository
{
    public enum CommandStatusCode : int
    {
        UNKNOWN = -1,
		Success = 0,
		GenericError = 999,
		NotInQueue = 1,
		JobExpired = 2,
		NoTargetsAdded = 3,
		BadFile = 4,
		BadCredential = 5,
		CommandFormatError = 6,
		PolicyFormatError = 7,
		ScanPolicyExpired = 8,
		ScanPolicyNotFound = 9,
		ScanPolicyGetError = 10,
		ScanPolicyCredNotFound = 11,
		ScanPolicyXccdfNoFound = 12,
		ScanPolicyNotInQueue = 13,
		ScanPolicyNoTargetsAdded = 14,
    }
    
    public enum EngineStatus : int
    {
        Idle,
        Running
    }

    public enum QueueStatus : int
    {
        QUEUE_UNKNOWN = 0,
	    QUEUE_WAIT = 1,
	    QUEUE_ACTIVE = 2,
	    QUEUE_DONE = 3,
	    QUEUE_PAUSE_WAIT = 4,
	    QUEUE_PAUSE_ACTIVE = 5,
	    QUEUE_ABORT_ACTIVE = 6
    }

    public enum MessageProcessStatusCode : int
    {
        Success = 0,
        Failed = -1,
    }

    /// <summary>
    /// Bit flags, so values combine: 12 means LOGS | JOBS, and 15 sets all four.
    /// </summary>
    [Flags]
    public enum eCleanFlags : int {
        None = 0,
        QUEUE = 0x01,
        SCHEDULE = 0x02,
        LOGS = 0x04,
        JOBS = 0x08
    }



}
