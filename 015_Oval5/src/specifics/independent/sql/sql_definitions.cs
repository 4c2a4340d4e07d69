/*
 * Declares eight empty internal classes for sql and sql57 items, objects, states and tests. Each
 * has only a public parameterless constructor, with no fields, members or base type, so none of
 * them takes part in collection or comparison.
 */
#region Using Directives



#endregion

namespace Oval5.specifics.independent.sql
{
	#region sql57_item

	internal class sql57_item
	{
		public sql57_item() { }
	}

	#endregion

	#region sql57_object

	internal class sql57_object
	{
		public sql57_object() { }
	}

	#endregion

	#region sql57_state

	internal class sql57_state
	{
		public sql57_state() { }
	}

	#endregion

	#region sql57_test

	internal class sql57_test
	{
		public sql57_test() { }
	}

	#endregion

	#region sql_item

	internal class sql_item
	{
		public sql_item() { }
	}

	#endregion

	#region sql_object

	internal class sql_object
	{
		public sql_object() { }
	}

	#endregion

	#region sql_state

	internal class sql_state
	{
		public sql_state() { }
	}

	#endregion

	#region sql_test

	internal class sql_test
	{
		public sql_test() { }
	}

	#endregion
}
