// Stand-in for Entity Framework 4's object services (System.Data.Entity: ObjectContext, ObjectSet,
// ObjectStateManager), which do not run on Mono here (its System.Data.Entity has no model
// resources) and for which no local-database provider is served. Only the members that parts 006,
// 012 and 014 call. Each entity set is kept as rows of scalar values in one XML file named by the
// connection string's "data source" (an EntityClient string's "provider connection string",
// |DataDirectory| and %VARIABLES% expanded), so what one context saves the next one reads.
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Data.EntityClient;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;

namespace System.Data
{
	[Flags]
	public enum EntityState { Detached = 1, Unchanged = 2, Added = 4, Deleted = 8, Modified = 16 }
}

namespace System.Data.EntityClient
{
	public sealed class EntityConnection
	{
		public EntityConnection(string connectionString) { ConnectionString = connectionString; }
		public string ConnectionString { get; private set; }
	}
}

namespace System.Data.Objects
{
	public enum MergeOption { AppendOnly = 0, OverwriteChanges = 1, PreserveChanges = 2, NoTracking = 3 }

	public class ObjectContext : IDisposable
	{
		static readonly object fileLock = new object();
		internal static readonly ConditionalWeakTable<object, RowId> rowIds = new ConditionalWeakTable<object, RowId>();
		internal sealed class RowId { public long Id; public string Set; }

		readonly string storeFile;
		readonly Dictionary<Type, string> setNames = new Dictionary<Type, string>();

		public ObjectContext(string connectionString, string defaultContainerName)
		{
			storeFile = StoreFile(connectionString);
			ObjectStateManager = new ObjectStateManager();
		}

		public ObjectContext(EntityConnection connection, string defaultContainerName)
			: this(connection.ConnectionString, defaultContainerName) { }

		public ObjectStateManager ObjectStateManager { get; private set; }
		public event EventHandler SavingChanges;

		static string StoreFile(string connectionString)
		{
			var b = new DbConnectionStringBuilder { ConnectionString = connectionString };
			if (b.ContainsKey("name"))
			{
				var named = ConfigurationManager.ConnectionStrings[(string)b["name"]];
				if (named == null)
					throw new ArgumentException("The specified named connection is either not found in the configuration, not intended to be used with the EntityClient provider, or not valid.");
				b.ConnectionString = named.ConnectionString;
			}
			if (b.ContainsKey("provider connection string"))
				b.ConnectionString = (string)b["provider connection string"];
			string file = Environment.ExpandEnvironmentVariables((string)b["data source"]);
			string dataDir = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
			return Path.GetFullPath(file.Replace("|DataDirectory|", dataDir + Path.DirectorySeparatorChar));
		}

		public ObjectSet<T> CreateObjectSet<T>(string entitySetName) where T : class
		{
			setNames[typeof(T)] = entitySetName;
			return new ObjectSet<T>(this, entitySetName);
		}

		public void AddObject(string entitySetName, object entity)
		{
			setNames[entity.GetType()] = entitySetName;
			ObjectStateManager.Add(entity, entitySetName, EntityState.Added);
		}

		internal XDocument Load()
		{
			lock (fileLock)
				return File.Exists(storeFile) ? XDocument.Load(storeFile) : new XDocument(new XElement("store"));
		}

		/// <summary>Rows of a set, each as its tracked object (or a new one when not tracking).</summary>
		internal List<T> Materialize<T>(string setName, MergeOption option) where T : class
		{
			var list = new List<T>();
			var set = Load().Root.Elements("set").FirstOrDefault(s => (string)s.Attribute("name") == setName);
			if (set == null)
				return list;
			foreach (var row in set.Elements("row"))
			{
				long id = (long)row.Attribute("id");
				object tracked = option == MergeOption.NoTracking ? null : ObjectStateManager.FindRow(setName, id);
				if (tracked != null)
				{
					list.Add((T)tracked);
					continue;
				}
				var entity = (T)Activator.CreateInstance(typeof(T));
				foreach (var p in Scalars.Of(typeof(T)))
				{
					var v = row.Element(p.Name);
					p.SetValue(entity, v == null ? null : Scalars.Parse(v.Value, p.PropertyType), null);
				}
				rowIds.Remove(entity);
				rowIds.Add(entity, new RowId { Id = id, Set = setName });
				if (option != MergeOption.NoTracking)
					ObjectStateManager.Add(entity, setName, EntityState.Unchanged);
				list.Add(entity);
			}
			return list;
		}

		/// <summary>Writes added, changed and deleted objects to the store file in one go.</summary>
		public int SaveChanges()
		{
			if (SavingChanges != null)
				SavingChanges(this, EventArgs.Empty);
			ObjectStateManager.DetectChanges();
			int count = 0;
			lock (fileLock)
			{
				var doc = Load();
				foreach (var entry in ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified | EntityState.Deleted).ToList())
				{
					var set = doc.Root.Elements("set").FirstOrDefault(s => (string)s.Attribute("name") == entry.EntitySetName);
					if (set == null)
						doc.Root.Add(set = new XElement("set", new XAttribute("name", entry.EntitySetName), new XAttribute("next", 1)));
					RowId rid;
					rowIds.TryGetValue(entry.Entity, out rid);
					var row = rid == null ? null : set.Elements("row").FirstOrDefault(r => (long)r.Attribute("id") == rid.Id);
					if (entry.State == EntityState.Deleted)
					{
						if (row != null)
							row.Remove();
						ObjectStateManager.Remove(entry);
						count++;
						continue;
					}
					if (row == null)
					{
						long id = (long)set.Attribute("next");
						set.SetAttributeValue("next", id + 1);
						set.Add(row = new XElement("row", new XAttribute("id", id)));
						rowIds.Remove(entry.Entity);
						rowIds.Add(entry.Entity, new RowId { Id = id, Set = entry.EntitySetName });
					}
					row.RemoveNodes();
					foreach (var p in Scalars.Of(entry.Entity.GetType()))
					{
						object v = p.GetValue(entry.Entity, null);
						if (v != null)
							row.Add(new XElement(p.Name, Scalars.Format(v)));
					}
					entry.AcceptChanges();
					count++;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(storeFile));
				doc.Save(storeFile);
			}
			return count;
		}

		public void Dispose() { }
	}

	/// <summary>The scalar (column) properties of an entity type and their text form in the store.</summary>
	internal static class Scalars
	{
		public static IEnumerable<PropertyInfo> Of(Type t)
		{
			return t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsScalar(p.PropertyType));
		}

		static bool IsScalar(Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Guid) || t == typeof(DateTime) || t == typeof(decimal);
		}

		public static string Format(object v)
		{
			if (v is DateTime)
				return XmlConvert.ToString((DateTime)v, XmlDateTimeSerializationMode.RoundtripKind);
			return Convert.ToString(v, Globalization.CultureInfo.InvariantCulture);
		}

		public static object Parse(string s, Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			if (t == typeof(Guid)) return new Guid(s);
			if (t == typeof(DateTime)) return XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.RoundtripKind);
			if (t.IsEnum) return Enum.Parse(t, s);
			return Convert.ChangeType(s, t, Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>Key: the EntityKeyProperty columns, else ID, else the first column named ...ID.</summary>
		public static PropertyInfo[] Key(Type t)
		{
			var all = Of(t).ToList();
			var keys = all.Where(p => p.GetCustomAttributes(typeof(DataClasses.EdmScalarPropertyAttribute), true)
				.Cast<DataClasses.EdmScalarPropertyAttribute>().Any(a => a.EntityKeyProperty)).ToArray();
			if (keys.Length > 0) return keys;
			var id = all.FirstOrDefault(p => p.Name == "ID") ?? all.FirstOrDefault(p => p.Name.EndsWith("ID"));
			return new[] { id };
		}

		public static bool SameKey(object a, object b)
		{
			return a.GetType() == b.GetType() && Key(a.GetType()).All(p => Equals(p.GetValue(a, null), p.GetValue(b, null)));
		}
	}

	public class ObjectQuery<T> : IOrderedQueryable<T>, IQueryProvider
	{
		internal readonly ObjectContext context;
		readonly Expression expression;

		internal ObjectQuery(ObjectContext context, Expression expression)
		{
			this.context = context;
			this.expression = expression ?? Expression.Constant(this);
		}

		public MergeOption MergeOption { get; set; }
		public Type ElementType { get { return typeof(T); } }
		public Expression Expression { get { return expression; } }
		public IQueryProvider Provider { get { return this; } }

		public IEnumerator<T> GetEnumerator() { return ((IEnumerable<T>)Execute(expression)).GetEnumerator(); }
		Collections.IEnumerator Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public IQueryable<TElement> CreateQuery<TElement>(Expression e) { return new ObjectQuery<TElement>(context, e); }
		public IQueryable CreateQuery(Expression e)
		{
			var element = e.Type.GetInterfaces().Concat(new[] { e.Type }).First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
			return (IQueryable)Activator.CreateInstance(typeof(ObjectQuery<>).MakeGenericType(element), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { context, e }, null);
		}
		public TResult Execute<TResult>(Expression e) { return (TResult)Execute(e); }

		/// <summary>Runs the query as LINQ to Objects over the set's rows read now.</summary>
		public object Execute(Expression e)
		{
			var body = new SetReader().Visit(e);
			try
			{
				return Expression.Lambda(body).Compile().DynamicInvoke();
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}

		class SetReader : ExpressionVisitor
		{
			protected override Expression VisitConstant(ConstantExpression node)
			{
				var set = node.Value as IObjectSetRows;
				if (set == null)
					return node;
				var rows = set.Rows();
				return Expression.Constant(rows, typeof(IQueryable<>).MakeGenericType(rows.ElementType));
			}
		}
	}

	internal interface IObjectSetRows { IQueryable Rows(); }

	public class ObjectSet<TEntity> : ObjectQuery<TEntity>, IObjectSetRows where TEntity : class
	{
		readonly string name;

		internal ObjectSet(ObjectContext context, string entitySetName) : base(context, null) { name = entitySetName; }

		IQueryable IObjectSetRows.Rows() { return context.Materialize<TEntity>(name, MergeOption).AsQueryable(); }

		public void AddObject(TEntity entity) { context.ObjectStateManager.Add(entity, name, EntityState.Added); }

		/// <summary>Tracks an object read earlier (found by its row) as unchanged.</summary>
		public void Attach(TEntity entity)
		{
			if (context.ObjectStateManager.Find(entity) == null)
				context.ObjectStateManager.Add(entity, name, EntityState.Unchanged);
		}

		public void DeleteObject(TEntity entity)
		{
			var entry = context.ObjectStateManager.Find(entity);
			if (entry == null)
				throw new InvalidOperationException("The object cannot be deleted because it was not found in the ObjectStateManager.");
			if (entry.State == EntityState.Added)
				context.ObjectStateManager.Remove(entry);
			else
				entry.State = EntityState.Deleted;
		}

		/// <summary>Copies the scalar values of a detached object onto the tracked object with its key.</summary>
		public TEntity ApplyCurrentValues(TEntity currentEntity)
		{
			var entry = context.ObjectStateManager.GetObjectStateEntries(EntityState.Unchanged | EntityState.Modified | EntityState.Added)
				.FirstOrDefault(en => Scalars.SameKey(en.Entity, currentEntity));
			if (entry == null)
				throw new InvalidOperationException("An object with a key that matches the key of the supplied object could not be found in the ObjectStateManager.");
			foreach (var p in Scalars.Of(typeof(TEntity)))
				p.SetValue(entry.Entity, p.GetValue(currentEntity, null), null);
			return (TEntity)entry.Entity;
		}
	}

	public class ObjectStateEntry
	{
		internal Dictionary<string, object> original;

		internal ObjectStateEntry(object entity, string setName, EntityState state)
		{
			Entity = entity;
			EntitySetName = setName;
			State = state;
			original = Snapshot();
		}

		public object Entity { get; private set; }
		public string EntitySetName { get; private set; }
		public EntityState State { get; internal set; }
		public bool IsRelationship { get { return false; } }

		/// <summary>The values as read or last saved, as one record.</summary>
		public IDataRecord OriginalValues
		{
			get
			{
				var table = new DataTable();
				foreach (var p in Scalars.Of(Entity.GetType()))
					table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
				table.Rows.Add(table.Columns.Cast<DataColumn>().Select(c => original[c.ColumnName] ?? DBNull.Value).ToArray());
				var reader = table.CreateDataReader();
				reader.Read();
				return reader;
			}
		}

		internal Dictionary<string, object> Snapshot()
		{
			return Scalars.Of(Entity.GetType()).ToDictionary(p => p.Name, p => p.GetValue(Entity, null));
		}

		internal void AcceptChanges()
		{
			State = EntityState.Unchanged;
			original = Snapshot();
		}
	}

	public class ObjectStateManager
	{
		readonly List<ObjectStateEntry> entries = new List<ObjectStateEntry>();

		internal void Add(object entity, string setName, EntityState state)
		{
			if (Find(entity) != null)
				throw new InvalidOperationException("The object is already tracked by this ObjectStateManager.");
			entries.Add(new ObjectStateEntry(entity, setName, state));
		}

		internal void Remove(ObjectStateEntry entry) { entries.Remove(entry); }

		internal ObjectStateEntry Find(object entity) { return entries.FirstOrDefault(e => ReferenceEquals(e.Entity, entity)); }

		internal object FindRow(string setName, long id)
		{
			ObjectContext.RowId rid = null;
			var entry = entries.FirstOrDefault(e => e.EntitySetName == setName && ObjectContext.rowIds.TryGetValue(e.Entity, out rid) && rid.Id == id);
			return entry == null ? null : entry.Entity;
		}

		/// <summary>Marks unchanged objects whose values differ from their snapshot as modified.</summary>
		internal void DetectChanges()
		{
			foreach (var e in entries.Where(e => e.State == EntityState.Unchanged))
			{
				var now = e.Snapshot();
				if (now.Any(kv => !Equals(kv.Value, e.original[kv.Key])))
					e.State = EntityState.Modified;
			}
		}

		public IEnumerable<ObjectStateEntry> GetObjectStateEntries(EntityState state)
		{
			return entries.Where(e => (e.State & state) != 0).ToList();
		}

		public ObjectStateEntry ChangeObjectState(object entity, EntityState entityState)
		{
			var entry = Find(entity);
			if (entry == null)
				throw new InvalidOperationException("The ObjectStateManager does not contain an ObjectStateEntry with a reference to an object.");
			entry.State = entityState;
			return entry;
		}
	}
}
