using System;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using Oval5.Items;
using Oval5.FileFinders;
using global::Common.Target;

namespace Oval5
{
	/// <summary>
	/// Collects the /etc/shadow entries of the Unix target whose user name matches the username
	/// entity, through the target's file finder (read over SSH).
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	[Serializable]
	public class shadow_object : oval_objectType
	{
		[XmlElement("username", typeof(EntityObjectStringType))]
		public EntityObjectStringType username { get; set; }

		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			try
			{
				string content = null;
				BaseFileFinder finder = (BaseFileFinder)t.FileFinder;
				if (!finder.Retrieve("/etc/shadow", ref content))
				{
					dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
					Log.Logger.TraceEvent(TraceEventType.Error, 0001, "shadow_object({0}): /etc/shadow could not be read.", t.IP);
					return OvalEnum.Flag.ERROR_FLAG;
				}
				StringReader sr = new StringReader(content ?? string.Empty);
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					string[] f = line.Split(':');
					if (f.Length < 9)
					{
						continue;
					}
					if (username != null && oval_testType.StringValueCompare(f[0], username.text, username._operation) != OvalEnum.ResultEnumeration.TRUE_RESULT)
					{
						continue;
					}
					shadow_item item = new shadow_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
					item.username = new EntityItemStringType(f[0]);
					item.password = new EntityItemStringType(f[1]);
					item.chg_lst = IntEntity(f[2]);
					item.chg_allow = IntEntity(f[3]);
					item.chg_req = IntEntity(f[4]);
					item.exp_warn = IntEntity(f[5]);
					item.exp_inact = IntEntity(f[6]);
					item.exp_date = IntEntity(f[7]);
					item.flag = new EntityItemStringType(f[8]);
					item.encrypt_method = new EntityItemEncryptMethodType(EncryptMethod(f[1]));
					collectedItems.Add(item.Id.ToString(), item);
				}
				if (collectedItems.Count == 0)
				{
					// nothing matched: one item that does not exist, as the other collectors report it
					shadow_item item = new shadow_item(t.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
					collectedItems.Add(item.Id.ToString(), item);
				}
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				flag = OvalEnum.Flag.COMPLETE_FLAG;
			}
			catch (Exception e)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				flag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "shadow_object({0}): {1}", t.IP, e.ToString());
			}
			return flag;
		}

		private static EntityItemIntType IntEntity(string field)
		{
			int value;
			return int.TryParse(field, out value) ? new EntityItemIntType(value) : null;
		}

		/// <summary>
		/// The crypt(3) method named by the prefix of the password hash.
		/// </summary>
		private static string EncryptMethod(string password)
		{
			if (password.StartsWith("$1$")) return EntityItemEncryptMethodType.MD5;
			if (password.StartsWith("$2")) return EntityItemEncryptMethodType.Blowfish;
			if (password.StartsWith("$md5")) return EntityItemEncryptMethodType.SunMD5;
			if (password.StartsWith("$5$")) return EntityItemEncryptMethodType.SHA256;
			if (password.StartsWith("$6$")) return EntityItemEncryptMethodType.SHA512;
			if (password.StartsWith("_")) return EntityItemEncryptMethodType.BSDi;
			if (password.Length == 13) return EntityItemEncryptMethodType.DES;
			return string.Empty;
		}
	}

	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	[Serializable]
	public class shadow_state : oval_stateType
	{
		public EntityStateStringType username { get; set; }
		public EntityStateStringType password { get; set; }
		public EntityStateIntType chg_lst { get; set; }
		public EntityStateIntType chg_allow { get; set; }
		public EntityStateIntType chg_req { get; set; }
		public EntityStateIntType exp_warn { get; set; }
		public EntityStateIntType exp_inact { get; set; }
		public EntityStateIntType exp_date { get; set; }
		public EntityStateStringType flag { get; set; }
		public EntityStateEncryptMethodType encrypt_method { get; set; }

		public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
		{
			OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			if (item.GetType() != typeof(shadow_item)) { return OvalEnum.ResultEnumeration.ERROR_RESULT; }
			try
			{
				shadow_item si = (shadow_item)item;
				if (username != null && (result = oval_testType.StringValueCompare(si.username.Value, username.text, username._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (password != null && (result = oval_testType.StringValueCompare(si.password.Value, password.text, password._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (chg_lst != null && (result = oval_testType.IntValueCompare(si.chg_lst.IntValue, chg_lst.IntValue, chg_lst._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (chg_allow != null && (result = oval_testType.IntValueCompare(si.chg_allow.IntValue, chg_allow.IntValue, chg_allow._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (chg_req != null && (result = oval_testType.IntValueCompare(si.chg_req.IntValue, chg_req.IntValue, chg_req._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (exp_warn != null && (result = oval_testType.IntValueCompare(si.exp_warn.IntValue, exp_warn.IntValue, exp_warn._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (exp_inact != null && (result = oval_testType.IntValueCompare(si.exp_inact.IntValue, exp_inact.IntValue, exp_inact._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (exp_date != null && (result = oval_testType.IntValueCompare(si.exp_date.IntValue, exp_date.IntValue, exp_date._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (flag != null && (result = oval_testType.StringValueCompare(si.flag.Value, flag.text, flag._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
				if (encrypt_method != null && (result = oval_testType.StringValueCompare(si.encrypt_method.Value, encrypt_method.text, encrypt_method._operation)) != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
			}
			catch (Exception e)
			{
				result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "shadow_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, e.ToString());
			}
			return result;
		}
	}

	[XmlType()]
	[Serializable]
	public class shadow_test : oval_testType
	{
	}
}
