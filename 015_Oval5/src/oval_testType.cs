/*
 * Evaluates one test against a scan target and writes the outcome into that target's results
 * document. Process resolves the referenced object and the optional state, then collects the
 * object's items. It records the items in the system characteristics and derives an existence
 * result from their statuses. Only when that result is TRUE and a state is present does it compare
 * the items with the state and fold the per-item results by the check attribute. The result is
 * cached per instance in dr. The static compare helpers turn typed comparisons into result values,
 * giving UNKNOWN for operations they do not handle.
 */
namespace Oval5
{
    using pelsaTro.Common;
    using Oval5.Common;
    using Oval5.Results;
    using Oval5.sc;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;

    /// <summary>
    /// Abstract base whose serialized attributes and elements (check, check_existence, object,
    /// state, notes) drive Process. The first call that gets past creating dr fixes the outcome for
    /// this instance, so later calls return the same DefinitionReturn whatever target they pass.
    /// </summary>
    public abstract class oval_testType : OvalGenericItem
    {
        /// <summary>
        /// Backing value for the check attribute. evaluateCheckStatus switches on it, and a value
        /// that matches none of its cases yields UNKNOWN_RESULT.
        /// </summary>
        protected OvalEnum.Check _check;
        /// <summary>
        /// AT_LEAST_ONE stays in force when the XML carries no check_existence attribute, because
        /// the property setter is then never called.
        /// </summary>
        protected OvalEnum.CheckExistence _checkExistence = OvalEnum.CheckExistence.AT_LEAST_ONE;
        /// <summary>
        /// Backing field for myobj; null means the test has no object reference, which Process
        /// reports as UNKNOWN_RESULT.
        /// </summary>
        protected objectRefType _myobj;
        /// <summary>
        /// Backing field for mystate; null is allowed and makes the existence result the final
        /// result.
        /// </summary>
        protected stateRefType _mystate;
        /// <summary>
        /// Cached outcome of Process. It stays null until Process has located the system result and
        /// added the test entry, so a failure before that point makes Process return null.
        /// </summary>
        private DefinitionReturn dr;
        /// <summary>
        /// Items collected for the referenced object, keyed by item key. Process assigns this
        /// before calling evaluateCheckExistence, which reads it without a null check, and later
        /// loops over it to write tested items.
        /// </summary>
        protected Dictionary<string, ItemEntity> testedItems;

        protected oval_testType()
        {
        }

        /// <summary>
        /// Counts the collected items by status and maps the four counts to a result according to
        /// _checkExistence. Within each mode the branches are tested in order, so the first
        /// matching branch decides the result.
        /// </summary>
        private OvalEnum.ResultEnumeration evaluateCheckExistence()
        {
            // ERROR_RESULT is what comes back when no branch assigns a status, either because the
            // counts fit no branch or because _checkExistence matches none of the cases.
            OvalEnum.ResultEnumeration status = OvalEnum.ResultEnumeration.ERROR_RESULT;
            int error = 0;
            int exists = 0;
            int no_exist = 0;
            int not_collected = 0;
            bool unknown = false;
            // Items whose status is none of the four listed ones are not counted at all and so
            // cannot affect the result.
            foreach (ItemEntity entity in this.testedItems.Values)
            {
                switch (entity.Status)
                {
                    case OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS:
                        no_exist++;
                        break;

                    case OvalEnum.SCStatus.ERROR_STATUS:
                        error++;
                        break;

                    case OvalEnum.SCStatus.EXISTS_STATUS:
                        exists++;
                        break;

                    case OvalEnum.SCStatus.NOT_COLLECTED_STATUS:
                        not_collected++;
                        break;
                }
            }
            switch (this._checkExistence)
            {
                // ALL_EXIST walk-through: exists=3 with nothing else gives TRUE. exists=2 with
                // no_exist=1 gives FALSE, because any missing item decides FALSE before errors are
                // considered. An empty item set also gives FALSE. exists=2 with error=1 gives
                // ERROR. exists=1 with not_collected=1 gives UNKNOWN.
                case OvalEnum.CheckExistence.ALL_EXIST:
                    if ((exists >= 1) && ((no_exist == 0) && ((error == 0) && (not_collected == 0))))
                    {
                        status = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else if (((exists >= 0) && (no_exist >= 1)) && ((error >= 0) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    else if (((exists == 0) && (no_exist == 0)) && ((error == 0) && (not_collected == 0)))
                    {
                        status = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    else if (((exists >= 0) && (no_exist == 0)) && ((error >= 1) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    else if (((exists >= 0) && (no_exist == 0)) && ((error == 0) && (not_collected >= 1)))
                    {
                        status = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    else
                    {
                        unknown = true;
                    }
                    break;

                // ANY gives TRUE whenever no item is in error, including when there are no items
                // at all. When errors are present, a single existing item still gives TRUE
                // (exists=1, error=2), while exists=0 with error=2 gives ERROR.
                case OvalEnum.CheckExistence.ANY:
                    if (((exists >= 0) && (no_exist >= 0)) && ((error == 0) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else if (((exists >= 1) && (no_exist >= 0)) && ((error >= 1) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error >= 1) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    else
                    {
                        unknown = true;
                    }
                    break;

                // AT_LEAST_ONE gives TRUE as soon as one item exists, whatever the other counts
                // are. With exists=0, an empty or all-missing set gives FALSE, any error gives
                // ERROR ahead of not-collected (error=1, not_collected=2 gives ERROR), and only
                // not-collected items give UNKNOWN.
                case OvalEnum.CheckExistence.AT_LEAST_ONE:
                    if ((exists >= 1) && ((no_exist >= 0) && ((error >= 0) && (not_collected >= 0))))
                    {
                        status = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error == 0) && (not_collected == 0)))
                    {
                        status = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error >= 1) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error == 0) && (not_collected >= 1)))
                    {
                        status = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    else
                    {
                        unknown = true;
                    }
                    break;

                // NONE gives TRUE when nothing exists and nothing is in error or uncollected, and
                // that includes an empty set. One existing item gives FALSE even if others are in
                // error. With exists=0, errors give ERROR before not-collected items give UNKNOWN.
                case OvalEnum.CheckExistence.NONE:
                    if (((exists == 0) && (no_exist >= 0)) && ((error == 0) && (not_collected == 0)))
                    {
                        status = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else if (((exists >= 1) && (no_exist >= 0)) && ((error >= 0) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error >= 1) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error == 0) && (not_collected >= 1)))
                    {
                        status = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    else
                    {
                        unknown = true;
                    }
                    break;

                // ONLY_ONE: exists=1 with only missing items beside it (no_exist=4) gives TRUE.
                // Two or more existing items give FALSE regardless of errors. exists=0 with no
                // errors or uncollected items gives FALSE. With exists of 0 or 1, errors give
                // ERROR, and otherwise not-collected items give UNKNOWN.
                case OvalEnum.CheckExistence.ONLY_ONE:
                    if (((exists == 1) && (no_exist >= 0)) && ((error == 0) && (not_collected == 0)))
                    {
                        status = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else if (((exists >= 2) && (no_exist >= 0)) && ((error >= 0) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error == 0) && (not_collected == 0)))
                    {
                        status = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error >= 1) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    else if (((exists == 1) && (no_exist >= 0)) && ((error >= 1) && (not_collected >= 0)))
                    {
                        status = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    else if (((exists == 0) && (no_exist >= 0)) && ((error == 0) && (not_collected >= 1)))
                    {
                        status = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    else if (((exists == 1) && (no_exist >= 0)) && ((error == 0) && (not_collected >= 1)))
                    {
                        status = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    else
                    {
                        unknown = true;
                    }
                    break;
            }
            // Reached only when the counts fell through every branch of the mode, which leaves
            // status at ERROR_RESULT. The four counts are logged at verbose level so the
            // combination can be seen in the log.
            if (unknown)
            {
                string msg = "Unexpected set of item statuses found while evaluating the check existence value for a test. check_existence='all_exist' Found";
                msg = msg + " exists count=" + exists;
                msg = msg + " does not exist count=" + no_exist;
                msg = msg + " error count=" + error;
                msg = msg + " not collected count=" + not_collected;
                Log.writeline(Log.LogArea.CollectObject, TraceLevel.Verbose, "Error collecting value " + this.id + "msg:" + msg);
            }
            return status;
        }

        /// <summary>
        /// Folds the per-item comparison results, which the state's Compare leaves in
        /// ResultEnumerations, into a single test result using _check. A null or empty list gives
        /// UNKNOWN_RESULT before any counting. Within each mode the if statements are tested in
        /// order, which sets the precedence between competing counts.
        /// </summary>
        private OvalEnum.ResultEnumeration evaluateCheckStatus(List<OvalEnum.ResultEnumeration> stateCompareResult)
        {
            if ((stateCompareResult == null) || (stateCompareResult.Count == 0))
            {
                return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            }
            int true_count = 0;
            int false_count = 0;
            int unknown_count = 0;
            int error_count = 0;
            int not_evaluated = 0;
            int na_count = 0;
            foreach (OvalEnum.ResultEnumeration r in stateCompareResult)
            {
                switch (r)
                {
                    case OvalEnum.ResultEnumeration.UNKNOWN_RESULT:
                        unknown_count++;
                        break;

                    case OvalEnum.ResultEnumeration.ERROR_RESULT:
                        error_count++;
                        break;

                    case OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT:
                        not_evaluated++;
                        break;

                    case OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT:
                        na_count++;
                        break;

                    case OvalEnum.ResultEnumeration.FALSE_RESULT:
                        false_count++;
                        break;

                    case OvalEnum.ResultEnumeration.TRUE_RESULT:
                        true_count++;
                        break;
                }
            }
            // A list made up only of NOT_APPLICABLE entries gives NOT_APPLICABLE. When such
            // entries are mixed with others, na_count is not read again, so they are simply
            // ignored: under ALL_CHECK, [NA, TRUE] gives TRUE.
            if (((na_count > 0) && (not_evaluated == 0)) && (((false_count == 0) && (error_count == 0)) && ((unknown_count == 0) && (true_count == 0))))
            {
                return OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT;
            }
            switch (this._check)
            {
                // ALL_CHECK precedence is FALSE, then ERROR, then UNKNOWN, then NOT_EVALUATED. So
                // [TRUE, FALSE, ERROR] gives FALSE, [TRUE, ERROR, UNKNOWN] gives ERROR, and TRUE
                // needs every counted entry to be TRUE.
                case OvalEnum.Check.ALL_CHECK:
                    if (((true_count > 0) && (false_count == 0)) && (((error_count == 0) && (unknown_count == 0)) && (not_evaluated == 0)))
                    {
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    if (false_count > 0)
                    {
                        return OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    if ((false_count == 0) && (error_count > 0))
                    {
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    if (((unknown_count > 0) && (false_count == 0)) && (error_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    if (((not_evaluated > 0) && (false_count == 0)) && ((error_count == 0) && (unknown_count == 0)))
                    {
                        return OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                    }
                    // Fallback for a combination that none of the ALL_CHECK conditions above
                    // accepted.
                    return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;

                // AT_LEAST_ONE_CHECK: one TRUE entry wins outright. FALSE requires every counted
                // entry to be FALSE, so [FALSE, UNKNOWN] gives UNKNOWN and [FALSE, ERROR, UNKNOWN]
                // gives ERROR.
                case OvalEnum.Check.AT_LEAST_ONE_CHECK:
                    if (true_count > 0)
                    {
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    if ((((false_count > 0) && (true_count == 0)) && ((unknown_count == 0) && (error_count == 0))) && (not_evaluated == 0))
                    {
                        return OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    if ((error_count > 0) && (true_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    if (((unknown_count > 0) && (true_count == 0)) && (error_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    if (((not_evaluated > 0) && (unknown_count == 0)) && ((true_count == 0) && (error_count == 0)))
                    {
                        return OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                    }
                    return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;

                // NONE_SATISFY: any TRUE entry gives FALSE. Next come ERROR, UNKNOWN and
                // NOT_EVALUATED in that order. TRUE is returned only when the remaining entries
                // are all FALSE, with NA allowed, so [FALSE, FALSE, NA] gives TRUE.
                case OvalEnum.Check.NONE_SATISFY:
                    if (true_count > 0)
                    {
                        return OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    if ((error_count > 0) && (true_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    if (((unknown_count > 0) && (error_count == 0)) && (true_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    if (((not_evaluated > 0) && (unknown_count == 0)) && ((error_count == 0) && (true_count == 0)))
                    {
                        return OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                    }
                    if ((((false_count > 0) && (not_evaluated == 0)) && ((unknown_count == 0) && (error_count == 0))) && (true_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;

                // ONLY_ONE_CHECK: exactly one TRUE, with FALSE and NA allowed beside it, gives
                // TRUE, as in [TRUE, FALSE, FALSE]. Two TRUEs give FALSE even with errors present,
                // as in [TRUE, TRUE, ERROR]. With one TRUE or none, an error gives ERROR, as in
                // [TRUE, ERROR], and unknown or not-evaluated entries come after that.
                case OvalEnum.Check.ONLY_ONE_CHECK:
                    if (((true_count == 1) && (unknown_count == 0)) && ((error_count == 0) && (not_evaluated == 0)))
                    {
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    if (true_count > 1)
                    {
                        return OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    if ((error_count > 0) && (true_count < 2))
                    {
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    if (((unknown_count > 0) && (error_count == 0)) && (true_count < 2))
                    {
                        return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    if (((not_evaluated > 0) && (unknown_count == 0)) && ((error_count == 0) && (true_count < 2)))
                    {
                        return OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                    }
                    // Reached with no TRUE entries and no error, unknown or not-evaluated ones, so
                    // a list that holds only FALSE entries (plus any NA) gives FALSE.
                    if ((false_count > 0) && (true_count != 1))
                    {
                        return OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;

                // Same precedence as NONE_SATISFY: any TRUE gives FALSE, and TRUE requires only
                // FALSE entries beside NA.
                case OvalEnum.Check.NONE_EXIST_CHECK:
                    if (true_count > 0)
                    {
                        return OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                    if ((error_count > 0) && (true_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                    }
                    if (((unknown_count > 0) && (error_count == 0)) && (true_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    }
                    if (((not_evaluated > 0) && (unknown_count == 0)) && ((error_count == 0) && (true_count == 0)))
                    {
                        return OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                    }
                    if ((((false_count > 0) && (not_evaluated == 0)) && ((unknown_count == 0) && (error_count == 0))) && (true_count == 0))
                    {
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            }
            // Returned when _check matches none of the handled modes.
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }

        /// <summary>
        /// Evaluation runs in this order. First the cache is checked. Then the test entry is
        /// registered in the target's system result. The object is resolved and then the state. The
        /// object's items are collected and merged into the system characteristics. The existence
        /// rule is applied, and, only if it gives TRUE and a state is present, the items are
        /// compared with the state. Last, the tested items and variables are written out. Every
        /// exit writes the same value to dr.result and to the test entry's result.
        /// </summary>
        public DefinitionReturn Process(global::Common.Target.Target t)
        {
            try
            {
                // A repeat call returns the cached outcome and does not add a second test entry to
                // the results.
                if (this.dr != null)
                {
                    return this.dr;
                }
                // The target's current results document must be an Oval5ResDoc. Otherwise the cast
                // throws, the general catch logs it, and null is returned because dr has not been
                // created yet.
                Oval5ResDoc docres = (Oval5ResDoc) t.oval_CurrentResultsDoc;
                Oval5.Results.SystemType systemResult = docres.o_res.results.GetSystem(t);
                if (systemResult.Tests == null)
                {
                    systemResult.Tests = new RES_TestsType();
                }
                // The test entry is added before any evaluation so that every early return still
                // has an entry on which to record its result.
                RES_TestType test_result = systemResult.Tests.AddTest(this);
                this.dr = new DefinitionReturn();
                // A missing object reference gives UNKNOWN, while a reference that does not
                // resolve to an object gives ERROR. In both cases nothing is collected.
                if (this.myobj != null)
                {
                    this.myobj.Resolve(t);
                    if (this.myobj.obj == null)
                    {
                        this.dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                        test_result.result = this.dr.result;
                        return this.dr;
                    }
                }
                else
                {
                    this.dr.result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                    test_result.result = this.dr.result;
                    return this.dr;
                }
                // The state is resolved before collection, but its ste may still be null after
                // resolving; the check further down handles that.
                if (this.mystate != null)
                {
                    this.mystate.Resolve(t);
                }
                OvalEnum.Flag filter_action = OvalEnum.Flag.NOT_COLLECTED_FLAG;
                // An object with a set is gathered through CollectSet and one without through
                // Collect. Both return the flag that decides whether existence is evaluated and
                // that is written on the collected-object record.
                if (this.myobj.obj.myset == null)
                {
                    filter_action = this.myobj.obj.Collect(t, this.dr);
                }
                else
                {
                    filter_action = this.myobj.obj.CollectSet(t, this.dr);
                }
                // Shared with evaluateCheckExistence and with the tested-item loop further down.
                this.testedItems = this.myobj.obj.CollectedItems;
                bool set = false;
                sc_collected_object sco = null;
                // When an earlier test has already recorded this object id, its collected-object
                // record is kept as it is and set=true stops a second record from being built. The
                // items are still merged into SystemData.
                if (systemResult.SystemCharacteristics.CollectedObjects.ContainsKey(this.myobj.obj.id))
                {
                    set = true;
                }
                else
                {
                    sco = new sc_collected_object();
                    sco.id = this.myobj.obj.id;
                    // The flag is stored as its string form so that it can be serialized on the
                    // collected-object record.
                    sco.flag = StringEnum.GetStringValue((Enum) filter_action);
                }
                if (systemResult.SystemCharacteristics.SystemData == null)
                {
                    systemResult.SystemCharacteristics.SystemData = new system_dataType();
                }
                // Each item key adds a reference to the new collected-object record, but an item
                // is added to SystemData only once per key, so an item reached through several
                // objects or tests appears there once.
                foreach (string itemKey in this.testedItems.Keys)
                {
                    if (!set)
                    {
                        sc.ReferenceType rtr = new sc.ReferenceType();
                        rtr.item_ref = this.testedItems[itemKey].Id.ToString();
                        sco.reference.Add(rtr);
                    }
                    if (!systemResult.SystemCharacteristics.SystemData.CollectedItems.ContainsKey(itemKey))
                    {
                        systemResult.SystemCharacteristics.SystemData.CollectedItems.Add(itemKey, this.testedItems[itemKey]);
                    }
                }
                if (!set)
                {
                    systemResult.SystemCharacteristics.CollectedObjects.Add(this.myobj.obj.id, sco);
                }
                OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                // An ERROR_FLAG from collection gives ERROR directly, without looking at the
                // individual item statuses.
                if (filter_action != OvalEnum.Flag.ERROR_FLAG)
                {
                    result = this.evaluateCheckExistence();
                }
                else
                {
                    result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                }
                // A non-TRUE existence result is final. The state is not compared and no tested
                // items or variables are written for the test.
                if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                {
                    this.dr.result = result;
                    test_result.result = this.dr.result;
                    return this.dr;
                }
                // With no state to compare, the TRUE existence result becomes the test result.
                if ((this.mystate == null) || (this.mystate.ste == null))
                {
                    this.dr.result = result;
                    test_result.result = this.dr.result;
                    return this.dr;
                }
                // evaluateCheckStatus counts the whole ResultEnumerations list, so it is emptied
                // first so that only the entries produced by this Compare call are folded.
                // CurrentTestId is assigned before Compare runs.
                this.mystate.ste.ResultEnumerations.Clear();
                this.mystate.ste.CurrentTestId = test_result.TestId;
                this.mystate.ste.Compare(t, this.myobj.obj, this.dr);
                this.dr.result = this.evaluateCheckStatus(this.mystate.ste.ResultEnumerations);
                test_result.result = this.dr.result;
                // Each tested item is recorded with the overall test result, not with its own
                // per-item comparison outcome.
                foreach (ItemEntity entity in this.testedItems.Values)
                {
                    RES_TestedItemType tested_item = new RES_TestedItemType(entity.Id);
                    tested_item.result = this.dr.result;
                    test_result.ItemList.Add(tested_item);
                }
                // Records every variable id the target associates with this test. An id that is
                // not in t.vardict is still listed, only without a value.
                List<string> varIds = t.GetTestVariableIDs(test_result.TestId);
                if (varIds != null)
                {
                    foreach (string varId in varIds)
                    {
                        RES_TestedVariable tv = new RES_TestedVariable();
                        tv.Id = varId;
                        if (t.vardict.ContainsKey(varId))
                        {
                            tv.Value = t.vardict[varId];
                        }
                        test_result.VariableList.Add(tv);
                    }
                }
            }
            catch (ScanPausedException)
            {
                // A paused scan is rethrown so that it reaches the caller, unlike other
                // exceptions, which are logged and absorbed.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged with its message and stack trace, and dr is returned
                // in whatever state it had reached.
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.Message);
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.StackTrace);
            }
            // This is null only when a failure happened before dr was created.
            return this.dr;
        }

        /// <summary>
        /// Compares one state string with each element of an array, so the outcome depends on
        /// whether any element matches. An empty array gives FALSE for the equality and pattern
        /// operations and TRUE for the not-equal ones. A null array or null element throws inside
        /// the try and gives UNKNOWN, as does any operation not listed here.
        /// </summary>
        public static OvalEnum.ResultEnumeration StringArrayValueCompare(string[] obj_strings, string state_str, OvalEnum.Operation state_op)
        {
            OvalEnum.ResultEnumeration returnValue = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            try
            {
                switch (state_op)
                {
                    // EQUALS here uses string.Compare with ignoreCase set to true, so ["ABC"]
                    // against "abc" gives TRUE, unlike the case-sensitive EQUALS in
                    // StringValueCompare.
                    case OvalEnum.Operation.EQUALS_OPERATION:
                        foreach (string item in obj_strings)
                        {
                            if (string.Compare(item, state_str, true) == 0)
                            {
                                return OvalEnum.ResultEnumeration.TRUE_RESULT;
                            }
                        }
                        returnValue = OvalEnum.ResultEnumeration.FALSE_RESULT;
                        break;

                    // TRUE only when no element matches without regard to case: ["a", "B"] against
                    // "b" gives FALSE.
                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                        foreach (string item in obj_strings)
                        {
                            if (string.Compare(item, state_str, true) == 0)
                            {
                                return OvalEnum.ResultEnumeration.FALSE_RESULT;
                            }
                        }
                        returnValue = OvalEnum.ResultEnumeration.TRUE_RESULT;
                        break;

                    // The state pattern is converted by TransformPosixRegex for each element, and
                    // the first element that IsMatch accepts gives TRUE.
                    case OvalEnum.Operation.PATTERN_MATCH_OPERATION:
                        foreach (string item in obj_strings)
                        {
                            if (Regex.IsMatch(item, Oval5.Common.Common.TransformPosixRegex(state_str)))
                            {
                                return OvalEnum.ResultEnumeration.TRUE_RESULT;
                            }
                        }
                        returnValue = OvalEnum.ResultEnumeration.FALSE_RESULT;
                        break;

                    case OvalEnum.Operation.CASE_INSENSITIVE_EQUALS:
                        foreach (string item in obj_strings)
                        {
                            if (item.Equals(state_str, StringComparison.CurrentCultureIgnoreCase))
                            {
                                return OvalEnum.ResultEnumeration.TRUE_RESULT;
                            }
                        }
                        returnValue = OvalEnum.ResultEnumeration.FALSE_RESULT;
                        break;

                    // Gives FALSE as soon as one element equals the state string under a
                    // current-culture, case-insensitive comparison, and TRUE only when none does.
                    case OvalEnum.Operation.CASE_INSENSITIVE_NOT_EQUALS:
                        foreach (string item in obj_strings)
                        {
                            if (item.Equals(state_str, StringComparison.CurrentCultureIgnoreCase))
                            {
                                return OvalEnum.ResultEnumeration.FALSE_RESULT;
                            }
                        }
                        returnValue = OvalEnum.ResultEnumeration.TRUE_RESULT;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// Compares a single pair of strings. EQUALS and NOT_EQUAL use string.Equals, which is
        /// ordinal and case-sensitive, so "Abc" against "abc" gives FALSE for EQUALS. A null
        /// obj_str throws inside the try and yields UNKNOWN, as does any operation not listed here.
        /// </summary>
        public static OvalEnum.ResultEnumeration StringValueCompare(string obj_str, string state_str, OvalEnum.Operation state_op)
        {
            OvalEnum.ResultEnumeration returnValue = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            try
            {
                switch (state_op)
                {
                    case OvalEnum.Operation.EQUALS_OPERATION:
                        if (!obj_str.Equals(state_str))
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                        if (obj_str.Equals(state_str))
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    // The state pattern goes through TransformPosixRegex, and Regex.IsMatch then
                    // reports whether that pattern matches anywhere in obj_str.
                    case OvalEnum.Operation.PATTERN_MATCH_OPERATION:
                        if (Regex.IsMatch(obj_str, Oval5.Common.Common.TransformPosixRegex(state_str)))
                        {
                            return OvalEnum.ResultEnumeration.TRUE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.FALSE_RESULT;

                    case OvalEnum.Operation.CASE_INSENSITIVE_EQUALS:
                        if (obj_str.Equals(state_str, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return OvalEnum.ResultEnumeration.TRUE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.FALSE_RESULT;

                    case OvalEnum.Operation.CASE_INSENSITIVE_NOT_EQUALS:
                        if (obj_str.Equals(state_str, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.ToString());
            }
            return returnValue;
        }

        public static OvalEnum.ResultEnumeration IPAddressStringValueCompare(string obj_ip, string state_ip, OvalEnum.Operation state_op)
        {
            OvalEnum.ResultEnumeration returnValue = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            try
            {
                switch (state_op)
                {
                    case OvalEnum.Operation.EQUALS_OPERATION:
                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                        return StringValueCompare(obj_ip, state_ip, state_op);

                    case OvalEnum.Operation.GREATER_THAN_OPERATION:
                    case OvalEnum.Operation.LESS_THAN_OPERATION:
                    case OvalEnum.Operation.GREATER_THAN_OR_EQUAL_OPERATION:
                    case OvalEnum.Operation.LESS_THAN_OR_EQUAL_OPERATION:
                    case OvalEnum.Operation.SUBSET_OF_OPERATION:
                    case OvalEnum.Operation.SUPERSET_OF_OPERATION:
                        return OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// Handles the six relational operations. For example obj_int=5, state_int=3 with
        /// GREATER_THAN gives TRUE and with LESS_THAN_OR_EQUAL gives FALSE. Other operations, such
        /// as the bitwise ones, fall through to UNKNOWN.
        /// </summary>
        public static OvalEnum.ResultEnumeration IntValueCompare(int obj_int, int state_int, OvalEnum.Operation state_op)
        {
            OvalEnum.ResultEnumeration returnValue = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            try
            {
                switch (state_op)
                {
                    case OvalEnum.Operation.EQUALS_OPERATION:
                        if (obj_int != state_int)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                        if (obj_int == state_int)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.GREATER_THAN_OPERATION:
                        if (obj_int <= state_int)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.LESS_THAN_OPERATION:
                        if (obj_int >= state_int)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.GREATER_THAN_OR_EQUAL_OPERATION:
                        if (obj_int < state_int)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.LESS_THAN_OR_EQUAL_OPERATION:
                        if (obj_int > state_int)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// Compares the two floats exactly, with no tolerance, across the same six relational
        /// operations as IntValueCompare. Any other operation gives UNKNOWN.
        /// </summary>
        public static OvalEnum.ResultEnumeration FloatValueCompare(float objValue, float stateValue, OvalEnum.Operation state_op)
        {
            OvalEnum.ResultEnumeration returnValue = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            try
            {
                switch (state_op)
                {
                    case OvalEnum.Operation.EQUALS_OPERATION:
                        if (objValue != stateValue)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                        if (objValue == stateValue)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.GREATER_THAN_OPERATION:
                        if (objValue <= stateValue)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.LESS_THAN_OPERATION:
                        if (objValue >= stateValue)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.GREATER_THAN_OR_EQUAL_OPERATION:
                        if (objValue < stateValue)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.LESS_THAN_OR_EQUAL_OPERATION:
                        if (objValue > stateValue)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// The bitwise operations act as logical AND and OR on the two flags: true with false gives
        /// FALSE under BITWISE_AND and TRUE under BITWISE_OR. Ordering operations are not handled
        /// and give UNKNOWN.
        /// </summary>
        public static OvalEnum.ResultEnumeration BooleanValueCompare(bool obj_bool, bool state_bool, OvalEnum.Operation state_op)
        {
            OvalEnum.ResultEnumeration returnValue = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            try
            {
                switch (state_op)
                {
                    case OvalEnum.Operation.EQUALS_OPERATION:
                        if (obj_bool != state_bool)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                        if (obj_bool == state_bool)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.BITWISE_AND_OPERATION:
                        if (!(obj_bool & state_bool))
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.BITWISE_OR_OPERATION:
                        if (!(obj_bool | state_bool))
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// Uses System.Version's operators, which compare Major, Minor, Build and Revision in turn.
        /// An undefined component counts as lower than 0, so "1.2" is less than "1.2.0" and EQUALS
        /// between them gives FALSE.
        /// </summary>
        public static OvalEnum.ResultEnumeration VersionValueCompare(Version obj_ver, Version state_ver, OvalEnum.Operation state_op)
        {
            OvalEnum.ResultEnumeration returnValue = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            try
            {
                switch (state_op)
                {
                    case OvalEnum.Operation.EQUALS_OPERATION:
                        if (obj_ver != state_ver)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                        if (obj_ver == state_ver)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.GREATER_THAN_OPERATION:
                        if (obj_ver <= state_ver)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.GREATER_THAN_OR_EQUAL_OPERATION:
                        if (obj_ver < state_ver)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.LESS_THAN_OPERATION:
                        if (obj_ver >= state_ver)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;

                    case OvalEnum.Operation.LESS_THAN_OR_EQUAL_OPERATION:
                        if (obj_ver > state_ver)
                        {
                            return OvalEnum.ResultEnumeration.FALSE_RESULT;
                        }
                        return OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.ProcessOvalDef, TraceLevel.Error, ex.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// Both strings are normalized by ConvertToProperVersion before comparison. That happens
        /// outside any try block, so a string the Version constructor rejects throws to the caller
        /// instead of producing UNKNOWN.
        /// </summary>
        public static OvalEnum.ResultEnumeration VersionValueCompare(string obj_str, string state_str, OvalEnum.Operation state_op)
        {
            Version ver1 = ConvertToProperVersion(obj_str);
            Version ver2 = ConvertToProperVersion(state_str);
            return VersionValueCompare(ver1, ver2, state_op);
        }

        /// <summary>
        /// Converts version string to proper version format. It does so by replacing any comma's or dashes to decimal point.
        /// If there is only one element, it appends ".0.0" to it. If there are more than 4 element(s), it truncates to 
        /// four elements.
        /// </summary>
        /// <param name="version">version string to convert</param>
        /// <returns>Version class with converted version elements</returns>
        private static Version ConvertToProperVersion(string version)
        {
            // A null or empty string counts as 0.0.0, so an empty value compared with "0.0.0"
            // under EQUALS gives TRUE.
            if (String.IsNullOrEmpty(version))
            {
                return new Version(0, 0, 0);
            }

            string s = version.Replace(",", ".").Replace("-", ".");
            var tokens = s.Split('.');
            var len = tokens.Length;
            if (len == 1)
            {
                return new Version(string.Format("{0}.{1}", tokens[0], "0.0"));
            }
            else if (len >= 4)
            {
                return new Version(string.Format("{0}.{1}.{2}.{3}", tokens[0], tokens[1], tokens[2], tokens[3]));
            }
            else
            {
                return new Version(s);
            }
        }

        /// <summary>
        /// Maps the check attribute to _check. The getter returns null for Unknown, which makes
        /// XmlSerializer omit the attribute when the document is written.
        /// </summary>
        [XmlAttribute(DataType="string")]
        public string check
        {
            get
            {
                if (this._check == OvalEnum.Check.Unknown)
                {
                    return null;
                }
                return StringEnum.GetStringValue(this._check);
            }
            set
            {
                this._check = (OvalEnum.Check) StringEnum.Parse(typeof(OvalEnum.Check), value, true);
            }
        }

        /// <summary>
        /// Maps the check_existence attribute to _checkExistence and, like check, returns null for
        /// Unknown so that the attribute is left out on output.
        /// </summary>
        [XmlAttribute("check_existence", DataType="string")]
        public string CheckExistence
        {
            get
            {
                if (this._checkExistence == OvalEnum.CheckExistence.Unknown)
                {
                    return null;
                }
                return StringEnum.GetStringValue(this._checkExistence);
            }
            set
            {
                this._checkExistence = (OvalEnum.CheckExistence) StringEnum.Parse(typeof(OvalEnum.CheckExistence), value, true);
            }
        }

        /// <summary>
        /// The test's object reference. Process resolves it against the target and gives up with
        /// UNKNOWN when it is null.
        /// </summary>
        [XmlElement("object", typeof(objectRefType))]
        public objectRefType myobj
        {
            get
            {
                return this._myobj;
            }
            set
            {
                this._myobj = value;
            }
        }

        /// <summary>
        /// The optional state reference. Process resolves it before collection and compares against
        /// it only after existence evaluates to TRUE.
        /// </summary>
        [XmlElement("state", typeof(stateRefType))]
        public stateRefType mystate
        {
            get
            {
                return this._mystate;
            }
            set
            {
                this._mystate = value;
            }
        }

        /// <summary>
        /// Bound to the notes element in the oval-definitions-5 namespace. No code in this class
        /// reads it during evaluation.
        /// </summary>
        [XmlElement("notes", typeof(NotesType), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public NotesType notes { get; set; }
    }
}
