using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Common.Target;
using Oval5;
using pelsaTro.Common.Helper;
using Xunit;

namespace Security.Tests
{
	public class Oval5Tests
	{
		private const string Def = "http://oval.mitre.org/XMLSchema/oval-definitions-5";
		private static readonly XNamespace Res = "http://oval.mitre.org/XMLSchema/oval-results-5";
		private static readonly XNamespace Ind = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent";

		// family tests need no session: tst:t is true on a Unix target, tst:f false
		private const string FamilyTests =
			"<tests><ind:family_test id='oval:t:tst:t' version='1' check='all'><ind:object object_ref='oval:t:obj:fam'/><ind:state state_ref='oval:t:ste:unix'/></ind:family_test>" +
			"<ind:family_test id='oval:t:tst:f' version='1' check='all'><ind:object object_ref='oval:t:obj:fam'/><ind:state state_ref='oval:t:ste:win'/></ind:family_test>{0}</tests>" +
			"<objects><ind:family_object id='oval:t:obj:fam' version='1'/>{1}</objects>" +
			"<states><ind:family_state id='oval:t:ste:unix' version='1'><ind:family>unix</ind:family></ind:family_state>" +
			"<ind:family_state id='oval:t:ste:win' version='1'><ind:family>windows</ind:family></ind:family_state>{2}</states>";

		private static string Definition(string id, string criteria)
		{
			return "<definition id='" + id + "' version='1' class='compliance'><metadata><title>" + id + "</title><description/></metadata>" + criteria + "</definition>";
		}

		private static string Criterion(string test, bool negate = false)
		{
			return "<criterion test_ref='oval:t:tst:" + test + "'" + (negate ? " negate='true'" : "") + "/>";
		}

		private static string Document(string definitions, string body)
		{
			return "<oval_definitions xmlns='" + Def + "' xmlns:oval='http://oval.mitre.org/XMLSchema/oval-common-5' xmlns:ind='" + Ind +
				"' xmlns:unix='" + Def + "#unix'><generator><oval:schema_version>5.10</oval:schema_version><oval:timestamp>2026-12-13T12:00:00</oval:timestamp></generator>" +
				"<definitions>" + definitions + "</definitions>" + body + "</oval_definitions>";
		}

		private static UnixTarget NewTarget(bool ssh)
		{
			UnixTarget t = new UnixTarget();
			t.IP = "127.0.0.1";
			if (ssh)
			{
				t.SSH_Session = new SSH(Environment.GetEnvironmentVariable("SSH_TEST_HOST"), int.Parse(Environment.GetEnvironmentVariable("SSH_TEST_PORT")),
					Environment.GetEnvironmentVariable("SSH_TEST_USER"), null, Environment.GetEnvironmentVariable("SSH_TEST_KEY"));
			}
			t.FileFinder = new Oval5.specifics.unix.common.FileFinder(t);
			return t;
		}

		/// <summary>
		/// Loads the definitions, processes each one for the target and saves the results document;
		/// returns the saved results.
		/// </summary>
		private static XDocument Evaluate(UnixTarget t, string folder, string definitions)
		{
			string defFile = Path.Combine(folder, "definitions.xml");
			string resFile = Path.Combine(folder, "results.xml");
			File.WriteAllText(defFile, definitions);
			Oval5DefDoc doc = new Oval5DefDoc(defFile);
			t.oval_CurrentDoc = doc;
			Assert.True(doc.load(t));
			Oval5ResDoc res = new Oval5ResDoc(resFile);
			res.Create();
			res.o_res.results.SystemList.Add(t.IP, new Oval5.Results.SystemType());
			t.oval_CurrentResultsDoc = res;
			foreach (DefinitionType d in doc.o_def.definitions.DefinitionList)
				Oval5DefDoc.process_definition(t, d.id);
			Assert.True(res.Save());
			t.Dispose();
			return XDocument.Load(resFile);
		}

		private static string Result(XDocument results, string definitionId)
		{
			return results.Descendants(Res + "definition").Single(d => (string)d.Attribute("definition_id") == definitionId).Attribute("result").Value;
		}

		[Fact]
		public void DefinitionsEvaluatedOnAUnixTargetOverSshAreWrittenToTheResults()
		{
			string folder = Product.NewFolder("oval");
			File.WriteAllText(Path.Combine(folder, "app.conf"), "name=demo\nport=8080\ndebug=off\n");
			string defs = Document(
				Definition("oval:t:def:1", "<criteria operator='AND'>" + Criterion("t") + Criterion("uname") + "</criteria>") +
				Definition("oval:t:def:2", "<criteria operator='AND'>" + Criterion("port") + Criterion("debug", true) + "</criteria>") +
				Definition("oval:t:def:3", "<criteria operator='OR'>" + Criterion("missing") + Criterion("f") + "</criteria>"),
				string.Format(FamilyTests,
					"<unix:uname_test id='oval:t:tst:uname' version='1' check='all'><unix:object object_ref='oval:t:obj:uname'/><unix:state state_ref='oval:t:ste:linux'/></unix:uname_test>" +
					"<ind:textfilecontent54_test id='oval:t:tst:port' version='1' check='all'><ind:object object_ref='oval:t:obj:port'/><ind:state state_ref='oval:t:ste:8080'/></ind:textfilecontent54_test>" +
					"<ind:textfilecontent54_test id='oval:t:tst:debug' version='1' check='all'><ind:object object_ref='oval:t:obj:debug'/><ind:state state_ref='oval:t:ste:on'/></ind:textfilecontent54_test>" +
					"<ind:textfilecontent54_test id='oval:t:tst:missing' version='1' check='all' check_existence='at_least_one_exists'><ind:object object_ref='oval:t:obj:missing'/></ind:textfilecontent54_test>",
					"<unix:uname_object id='oval:t:obj:uname' version='1'/>" +
					"<ind:textfilecontent54_object id='oval:t:obj:port' version='1'><ind:filepath var_ref='oval:t:var:conf'/><ind:pattern operation='pattern match'>^port=(\\d+)$</ind:pattern><ind:instance datatype='int'>1</ind:instance></ind:textfilecontent54_object>" +
					"<ind:textfilecontent54_object id='oval:t:obj:debug' version='1'><ind:filepath>" + folder + "/app.conf</ind:filepath><ind:pattern operation='pattern match'>^debug=(\\w+)$</ind:pattern><ind:instance datatype='int'>1</ind:instance></ind:textfilecontent54_object>" +
					"<ind:textfilecontent54_object id='oval:t:obj:missing' version='1'><ind:filepath>" + folder + "/missing.conf</ind:filepath><ind:pattern operation='pattern match'>.</ind:pattern><ind:instance datatype='int'>1</ind:instance></ind:textfilecontent54_object>",
					"<unix:uname_state id='oval:t:ste:linux' version='1'><unix:os_name>Linux</unix:os_name></unix:uname_state>" +
					"<ind:textfilecontent54_state id='oval:t:ste:8080' version='1'><ind:subexpression>8080</ind:subexpression></ind:textfilecontent54_state>" +
					"<ind:textfilecontent54_state id='oval:t:ste:on' version='1'><ind:subexpression>on</ind:subexpression></ind:textfilecontent54_state>") +
				"<variables><local_variable id='oval:t:var:conf' version='1' datatype='string' comment='folder and name'><concat>" +
				"<literal_component>" + folder + "/</literal_component><literal_component>app.conf</literal_component></concat></local_variable></variables>");

			XDocument results = Evaluate(NewTarget(true), folder, defs);

			Assert.Equal("true", Result(results, "oval:t:def:1"));
			Assert.Equal("true", Result(results, "oval:t:def:2"));
			Assert.Equal("false", Result(results, "oval:t:def:3"));
			// the missing file is reported as not existing, not as an error
			Assert.Contains(results.Descendants().Where(e => e.Name.LocalName == "filepath"),
				e => e.Value == folder + "/missing.conf" && (string)e.Attribute("status") == "does not exist");
		}

		[Theory]
		[InlineData("AND", "true", "false", "false")]
		[InlineData("OR", "true", "false", "true")]
		[InlineData("XOR", "true", "false", "true")]
		[InlineData("XOR", "true", "true", "false")]
		[InlineData("ONE", "true", "false", "true")]
		[InlineData("ONE", "true", "true", "false")]
		public void CriteriaOperatorsCombineTheirChildrenByTheOvalTables(string op, string first, string second, string expected)
		{
			string folder = Product.NewFolder("oval");
			string defs = Document(
				Definition("oval:t:def:op", "<criteria operator='" + op + "'>" + Criterion(first.Substring(0, 1)) + Criterion(second.Substring(0, 1)) + "</criteria>"),
				string.Format(FamilyTests, "", "", ""));

			Assert.Equal(expected, Result(Evaluate(NewTarget(false), folder, defs), "oval:t:def:op"));
		}

		[Fact]
		public void NegationTurnsTheCriterionOrCriteriaResultAndLeavesTheSharedTestAlone()
		{
			string folder = Product.NewFolder("oval");
			string defs = Document(
				Definition("oval:t:def:ext", "<criteria><extend_definition definition_ref='oval:t:def:same' negate='true'/></criteria>") +
				Definition("oval:t:def:neg", "<criteria>" + Criterion("t", true) + "</criteria>") +
				Definition("oval:t:def:same", "<criteria>" + Criterion("t") + "</criteria>") +
				Definition("oval:t:def:tree", "<criteria operator='OR' negate='true'>" + Criterion("f") + Criterion("t", true) + "</criteria>"),
				string.Format(FamilyTests, "", "", ""));

			XDocument results = Evaluate(NewTarget(false), folder, defs);

			Assert.Equal("false", Result(results, "oval:t:def:neg"));
			// the extending definition is negated, the definition it extends is not
			Assert.Equal("false", Result(results, "oval:t:def:ext"));
			Assert.Equal("true", Result(results, "oval:t:def:same"));
			Assert.Equal("true", Result(results, "oval:t:def:tree"));
		}

		[Fact]
		public void TextfilecontentInstanceCountsMatchesFromOne()
		{
			string folder = Product.NewFolder("oval");
			File.WriteAllText(Path.Combine(folder, "users.conf"), "user=ann\nuser=bob\nuser=cy\n");
			string defs = Document(
				Definition("oval:t:def:second", "<criteria>" + Criterion("second") + "</criteria>"),
				string.Format(FamilyTests,
					"<ind:textfilecontent54_test id='oval:t:tst:second' version='1' check='all'><ind:object object_ref='oval:t:obj:second'/><ind:state state_ref='oval:t:ste:bob'/></ind:textfilecontent54_test>",
					"<ind:textfilecontent54_object id='oval:t:obj:second' version='1'><ind:filepath>" + folder + "/users.conf</ind:filepath><ind:pattern operation='pattern match'>^user=(\\w+)$</ind:pattern><ind:instance datatype='int'>2</ind:instance></ind:textfilecontent54_object>",
					"<ind:textfilecontent54_state id='oval:t:ste:bob' version='1'><ind:instance datatype='int'>2</ind:instance><ind:subexpression>bob</ind:subexpression></ind:textfilecontent54_state>"));

			XDocument results = Evaluate(NewTarget(true), folder, defs);

			Assert.Equal("true", Result(results, "oval:t:def:second"));
			XElement item = Assert.Single(results.Descendants().Where(e => e.Name.LocalName == "textfilecontent54_item"));
			Assert.Equal("2", item.Elements().Single(e => e.Name.LocalName == "instance").Value);
			Assert.Equal("user=bob", item.Elements().Single(e => e.Name.LocalName == "text").Value);
		}

		[Fact]
		public void AtLeastOneExistsIsFalseWhenNoLineOfAnExistingFileMatches()
		{
			string folder = Product.NewFolder("oval");
			File.WriteAllText(Path.Combine(folder, "app.conf"), "port=8080\n");
			string defs = Document(
				Definition("oval:t:def:none", "<criteria>" + Criterion("none") + "</criteria>"),
				string.Format(FamilyTests,
					"<ind:textfilecontent54_test id='oval:t:tst:none' version='1' check='all' check_existence='at_least_one_exists'><ind:object object_ref='oval:t:obj:none'/></ind:textfilecontent54_test>",
					"<ind:textfilecontent54_object id='oval:t:obj:none' version='1'><ind:filepath>" + folder + "/app.conf</ind:filepath><ind:pattern operation='pattern match'>^user=</ind:pattern><ind:instance datatype='int'>1</ind:instance></ind:textfilecontent54_object>",
					""));

			Assert.Equal("false", Result(Evaluate(NewTarget(true), folder, defs), "oval:t:def:none"));
		}

		[Fact]
		public void StatePatternMatchTakesTheStateTextAsTheRegexOverTheCollectedValue()
		{
			string folder = Product.NewFolder("oval");
			string defs = Document(
				Definition("oval:t:def:match", "<criteria>" + Criterion("match") + "</criteria>") +
				Definition("oval:t:def:nomatch", "<criteria>" + Criterion("nomatch") + "</criteria>"),
				string.Format(FamilyTests,
					"<ind:family_test id='oval:t:tst:match' version='1' check='all'><ind:object object_ref='oval:t:obj:fam'/><ind:state state_ref='oval:t:ste:u'/></ind:family_test>" +
					"<ind:family_test id='oval:t:tst:nomatch' version='1' check='all'><ind:object object_ref='oval:t:obj:fam'/><ind:state state_ref='oval:t:ste:w'/></ind:family_test>",
					"",
					"<ind:family_state id='oval:t:ste:u' version='1'><ind:family operation='pattern match'>^u[[:lower:]]i</ind:family></ind:family_state>" +
					"<ind:family_state id='oval:t:ste:w' version='1'><ind:family operation='pattern match'>^win</ind:family></ind:family_state>"));

			XDocument results = Evaluate(NewTarget(false), folder, defs);

			Assert.Equal("true", Result(results, "oval:t:def:match"));
			Assert.Equal("false", Result(results, "oval:t:def:nomatch"));
		}

		[Fact]
		public void AFilepathPatternFindsTheFileWhetherWrittenInTheObjectOrGivenByAVariable()
		{
			// a folder without regex characters, so the pattern's directory is a constant path
			string folder = Path.Combine(Path.GetTempPath(), "oval" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "app.conf"), "port=8080\n");
			string pattern = "^" + folder + "/app\\.conf$";
			string defs = Document(
				Definition("oval:t:def:inline", "<criteria>" + Criterion("inline") + "</criteria>") +
				Definition("oval:t:def:var", "<criteria>" + Criterion("var") + "</criteria>"),
				string.Format(FamilyTests,
					"<ind:textfilecontent54_test id='oval:t:tst:inline' version='1' check='all'><ind:object object_ref='oval:t:obj:inline'/><ind:state state_ref='oval:t:ste:8080'/></ind:textfilecontent54_test>" +
					"<ind:textfilecontent54_test id='oval:t:tst:var' version='1' check='all'><ind:object object_ref='oval:t:obj:var'/><ind:state state_ref='oval:t:ste:8080'/></ind:textfilecontent54_test>",
					"<ind:textfilecontent54_object id='oval:t:obj:inline' version='1'><ind:filepath operation='pattern match'>" + pattern + "</ind:filepath><ind:pattern operation='pattern match'>^port=(\\d+)$</ind:pattern><ind:instance datatype='int'>1</ind:instance></ind:textfilecontent54_object>" +
					"<ind:textfilecontent54_object id='oval:t:obj:var' version='1'><ind:filepath operation='pattern match' var_ref='oval:t:var:pattern'/><ind:pattern operation='pattern match'>^port=(\\d+)$</ind:pattern><ind:instance datatype='int'>1</ind:instance></ind:textfilecontent54_object>",
					"<ind:textfilecontent54_state id='oval:t:ste:8080' version='1'><ind:subexpression>8080</ind:subexpression></ind:textfilecontent54_state>") +
				"<variables><local_variable id='oval:t:var:pattern' version='1' datatype='string' comment='the file'><literal_component>" + pattern + "</literal_component></local_variable></variables>");

			XDocument results;
			try { results = Evaluate(NewTarget(true), folder, defs); }
			finally { Directory.Delete(folder, true); }

			Assert.Equal("true", Result(results, "oval:t:def:inline"));
			Assert.Equal("true", Result(results, "oval:t:def:var"));
		}

		[Fact]
		public void AFilesModificationTimeIsReadWhetherFoundByNameOrByPath()
		{
			string folder = Product.NewFolder("oval");
			string file = Path.Combine(folder, "old.txt");
			File.WriteAllText(file, "x");
			File.SetLastWriteTimeUtc(file, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(1000000000));
			string defs = Document(
				Definition("oval:t:def:byname", "<criteria>" + Criterion("byname") + "</criteria>") +
				Definition("oval:t:def:bypath", "<criteria>" + Criterion("bypath") + "</criteria>"),
				string.Format(FamilyTests,
					"<unix:file_test id='oval:t:tst:byname' version='1' check='all'><unix:object object_ref='oval:t:obj:byname'/><unix:state state_ref='oval:t:ste:mtime'/></unix:file_test>" +
					"<unix:file_test id='oval:t:tst:bypath' version='1' check='all'><unix:object object_ref='oval:t:obj:bypath'/><unix:state state_ref='oval:t:ste:mtime'/></unix:file_test>",
					"<unix:file_object id='oval:t:obj:byname' version='1'><unix:path>" + folder + "</unix:path><unix:filename operation='pattern match'>^old\\.txt$</unix:filename></unix:file_object>" +
					"<unix:file_object id='oval:t:obj:bypath' version='1'><unix:filepath>" + file + "</unix:filepath></unix:file_object>",
					"<unix:file_state id='oval:t:ste:mtime' version='1'><unix:m_time datatype='int'>1000000000</unix:m_time></unix:file_state>"));

			XDocument results = Evaluate(NewTarget(true), folder, defs);

			Assert.Equal("true", Result(results, "oval:t:def:byname"));
			Assert.Equal("true", Result(results, "oval:t:def:bypath"));
		}

		[Fact]
		public void AProcessStartedWithArgumentsKeepsItsFields()
		{
			string folder = Product.NewFolder("oval");
			using (Process sleep = Process.Start("/bin/sleep", "1000 1001"))
			{
				try
				{
					string defs = Document(
						Definition("oval:t:def:pid", "<criteria>" + Criterion("pid") + "</criteria>"),
						string.Format(FamilyTests,
							"<unix:process_test id='oval:t:tst:pid' version='1' check='at least one'><unix:object object_ref='oval:t:obj:sleep'/><unix:state state_ref='oval:t:ste:pid'/></unix:process_test>",
							"<unix:process_object id='oval:t:obj:sleep' version='1'><unix:command>/bin/sleep</unix:command></unix:process_object>",
							"<unix:process_state id='oval:t:ste:pid' version='1'><unix:pid datatype='int'>" + sleep.Id + "</unix:pid></unix:process_state>"));

					Assert.Equal("true", Result(Evaluate(NewTarget(true), folder, defs), "oval:t:def:pid"));
				}
				finally { sleep.Kill(); }
			}
		}

		[Fact]
		public void ASetKeepsOnlyTheItemsThatMatchNoneOfItsFilters()
		{
			string folder = Product.NewFolder("oval");
			File.WriteAllText(Path.Combine(folder, "app.conf"), "a=1\nb=2\nc=3\n");
			string defs = Document(
				Definition("oval:t:def:set", "<criteria>" + Criterion("set") + "</criteria>"),
				string.Format(FamilyTests,
					"<ind:textfilecontent54_test id='oval:t:tst:set' version='1' check='all' check_existence='at_least_one_exists'><ind:object object_ref='oval:t:obj:set'/><ind:state state_ref='oval:t:ste:3'/></ind:textfilecontent54_test>",
					"<ind:textfilecontent54_object id='oval:t:obj:all' version='1'><ind:filepath>" + folder + "/app.conf</ind:filepath><ind:pattern operation='pattern match'>^\\w=(\\d)$</ind:pattern><ind:instance datatype='int' operation='greater than or equal'>1</ind:instance></ind:textfilecontent54_object>" +
					"<ind:textfilecontent54_object id='oval:t:obj:set' version='1'><set><object_reference>oval:t:obj:all</object_reference><filter>oval:t:ste:1</filter><filter>oval:t:ste:2</filter></set></ind:textfilecontent54_object>",
					"<ind:textfilecontent54_state id='oval:t:ste:1' version='1'><ind:subexpression>1</ind:subexpression></ind:textfilecontent54_state>" +
					"<ind:textfilecontent54_state id='oval:t:ste:2' version='1'><ind:subexpression>2</ind:subexpression></ind:textfilecontent54_state>" +
					"<ind:textfilecontent54_state id='oval:t:ste:3' version='1'><ind:subexpression>3</ind:subexpression></ind:textfilecontent54_state>"));

			Assert.Equal("true", Result(Evaluate(NewTarget(true), folder, defs), "oval:t:def:set"));
		}

		[Fact]
		public void ADefinitionRunAgainThroughAnotherKeepsItsWholeResultTree()
		{
			string folder = Product.NewFolder("oval");
			string defs = Document(
				Definition("oval:t:def:base", "<criteria operator='OR'>" + Criterion("t") + Criterion("f") + "</criteria>") +
				Definition("oval:t:def:ext", "<criteria><extend_definition definition_ref='oval:t:def:base'/></criteria>"),
				string.Format(FamilyTests, "", "", ""));

			XDocument results = Evaluate(NewTarget(false), folder, defs);

			XElement criteria = results.Descendants(Res + "definition").Single(d => (string)d.Attribute("definition_id") == "oval:t:def:base").Element(Res + "criteria");
			Assert.Equal("true", (string)criteria.Attribute("result"));
			Assert.Equal(new[] { "oval:t:tst:t", "oval:t:tst:f" }, criteria.Elements(Res + "criterion").Select(c => (string)c.Attribute("test_ref")));
		}

		[Fact]
		public void CollectedItemsAreWrittenInTheSystemCharacteristicsNamespace()
		{
			string folder = Product.NewFolder("oval");
			string defs = Document(
				Definition("oval:t:def:root", "<criteria>" + Criterion("root") + "</criteria>"),
				string.Format(FamilyTests,
					"<unix:password_test id='oval:t:tst:root' version='1' check='all' check_existence='at_least_one_exists'><unix:object object_ref='oval:t:obj:root'/></unix:password_test>",
					"<unix:password_object id='oval:t:obj:root' version='1'><unix:username>root</unix:username></unix:password_object>",
					""));

			XDocument results = Evaluate(NewTarget(true), folder, defs);

			Assert.Equal("true", Result(results, "oval:t:def:root"));
			Assert.Equal("http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix",
				results.Descendants().Single(e => e.Name.LocalName == "password_item").Name.NamespaceName);
		}

		[Fact]
		public void AFileHashOfTypeSha224IsTheSha224Digest()
		{
			string folder = Product.NewFolder("oval");
			File.WriteAllText(Path.Combine(folder, "abc.txt"), "abc");
			string defs = Document(
				Definition("oval:t:def:hash", "<criteria>" + Criterion("hash") + "</criteria>"),
				string.Format(FamilyTests,
					"<ind:filehash58_test id='oval:t:tst:hash' version='1' check='all'><ind:object object_ref='oval:t:obj:hash'/><ind:state state_ref='oval:t:ste:hash'/></ind:filehash58_test>",
					"<ind:filehash58_object id='oval:t:obj:hash' version='1'><ind:filepath>" + folder + "/abc.txt</ind:filepath><ind:hash_type>SHA-224</ind:hash_type></ind:filehash58_object>",
					// the FIPS 180-2 example digest of "abc"
					"<ind:filehash58_state id='oval:t:ste:hash' version='1'><ind:hash_type>SHA-224</ind:hash_type><ind:hash>23097d223405d8228642a477bda255b32aadbce4bda0b3f7e36c9da7</ind:hash></ind:filehash58_state>"));

			UnixTarget t = NewTarget(false);
			t.local = true;
			Assert.Equal("true", Result(Evaluate(t, folder, defs), "oval:t:def:hash"));
		}

		[Fact]
		public void AnEnvironmentVariableNameIsMatchedWithItsOperation()
		{
			string folder = Product.NewFolder("oval");
			string defs = Document(
				Definition("oval:t:def:home", "<criteria>" + Criterion("home") + "</criteria>"),
				string.Format(FamilyTests,
					"<ind:environmentvariable_test id='oval:t:tst:home' version='1' check='all' check_existence='at_least_one_exists'><ind:object object_ref='oval:t:obj:home'/></ind:environmentvariable_test>",
					"<ind:environmentvariable_object id='oval:t:obj:home' version='1'><ind:name operation='pattern match'>^HOM</ind:name></ind:environmentvariable_object>",
					""));

			UnixTarget t = NewTarget(true);
			t.EnvironmentVariableCollector = new Oval5.specifics.unix.common.EnvironmentVariableCollector();
			Assert.Equal("true", Result(Evaluate(t, folder, defs), "oval:t:def:home"));
		}

		[Fact]
		public void AListeningServerThatNoneMatchesIsCollectedAsNotExisting()
		{
			string folder = Product.NewFolder("oval");
			string defs = Document(
				Definition("oval:t:def:port", "<criteria>" + Criterion("port") + "</criteria>"),
				string.Format(FamilyTests,
					"<linux:inetlisteningservers_test xmlns:linux='" + Def + "#linux' id='oval:t:tst:port' version='1' check='all' check_existence='none_exist'><linux:object object_ref='oval:t:obj:port'/></linux:inetlisteningservers_test>",
					"<linux:inetlisteningservers_object xmlns:linux='" + Def + "#linux' id='oval:t:obj:port' version='1'><linux:protocol>tcp</linux:protocol><linux:local_address>127.0.0.1</linux:local_address><linux:local_port>1</linux:local_port></linux:inetlisteningservers_object>",
					""));

			XDocument results = Evaluate(NewTarget(true), folder, defs);

			Assert.Equal("true", Result(results, "oval:t:def:port"));
			Assert.Equal("does not exist", (string)results.Descendants().Single(e => e.Name.LocalName == "object" && (string)e.Attribute("id") == "oval:t:obj:port").Attribute("flag"));
		}

		[Fact]
		public void StatesCompareEveryEntityTheyGive()
		{
			UnixTarget t = NewTarget(false);

			fileeffectiverights_stateType fileRights = new fileeffectiverights_stateType { trustee_sid = new EntityStateStringType { text = "S-1-5-32-544" } };
			Assert.Equal(OvalEnum.ResultEnumeration.FALSE_RESULT, fileRights.Compare(t, new fileeffectiverights_itemType { trustee_sid = new Oval5.Items.EntityItemStringType("S-1-5-18") }));

			regkeyeffectiverights53_state keyRights = new regkeyeffectiverights53_state { key_wow64_64key = new EntityStateBoolType { text = "true" } };
			Assert.Equal(OvalEnum.ResultEnumeration.FALSE_RESULT, keyRights.Compare(t, new regkeyeffectiverights_item { key_wow64_64key = new Oval5.Items.EntityItemBoolType(false) }));

			Oval5.specifics.esx.version_state esx = new Oval5.specifics.esx.version_state { release = new EntityStateVersionType { text = "10.0", myoperation = "less than" } };
			Assert.Equal(OvalEnum.ResultEnumeration.TRUE_RESULT, esx.Compare(t, new Oval5.specifics.esx.version_item { release = new Oval5.Items.EntityItemVersionType("9.0") }));

			registry_stateType registry = new registry_stateType { name = new EntityStateStringType { text = "Other" }, value = new EntityStateStringType { text = "1" } };
			registry.Compare(t, new registry_objectType { hive = "HKEY_LOCAL_MACHINE", key = "Software\\Test", name = "Setting", _value_string = "1" }, null);
			Assert.Equal(OvalEnum.ResultEnumeration.FALSE_RESULT, Assert.Single(registry.ResultEnumerations));

			// a binary value compares all its bytes, whatever the case of the state's hex digits
			registry_stateType binary = new registry_stateType { value = new EntityStateStringType { datatype = "binary", text = "010a" } };
			binary.Compare(t, new registry_objectType { _value_binary = new byte[] { 1, 10 }, _value_string = "010A" }, null);
			Assert.Equal(OvalEnum.ResultEnumeration.TRUE_RESULT, Assert.Single(binary.ResultEnumerations));

			Oval5.specifics.catos.version_state catos = new Oval5.specifics.catos.version_state { catos_major_release = new EntityStateVersionType { text = "8.9", myoperation = "greater than" } };
			Assert.Equal(OvalEnum.ResultEnumeration.TRUE_RESULT, catos.Compare(t, new Oval5.specifics.catos.version_item { catos_major_release = new Oval5.Items.EntityItemVersionType("8.10") }));
		}
	}
}
