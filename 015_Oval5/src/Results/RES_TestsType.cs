/*
 * Keeps test results keyed by test id and exposes them to XmlSerializer as a flat list of test
 * elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Oval5.Results
{
    [Serializable]
    [XmlType]
    public class RES_TestsType
    {
        private Dictionary<string, RES_TestType> _testList = new Dictionary<string, RES_TestType>();

        [XmlElement("test", typeof(RES_TestType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
        public List<RES_TestType> TestList 
        { 
            get
            {
                // A new list is built on each read, so adding to the returned list does not change
                // the stored tests.
                List<RES_TestType> results = new List<RES_TestType>(_testList.Count);
                results.AddRange(_testList.Values);
                return results;
            }
            set
            {
                // Assigning replaces every stored test; with duplicate ids the later one wins, and
                // a null id throws from the dictionary indexer.
                _testList.Clear();
                if (value != null)
                {
                    foreach (RES_TestType test in value)
                        _testList[test.TestId] = test;
                }
            }
        }

        public RES_TestType AddTest(oval_testType test)
        {
            RES_TestType result = new RES_TestType(test);
            // Add throws ArgumentException if a result for this test id is already stored.
            _testList.Add(result.TestId, result);
            return result;
        }
    }
}
