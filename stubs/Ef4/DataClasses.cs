// Stand-in for Entity Framework 4's System.Data.Objects.DataClasses (see ObjectContext.cs): the
// base class, attributes and relationship members that the generated entity classes in 014 use.
using System.Collections.Generic;

namespace System.Data.Objects.DataClasses
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EdmEntityTypeAttribute : Attribute
	{
		public string NamespaceName { get; set; }
		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class EdmScalarPropertyAttribute : Attribute
	{
		public bool EntityKeyProperty { get; set; }
		public bool IsNullable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class EdmRelationshipNavigationPropertyAttribute : Attribute
	{
		public EdmRelationshipNavigationPropertyAttribute(string relationshipNamespaceName, string relationshipName, string targetRoleName) { }
	}

	public interface IEntityWithRelationships
	{
		RelationshipManager RelationshipManager { get; }
	}

	[Serializable]
	public abstract class StructuralObject
	{
		// Changes are found by comparing values with their snapshot (ObjectStateManager.DetectChanges).
		protected virtual void ReportPropertyChanging(string property) { }

		protected virtual void ReportPropertyChanged(string property) { }

		public static T SetValidValue<T>(T value) where T : struct { return value; }
		public static T? SetValidValue<T>(T? value) where T : struct { return value; }

		/// <summary>A null for a column that is not nullable is refused, as the model's facets say.</summary>
		public static string SetValidValue(string value, bool isNullable)
		{
			if (value == null && !isNullable)
				throw new ConstraintException("This property cannot be set to a null value.");
			return value;
		}
	}

	[Serializable]
	public abstract class EntityObject : StructuralObject, IEntityWithRelationships
	{
		[NonSerialized]
		RelationshipManager relationships;

		RelationshipManager IEntityWithRelationships.RelationshipManager
		{
			get { return relationships ?? (relationships = new RelationshipManager()); }
		}
	}

	/// <summary>Holds the related ends of one entity, by relationship and target role.</summary>
	[Serializable]
	public class RelationshipManager
	{
		readonly Dictionary<string, object> ends = new Dictionary<string, object>();

		public EntityCollection<T> GetRelatedCollection<T>(string relationshipName, string targetRoleName) where T : class
		{
			object end;
			if (!ends.TryGetValue(relationshipName + "/" + targetRoleName, out end))
				ends[relationshipName + "/" + targetRoleName] = end = new EntityCollection<T>();
			return (EntityCollection<T>)end;
		}

		public EntityReference<T> GetRelatedReference<T>(string relationshipName, string targetRoleName) where T : class
		{
			object end;
			if (!ends.TryGetValue(relationshipName + "/" + targetRoleName, out end))
				ends[relationshipName + "/" + targetRoleName] = end = new EntityReference<T>();
			return (EntityReference<T>)end;
		}

		public void InitializeRelatedCollection<T>(string relationshipName, string targetRoleName, EntityCollection<T> entityCollection) where T : class
		{
			ends[relationshipName + "/" + targetRoleName] = entityCollection;
		}

		public void InitializeRelatedReference<T>(string relationshipName, string targetRoleName, EntityReference<T> entityReference) where T : class
		{
			ends[relationshipName + "/" + targetRoleName] = entityReference;
		}
	}

	[Serializable]
	public sealed class EntityCollection<T> where T : class
	{
	}

	[Serializable]
	public sealed class EntityReference<T> where T : class
	{
		public T Value { get; set; }
	}
}
