/*
 * Declares eight empty internal classes for ldap and ldap57 items, objects, states and tests. Each
 * has only a public parameterless constructor, with no fields, members or base type, so none of
 * them takes part in collection or comparison.
 */
#region Using Directives



#endregion

namespace Oval5.specifics.independent.ldap
{
	#region ldap57_item

	internal class ldap57_item
	{
		public ldap57_item() { }
	}

	#endregion

	#region ldap57_object

	internal class ldap57_object
	{
		public ldap57_object() { }
	}

	#endregion

	#region ldap57_state

	internal class ldap57_state
	{
		public ldap57_state() { }
	}

	#endregion

	#region ldap57_test

	internal class ldap57_test
	{
		public ldap57_test() { }
	}

	#endregion

	#region ldap_item

		internal class ldap_item
	{
		public ldap_item() { }
	}

	#endregion

	#region ldap_object

	internal class ldap_object
	{
		public ldap_object() { }
	}

	#endregion

	#region ldap_state

	internal class ldap_state
	{
		public ldap_state() { }
	}

	#endregion

	#region ldap_test

	internal class ldap_test
	{
		public ldap_test() { }
	}

	#endregion
}
