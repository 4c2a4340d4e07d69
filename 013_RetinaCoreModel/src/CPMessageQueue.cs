using System;
using System.Runtime.Serialization;

namespace Retina.Core.Model
{
    /// <summary>
    /// There are no comments for CPMessageQueue in the schema.
    /// </summary>
    [DataContract]
    public class CPMessageQueue
    {
    	/// <summary>
        /// There are no comments for Property MessageID in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.Guid MessageID
    	{
            // All members are virtual, so a derived type can override any of them; each one is
            // serialized through its DataMember attribute.
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property Message in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.String Message
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property CreateDate in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.DateTime CreateDate
    	{
            // CreateDate is not nullable, so it always has a value, and it reads DateTime.MinValue
            // if never set. SentDate below uses null to mean no send date.
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property Status in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.Int32 Status
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property SentDate in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.DateTime> SentDate
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property Attempts in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.Byte> Attempts
    	{
            // A byte holds 0 to 255. A count raised past 255 wraps to 0 when unchecked and throws
            // when checked. Null is distinct from zero.
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property Exception in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.String Exception
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property Priority in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.Byte Priority
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property MessageType in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.Byte MessageType
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property JobID in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.Guid> JobID
    	{
            // Nullable, so a message can exist with no job. The link to a job is only this Guid
            // and holds no Job reference.
            get; set;
    	}
    
    }
}
