using System;
using System.Collections.Generic;
using System.Collections;

using Retina.Core.Utilities;
using Retina.Core.ReportTypes;
using Retina.Core.enums;
using Retina.Core.Logging;
using System.Reflection;

namespace Retina.Core.Schedule
{
	/// <summary>
	/// Interface used when anything that can be executed from scheduler needs to set its parameters
	/// outside of the caller url.
	/// </summary>
	public interface IParameterSetter {
	
		/// <summary>
		/// Called before doing anything else.  Allows the class to initialize anything it needs to
		/// such as remembering the order of parameters.
		/// </summary>
		void reset();

		/// <summary>
		/// Called after reset in the order that the parameters appear in the method to be executed.
		/// This method setups up the method parameters for execution.
		/// </summary>
		/// <param name="pi">ParameterInfo for the parameter that is being setup</param>
		/// <param name="ParameterLoc">zero based index of the parameter</param>
		/// <param name="parameter">the value of the parameter</param>
		/// <returns>true to continue, false to abort</returns>
		bool GetParameterValue(ParameterInfo pi, int ParameterLoc, ref object parameter);
	
	}

    /// <summary>
    /// Describes how to execute something from the schedule
    /// </summary>
    public interface IMethodCall
    {
        /// <summary>
        /// List of Name/Value pairs for parameters to be passed to the method when executed
        /// </summary>
		ParameterSetterList ParamList { get; }
        /// <summary>
        /// Executes the method - Parameters are not supported
        /// </summary>
        /// <returns>return value</returns>
        object Execute();
		/// <summary>
		/// Executes the method with user-setable parameters
		/// </summary>
		/// <param name="Params">A custom object used to set the parameters values</param>
		object Execute(IParameterSetter Params);

        /// <summary>
        /// Eventhandler conforming to a System.Event pattern.  Will call this.Execute()
        /// </summary>
        void EventHandler(object obj, EventArgs e);
        /// <summary>
        /// Async pattern implementation for Execute.  See C# help.
        /// </summary>
        IAsyncResult BeginExecute(AsyncCallback callback, object obj);

		/// <summary>
		/// Async pattern implementation with direct parameter setting.  See C# help.
		/// </summary>
		IAsyncResult BeginExecute(IParameterSetter Params, AsyncCallback callback, object obj);

    }

    /// <summary>
    /// A node that can be executed on based on its contstructed schedule.
    /// </summary>
    public interface IScheduledItem
    {
        /// <summary>
        /// Calculates and adds Eventtime items to the list that fall within the specified range
        /// </summary>
        /// <param name="Begin">Begin the range</param>
        /// <param name="End">End of the range</param>
        /// <param name="List">Array that will contain the new EventTimes</param>
        void AddEventsInInterval(DateTime Begin, DateTime End, ArrayList List);
        /// <summary>
        /// Returns the next runtime
        /// </summary>
        /// <param name="time">The period after which to query</param>
        /// <param name="IncludeStartTime">true include the start time, false to not include start time</param>
        DateTime NextRunTime(DateTime time, bool IncludeStartTime);

    }

	/// <summary>
	/// This interface is used to filter schedule results by processing the results in
	/// some manor.
	/// </summary>
	public interface IResultFilter
	{
		/// <summary>
		/// This method is called to filter the results given a valid range.
		/// </summary>
		/// <param name="Start">Begin the range</param>
		/// <param name="End">End of the range</param>
		/// <param name="List">Array that will contain the new EventTimes</param>
		void FilterResultsInInterval(DateTime Start, DateTime End, ArrayList List);
	}

    /// <summary>
    /// Defines when to remove time markers from the time in the future
    /// </summary>
    public enum EventTimeBase
    {
        /// <summary>
        /// Remove millseconds
        /// </summary>
        BySecond = 1,
        /// <summary>
        /// Remove seconds and milliseconds
        /// </summary>
        ByMinute, 
        /// <summary>
        /// Remove minutes, seconds, and millseconds
        /// </summary>
        Hourly,    
        /// <summary>
        /// Remove hours, minutes, seconds, and millisecotnds
        /// </summary>
        Daily,     
        /// <summary>
        /// Unused
        /// </summary>
        Weekly,    
        /// <summary>
        /// Unused
        /// </summary>
        Monthly    
    }

    /// <summary>
    /// Signature for handlers raised when a scheduled item fires. Event data travels in
    /// ScheduledEventArgs.
    /// </summary>
    public delegate void ScheduledEventHandler(object sender, ScheduledEventArgs e);
    /// <summary>
    /// Same sender/args shape as ScheduledEventHandler, but the payload is ReportEventArgs.
    /// </summary>
    public delegate void ReportEventHandler(object sender, ReportEventArgs e);

    /// <summary>
    /// Lets a failure reach subscribers as event data in ExceptionEventArgs instead of as a thrown
    /// exception.
    /// </summary>
    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs Args);

    /// <summary>
    /// Matches IMethodCall.Execute() with no parameters. It is internal, so code outside this
    /// assembly goes through IMethodCall.
    /// </summary>
    internal delegate object Exec();
    /// <summary>
    /// Matches Execute(IParameterSetter). Per that interface, the setter gets reset() first, then
    /// one GetParameterValue call per parameter in declaration order, and a false return aborts.
    /// </summary>
    internal delegate object Exec2(IParameterSetter Params);

    /// <summary>
    /// Interface defines the behaviors of the component to read and write execution time to the storage (or file).
    /// </summary>
    public interface IEventStorage
    {
        /// <summary>
        /// Records the last execution time.
        /// </summary>
        /// <param name="Time">System DateTime of the execution time.</param>
        void RecordLastTime(DateTime Time);

        /// <summary>
        /// Retreives the record of last time of execution.
        /// </summary>
        /// <returns>DateTime of the last time of execution.</returns>
        DateTime ReadLastTime();
    }

}

namespace Retina.Core.Utilities
{
    /// <summary>
    /// Struct contains the Name/Value among all in some kind of collection of Name/Value pairs.
    /// </summary>
    public struct IPCountInformation
    {
        /// <summary>
        /// The value element of the struct.
        /// </summary>
        public int IPCount;
        /// <summary>
        /// The name element of the struct.
        /// </summary>
        public string IPCountText;
    }
}
