/*
 * Decides whether a collected filehash_item satisfies a filehash_state by comparing up to five
 * string entities: filepath, path, filename, md5 and sha1. Compare checks them in that fixed order
 * and skips any entity the state leaves null. It stops at the first comparison that is not
 * TRUE_RESULT and returns that result unchanged, so a state with no entities set yields
 * TRUE_RESULT for any filehash_item. filehash_test declares no members, so evaluating the test
 * depends wholly on what it inherits from oval_testType.
 */
#region Using Directives

using System;
using System.Diagnostics;

using global::Common.Target;

using pelsaTro.Common;

using Oval5;


#endregion

namespace Oval5.specifics.independent.filehash
{
	#region oval_state

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent", IsNullable = false)]
	public class filehash_state : oval_stateType
	{
		/// <summary>
		/// The state entities read by Compare; each one stays null when the state does not
		/// constrain that value, and null entities are never compared.
		/// </summary>
		private EntityStateStringType filepathField;

		private EntityStateStringType pathField;

		private EntityStateStringType filenameField;

		private EntityStateStringType md5Field;

		private EntityStateStringType sha1Field;

		/// <summary>
		/// Any item whose runtime type is not exactly filehash_item gives ERROR_RESULT, so an item
		/// of a subclass is rejected as well.
		/// </summary>
		public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
		{
			// Starts at TRUE_RESULT, which is what is returned when every entity of the state is
			// null.
			OvalEnum.ResultEnumeration ret = OvalEnum.ResultEnumeration.TRUE_RESULT;

			/// -------------------------------------------------------------------
			/// verify that the item is a filehash_item
			/// -------------------------------------------------------------------
			if (item.GetType() != typeof(filehash_item))
			{
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
			}

			/// -------------------------------------------------------------------
			/// type-cast to a filehash_item
			/// -------------------------------------------------------------------
			filehash_item myItem = (filehash_item)item;

			// If the item lacks an entity that the state checks, for example a null md5, reading
			// its Value throws; the catch below turns that into ERROR_RESULT and logs the state
			// id.
			try
			{
				/// -------------------------------------------------------------------
				/// compare each element
				/// -------------------------------------------------------------------
				if (filepath != null)
				{
					// The state's own operation decides how item and expected text are compared; a
					// FALSE or ERROR result here ends the evaluation, and later entities are never
					// looked at.
					ret = oval_testType.StringValueCompare(myItem.filepath.Value, filepath.text, filepath._operation);
					if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return ret;
					}
				}

				if (path != null)
				{
					ret = oval_testType.StringValueCompare(myItem.path.Value, path.text, path._operation);
					if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return ret;
					}
				}

				if (filename != null)
				{
					ret = oval_testType.StringValueCompare(myItem.filename.Value, filename.text, filename._operation);
					if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return ret;
					}
				}

				/// -------------------------------------------------------------------
				/// compare each element
				/// -------------------------------------------------------------------
				if (md5 != null)
				{
					// Hash values go through the same string comparison as the path entities, with
					// the operation taken from the state.
					ret = oval_testType.StringValueCompare(myItem.md5.Value, md5.text, md5._operation);
					if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return ret;
					}
				}


				/// -------------------------------------------------------------------
				/// compare each element
				/// -------------------------------------------------------------------
				if (sha1 != null)
				{
					ret = oval_testType.StringValueCompare(myItem.sha1.Value, sha1.text, sha1._operation);
					if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						return ret;
					}
				}
			}
			catch (Exception e)
			{
				// Any exception from the comparisons overrides a result reached earlier, and is
				// logged with the state id.
				ret = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.writeline(Log.LogArea.OVAL, TraceLevel.Error,
					String.Format("Error Compare value:{0} :StateID:{1}:Exception:{2}", "filehash_state", this.id, e));
			}
			return ret;
		}





		public EntityStateStringType filepath
		{
			get
			{
				return this.filepathField;
			}
			set
			{
				this.filepathField = value;
			}
		}

		public EntityStateStringType path
		{
			get
			{
				return this.pathField;
			}
			set
			{
				this.pathField = value;
			}
		}

		public EntityStateStringType filename
		{
			get
			{
				return this.filenameField;
			}
			set
			{
				this.filenameField = value;
			}
		}

		public EntityStateStringType md5
		{
			get
			{
				return this.md5Field;
			}
			set
			{
				this.md5Field = value;
			}
		}

		public EntityStateStringType sha1
		{
			get
			{
				return this.sha1Field;
			}
			set
			{
				this.sha1Field = value;
			}
		}
	}

	#endregion

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class filehash_test : oval_testType
	{
	}
}
