namespace Retina.Core.Data.EF {
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class CoreEntities : global::System.Data.Objects.ObjectContext {
        
        private global::System.Data.Objects.ObjectSet<global::Retina.Core.Data.EF.CPMessageQueue> _CPMessageQueues;
        
        private global::System.Data.Objects.ObjectSet<global::Retina.Core.Data.EF.JobArchive> _JobArchives;
        
        private global::System.Data.Objects.ObjectSet<global::Retina.Core.Data.EF.JobHistory> _JobHistories;
        
        private global::System.Data.Objects.ObjectSet<global::Retina.Core.Data.EF.Job> _Jobs;
        
        /// <summary>
        /// Initializes a new CoreEntities object using the connection string found in the 'CoreEntities' section of the application configuration file.
        /// </summary>
        public CoreEntities() : 
                base("name=CoreEntities", "CoreEntities") {
        }
        
        /// <summary>
        /// Initialize a new CoreEntities object.
        /// </summary>
        public CoreEntities(string connectionString) : 
                base(connectionString, "CoreEntities") {
        }
        
        /// <summary>
        /// Initialize a new CoreEntities object.
        /// </summary>
        public CoreEntities(global::System.Data.EntityClient.EntityConnection connection) : 
                base(connection, "CoreEntities") {
        }

        public global::System.Data.Objects.ObjectSet<global::Retina.Core.Data.EF.CPMessageQueue> CPMessageQueues {
            get {
                if ((this._CPMessageQueues == null)) {
                    this._CPMessageQueues = base.CreateObjectSet<global::Retina.Core.Data.EF.CPMessageQueue>("CPMessageQueues");
                }
                return this._CPMessageQueues;
            }
        }
        
        public global::System.Data.Objects.ObjectSet<global::Retina.Core.Data.EF.JobArchive> JobArchives {
            get {
                if ((this._JobArchives == null)) {
                    this._JobArchives = base.CreateObjectSet<global::Retina.Core.Data.EF.JobArchive>("JobArchives");
                }
                return this._JobArchives;
            }
        }
        
        public global::System.Data.Objects.ObjectSet<global::Retina.Core.Data.EF.JobHistory> JobHistories {
            get {
                if ((this._JobHistories == null)) {
                    this._JobHistories = base.CreateObjectSet<global::Retina.Core.Data.EF.JobHistory>("JobHistories");
                }
                return this._JobHistories;
            }
        }
        
        public global::System.Data.Objects.ObjectSet<global::Retina.Core.Data.EF.Job> Jobs {
            get {
                if ((this._Jobs == null)) {
                    this._Jobs = base.CreateObjectSet<global::Retina.Core.Data.EF.Job>("Jobs");
                }
                return this._Jobs;
            }
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the CPMessageQueues EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToCPMessageQueues(global::Retina.Core.Data.EF.CPMessageQueue cPMessageQueue) {
            base.AddObject("CPMessageQueues", cPMessageQueue);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the JobArchives EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToJobArchives(global::Retina.Core.Data.EF.JobArchive jobArchive) {
            base.AddObject("JobArchives", jobArchive);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the JobHistories EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToJobHistories(global::Retina.Core.Data.EF.JobHistory jobHistory) {
            base.AddObject("JobHistories", jobHistory);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Jobs EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToJobs(global::Retina.Core.Data.EF.Job job) {
            base.AddObject("Jobs", job);
        }
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="CoreModel", Name="CPMessageQueue")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class CPMessageQueue : global::System.Data.Objects.DataClasses.EntityObject {
        
        private global::System.Guid _MessageID;
        
        private string _Message;
        
        private global::System.DateTime _CreateDate;
        
        private int _Status;
        
        private global::System.Nullable<global::System.DateTime> _SentDate;
        
        private global::System.Nullable<byte> _Attempts;
        
        private string _Exception;
        
        private byte _Priority;
        
        private byte _MessageType;
        
        private global::System.Nullable<global::System.Guid> _JobID;
        
        /// <summary>
        /// Create a new CPMessageQueue object.
        /// </summary>
        /// <param name="messageID">Initial value of the MessageID property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="status">Initial value of the Status property.</param>
        /// <param name="priority">Initial value of the Priority property.</param>
        /// <param name="messageType">Initial value of the MessageType property.</param>
        public static CPMessageQueue CreateCPMessageQueue(global::System.Guid messageID, global::System.DateTime createDate, int status, byte priority, byte messageType) {
            return new CPMessageQueue(){MessageID=messageID, CreateDate=createDate, Status=status, Priority=priority, MessageType=messageType};
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid MessageID {
            get {
                return this._MessageID;
            }
            set {
                if ((this._MessageID != value)) {
                    this.ReportPropertyChanging("MessageID");
                    this._MessageID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("MessageID");
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string Message {
            get {
                return this._Message;
            }
            set {
                this.ReportPropertyChanging("Message");
                this._Message = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Message");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime CreateDate {
            get {
                return this._CreateDate;
            }
            set {
                this.ReportPropertyChanging("CreateDate");
                this._CreateDate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CreateDate");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public int Status {
            get {
                return this._Status;
            }
            set {
                this.ReportPropertyChanging("Status");
                this._Status = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Status");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> SentDate {
            get {
                return this._SentDate;
            }
            set {
                this.ReportPropertyChanging("SentDate");
                this._SentDate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SentDate");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<byte> Attempts {
            get {
                return this._Attempts;
            }
            set {
                this.ReportPropertyChanging("Attempts");
                this._Attempts = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Attempts");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string Exception {
            get {
                return this._Exception;
            }
            set {
                this.ReportPropertyChanging("Exception");
                this._Exception = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Exception");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public byte Priority {
            get {
                return this._Priority;
            }
            set {
                this.ReportPropertyChanging("Priority");
                this._Priority = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Priority");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public byte MessageType {
            get {
                return this._MessageType;
            }
            set {
                this.ReportPropertyChanging("MessageType");
                this._MessageType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("MessageType");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.Guid> JobID {
            get {
                return this._JobID;
            }
            set {
                this.ReportPropertyChanging("JobID");
                this._JobID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobID");
            }
        }
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="CoreModel", Name="Job")]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::Retina.Core.Data.EF.JobVA))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::Retina.Core.Data.EF.JobSCAP))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class Job : global::System.Data.Objects.DataClasses.EntityObject {
        
        private global::System.Guid _ID;
        
        private global::System.Nullable<global::System.DateTime> _StartDateTime;
        
        private global::System.Nullable<global::System.DateTime> _StopDateTime;
        
        private string _JobSource;
        
        private string _JobName;
        
        private global::System.Nullable<global::System.Guid> _JobInstance;
        
        private global::System.Nullable<short> _JobStatus;
        
        private string _JobStatusComment;
        
        private global::System.Nullable<int> _JobTotalIP;
        
        private global::System.Nullable<int> _JobCompletedIP;
        
        private global::System.Nullable<int> _JobFoundIP;
        
        private global::System.Nullable<global::System.DateTime> _LastUpdated;
        
        /// <summary>
        /// Create a new Job object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        public static Job CreateJob(global::System.Guid id) {
            return new Job() {
                ID = id
            };
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid ID {
            get {
                return this._ID;
            }
            set {
                if ((this._ID != value)) {
                    this.ReportPropertyChanging("ID");
                    this._ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ID");
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> StartDateTime {
            get {
                return this._StartDateTime;
            }
            set {
                this.ReportPropertyChanging("StartDateTime");
                this._StartDateTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StartDateTime");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> StopDateTime {
            get {
                return this._StopDateTime;
            }
            set {
                this.ReportPropertyChanging("StopDateTime");
                this._StopDateTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StopDateTime");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string JobSource {
            get {
                return this._JobSource;
            }
            set {
                this.ReportPropertyChanging("JobSource");
                this._JobSource = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("JobSource");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string JobName {
            get {
                return this._JobName;
            }
            set {
                this.ReportPropertyChanging("JobName");
                this._JobName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("JobName");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.Guid> JobInstance {
            get {
                return this._JobInstance;
            }
            set {
                this.ReportPropertyChanging("JobInstance");
                this._JobInstance = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobInstance");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<short> JobStatus {
            get {
                return this._JobStatus;
            }
            set {
                this.ReportPropertyChanging("JobStatus");
                this._JobStatus = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobStatus");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string JobStatusComment {
            get {
                return this._JobStatusComment;
            }
            set {
                this.ReportPropertyChanging("JobStatusComment");
                this._JobStatusComment = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("JobStatusComment");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<int> JobTotalIP {
            get {
                return this._JobTotalIP;
            }
            set {
                this.ReportPropertyChanging("JobTotalIP");
                this._JobTotalIP = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobTotalIP");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<int> JobCompletedIP {
            get {
                return this._JobCompletedIP;
            }
            set {
                this.ReportPropertyChanging("JobCompletedIP");
                this._JobCompletedIP = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobCompletedIP");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<int> JobFoundIP {
            get {
                return this._JobFoundIP;
            }
            set {
                this.ReportPropertyChanging("JobFoundIP");
                this._JobFoundIP = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobFoundIP");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> LastUpdated {
            get {
                return this._LastUpdated;
            }
            set {
                this.ReportPropertyChanging("LastUpdated");
                this._LastUpdated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LastUpdated");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.SoapIgnore()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("CoreModel", "FK_JobStatusID", "JobHistory")]
        [global::System.Xml.Serialization.XmlIgnore()]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::Retina.Core.Data.EF.JobHistory> JobHistories {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<global::Retina.Core.Data.EF.JobHistory>("CoreModel.FK_JobStatusID", "JobHistory");
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<global::Retina.Core.Data.EF.JobHistory>("CoreModel.FK_JobStatusID", "JobHistory", value);
                }
            }
        }
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="CoreModel", Name="JobArchive")]
    public class JobArchive : global::System.Data.Objects.DataClasses.EntityObject {
        
        private global::System.Guid _ID;
        
        private global::System.Nullable<global::System.DateTime> _StartDateTime;
        
        private global::System.Nullable<global::System.DateTime> _StopDateTime;
        
        private string _JobSource;
        
        private string _JobName;
        
        private global::System.Nullable<global::System.Guid> _JobInstance;
        
        private string _RTD;
        
        private string _RTDSetting;
        
        private global::System.Nullable<short> _JobStatus;
        
        private string _JobStatusComment;
        
        private global::System.Nullable<int> _JobTotalIP;
        
        private global::System.Nullable<int> _JobCompletedIP;
        
        private global::System.Nullable<int> _JobFoundIP;
        
        private global::System.Nullable<global::System.DateTime> _LastUpdated;
        
        private string _Note;
        
        /// <summary>
        /// Create a new JobArchive object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        public static JobArchive CreateJobArchive(global::System.Guid id) {
            return new JobArchive() {
                ID = id
            };
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid ID {
            get {
                return this._ID;
            }
            set {
                if ((this._ID != value)) {
                    this.ReportPropertyChanging("ID");
                    this._ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ID");
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> StartDateTime {
            get {
                return this._StartDateTime;
            }
            set {
                this.ReportPropertyChanging("StartDateTime");
                this._StartDateTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StartDateTime");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> StopDateTime {
            get {
                return this._StopDateTime;
            }
            set {
                this.ReportPropertyChanging("StopDateTime");
                this._StopDateTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("StopDateTime");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string JobSource {
            get {
                return this._JobSource;
            }
            set {
                this.ReportPropertyChanging("JobSource");
                this._JobSource = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("JobSource");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string JobName {
            get {
                return this._JobName;
            }
            set {
                this.ReportPropertyChanging("JobName");
                this._JobName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("JobName");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.Guid> JobInstance {
            get {
                return this._JobInstance;
            }
            set {
                this.ReportPropertyChanging("JobInstance");
                this._JobInstance = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobInstance");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string RTD {
            get {
                return this._RTD;
            }
            set {
                this.ReportPropertyChanging("RTD");
                this._RTD = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("RTD");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string RTDSetting {
            get {
                return this._RTDSetting;
            }
            set {
                this.ReportPropertyChanging("RTDSetting");
                this._RTDSetting = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("RTDSetting");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<short> JobStatus {
            get {
                return this._JobStatus;
            }
            set {
                this.ReportPropertyChanging("JobStatus");
                this._JobStatus = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobStatus");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string JobStatusComment {
            get {
                return this._JobStatusComment;
            }
            set {
                this.ReportPropertyChanging("JobStatusComment");
                this._JobStatusComment = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("JobStatusComment");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<int> JobTotalIP {
            get {
                return this._JobTotalIP;
            }
            set {
                this.ReportPropertyChanging("JobTotalIP");
                this._JobTotalIP = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobTotalIP");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<int> JobCompletedIP {
            get {
                return this._JobCompletedIP;
            }
            set {
                this.ReportPropertyChanging("JobCompletedIP");
                this._JobCompletedIP = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobCompletedIP");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<int> JobFoundIP {
            get {
                return this._JobFoundIP;
            }
            set {
                this.ReportPropertyChanging("JobFoundIP");
                this._JobFoundIP = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobFoundIP");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> LastUpdated {
            get {
                return this._LastUpdated;
            }
            set {
                this.ReportPropertyChanging("LastUpdated");
                this._LastUpdated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LastUpdated");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string Note {
            get {
                return this._Note;
            }
            set {
                this.ReportPropertyChanging("Note");
                this._Note = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Note");
            }
        }
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="CoreModel", Name="JobHistory")]
    public class JobHistory : global::System.Data.Objects.DataClasses.EntityObject {
        
        private short _JobStatus;
        
        private string _JobStatusComment;
        
        private global::System.Nullable<global::System.DateTime> _UpdateTime;
        
        private global::System.Nullable<short> _CentralPolicyStatus;
        
        private long _ID;
        
        /// <summary>
        /// Create a new JobHistory object.
        /// </summary>
        /// <param name="jobStatus">Initial value of the JobStatus property.</param>
        /// <param name="id">Initial value of the ID property.</param>
        public static JobHistory CreateJobHistory(short jobStatus, long id) {
            return new JobHistory() {
                JobStatus = jobStatus,
                ID = id
            };
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public short JobStatus {
            get {
                return this._JobStatus;
            }
            set {
                this.ReportPropertyChanging("JobStatus");
                this._JobStatus = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobStatus");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string JobStatusComment {
            get {
                return this._JobStatusComment;
            }
            set {
                this.ReportPropertyChanging("JobStatusComment");
                this._JobStatusComment = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("JobStatusComment");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> UpdateTime {
            get {
                return this._UpdateTime;
            }
            set {
                this.ReportPropertyChanging("UpdateTime");
                this._UpdateTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("UpdateTime");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<short> CentralPolicyStatus {
            get {
                return this._CentralPolicyStatus;
            }
            set {
                this.ReportPropertyChanging("CentralPolicyStatus");
                this._CentralPolicyStatus = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CentralPolicyStatus");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long ID {
            get {
                return this._ID;
            }
            set {
                if ((this._ID != value)) {
                    this.ReportPropertyChanging("ID");
                    this._ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ID");
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("CoreModel", "FK_JobStatusID", "Job")]
        [global::System.Xml.Serialization.SoapIgnore()]
        [global::System.Xml.Serialization.XmlIgnore()]
        public global::Retina.Core.Data.EF.Job Job {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<global::Retina.Core.Data.EF.Job>("CoreModel.FK_JobStatusID", "Job").Value;
            }
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<global::Retina.Core.Data.EF.Job>("CoreModel.FK_JobStatusID", "Job").Value = value;
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<global::Retina.Core.Data.EF.Job> JobReference {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<global::Retina.Core.Data.EF.Job>("CoreModel.FK_JobStatusID", "Job");
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<global::Retina.Core.Data.EF.Job>("CoreModel.FK_JobStatusID", "Job", value);
                }
            }
        }
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="CoreModel", Name="JobSCAP")]
    public class JobSCAP : global::Retina.Core.Data.EF.Job {
        
        private string _BenchmarkName;
        
        private string _ProfileName;
        
        /// <summary>
        /// Create a new JobSCAP object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="benchmarkName">Initial value of the BenchmarkName property.</param>
        /// <param name="profileName">Initial value of the ProfileName property.</param>
        public static JobSCAP CreateJobSCAP(global::System.Guid id, string benchmarkName, string profileName) {
            return new JobSCAP() {
                ID = id,
                BenchmarkName = benchmarkName,
                ProfileName = profileName
            };
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string BenchmarkName {
            get {
                return this._BenchmarkName;
            }
            set {
                this.ReportPropertyChanging("BenchmarkName");
                this._BenchmarkName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("BenchmarkName");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string ProfileName {
            get {
                return this._ProfileName;
            }
            set {
                this.ReportPropertyChanging("ProfileName");
                this._ProfileName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("ProfileName");
            }
        }
    }
}
