/*
 * Exposes four entity sets through an Entity Framework ObjectContext, opened by default from the
 * configured connection named CoreEntities. Each set property creates its ObjectSet on first read
 * and caches it in a private field, so later reads on the same context return that instance.
 * JobArchive and JobHistory are named by their full Retina.Core.Data.EF type.
 */
namespace Retina.Core.Model {
    using System.Data.Objects;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class CoreEntities : ObjectContext {
        /// <summary>
        /// The "name=" form makes ObjectContext look up the connection string of that name in the
        /// application configuration.
        /// </summary>
        public const string ConnectionString = "name=CoreEntities";
        /// <summary>
        /// Each constructor passes this as the default container, so the set names given to
        /// CreateObjectSet are resolved inside it.
        /// </summary>
        public const string ContainerName = "CoreEntities";
        private ObjectSet<CPMessageQueue> _cPMessageQueues;
        private ObjectSet<global::Retina.Core.Data.EF.JobArchive> _jobArchives;
        private ObjectSet<global::Retina.Core.Data.EF.JobHistory> _jobHistories;
        private ObjectSet<Job> _jobs;
        public CoreEntities() : 
                base(ConnectionString, ContainerName) {
        }

        public CoreEntities(string connectionString) : 
                base(connectionString, ContainerName) {
        }

        public CoreEntities(System.Data.EntityClient.EntityConnection connection) : 
                base(connection, ContainerName) {
        }
        
        public ObjectSet<CPMessageQueue> CPMessageQueues {
            get {
                // The assignment inside ?? runs only while the field is null, so the first read
                // builds the set and stores it.
                return _cPMessageQueues ?? (_cPMessageQueues = this.CreateObjectSet<CPMessageQueue>("CPMessageQueues"));
            }
        }
        
        public ObjectSet<global::Retina.Core.Data.EF.JobArchive> JobArchives {
            get {
                return _jobArchives ?? (_jobArchives = this.CreateObjectSet<global::Retina.Core.Data.EF.JobArchive>("JobArchives"));
            }
        }
        
        public ObjectSet<global::Retina.Core.Data.EF.JobHistory> JobHistories {
            get {
                return _jobHistories ?? (_jobHistories = this.CreateObjectSet<global::Retina.Core.Data.EF.JobHistory>("JobHistories"));
            }
        }
        
        public ObjectSet<Job> Jobs {
            get {
                return _jobs ?? (_jobs = this.CreateObjectSet<Job>("Jobs"));
            }
        }
    }
}
