using System.Xml.Serialization;

using global::Common.Target;
using Common.Oval;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5.specifics.unix.process
{
	/// <remarks/>
	public class process_test : oval_testType
	{
	}
}
