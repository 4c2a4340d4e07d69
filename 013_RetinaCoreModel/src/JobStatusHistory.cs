using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Retina.Core.Model
{
    /// <summary>
    /// There are no comments for JobStatusHistory in the schema.
    /// </summary>
    [DataContract]
    public class JobStatusHistory
    {

        #region Primitive Properties
    	/// <summary>
        /// There are no comments for Property JobStatus in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.Int16 JobStatus
    	{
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
        /// There are no comments for Property UpdateTime in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.DateTime> UpdateTime
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property CentralPolicyStatus in the schema.
        /// </summary>
    	[DataMember]
    	public virtual Nullable<System.Int16> CentralPolicyStatus
    	{
            get; set;
    	}
    
    	/// <summary>
        /// There are no comments for Property ID in the schema.
        /// </summary>
    	[DataMember]
    	public virtual System.Int64 ID
    	{
            // An Int64 key, while Job uses a Guid. Entries link to a job only through the JobStatu
            // reference.
            get; set;
    	}

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Assigning moves this entry from the old job's collection to the new one's. Assigning
        /// null detaches it, and assigning the same job again does nothing.
        /// </summary>
        public virtual Job JobStatu
        {
            get { return _jobStatu; }
            set
            {
                if (!ReferenceEquals(_jobStatu, value))
                {
                    var previousValue = _jobStatu;
                    // The field is updated before the fixup runs. When the old collection raises
                    // Remove, Job's handler then sees a different owner and leaves the link alone.
                    _jobStatu = value;
                    FixupJobStatu(previousValue);
                }
            }
        }
        private Job _jobStatu;

        #endregion
        #region Association Fixup
    
        private void FixupJobStatu(Job previousValue)
        {
            if (previousValue != null && previousValue.JobStatusHistories.Contains(this))
            {
                previousValue.JobStatusHistories.Remove(this);
            }
    
            if (JobStatu != null)
            {
                // The Contains check prevents a second entry when the collection is a plain
                // ICollection, which, unlike FixupCollection, does not drop duplicates.
                if (!JobStatu.JobStatusHistories.Contains(this))
                {
                    JobStatu.JobStatusHistories.Add(this);
                }
            }
        }

        #endregion

    }
}
