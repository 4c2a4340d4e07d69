using System;
using System.Runtime.Serialization;

namespace Retina.Core.Model
{
    /// <summary>
    /// There are no comments for JobStatusArchive in the schema.
    /// </summary>
    [DataContract]
    public class JobStatusArchive
    {
    	/// <summary>
        /// There are no comments for Property ID in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.Guid ID
    	{
            // The members repeat Job's primitive properties with the same names and types, plus
            // Note. There is no navigation property, so an archive row carries no JobStatusHistory
            // entries.
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property StartDateTime in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.DateTime> StartDateTime
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property StopDateTime in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.DateTime> StopDateTime
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobSource in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.String JobSource
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobName in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.String JobName
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobInstance in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.Guid> JobInstance
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property RTD in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.String RTD
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property RTDSetting in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.String RTDSetting
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobStatus in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.Int16> JobStatus
    	{
            // Stored as Int16 here and in Job, while eJobStatus is int-based. All its values, 0 to
            // 255, fit, but converting needs an explicit cast either way.
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobStatusComment in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.String JobStatusComment
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobTotalIP in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.Int32> JobTotalIP
    	{
            // JobTotalIP, JobCompletedIP and JobFoundIP may each be null. Anything derived from
            // them must handle null and a zero total.
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobCompletedIP in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.Int32> JobCompletedIP
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobFoundIP in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.Int32> JobFoundIP
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property LastUpdated in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.DateTime> LastUpdated
    	{
            // Nullable, unlike a required timestamp, so an archive row may carry no update time at
            // all.
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property Note in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.String Note
    	{
            get; set;
    	}
    
    }
}
