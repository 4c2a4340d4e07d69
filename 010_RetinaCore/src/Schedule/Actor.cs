/*
 * Runs scheduled callbacks and finds when the next one is due. ScheduleTimer gathers subscribers
 * into one multicast handler, and AddEvent wraps that handler with a schedule in a TimerJob that
 * it passes to the base class. TimerJobList keeps TimerJob entries and reports the earliest next
 * run time among them. The two EventArgs classes carry an event time, plus an exception in the
 * error case.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Retina.Core.Schedule
{
    public class ScheduleTimer : ScheduleTimerBase
    {
        /// <summary>
        /// The combined handler for all subscribers. The Elapsed accessors swap in a new delegate
        /// rather than changing this one in place.
        /// </summary>
        ScheduledEventHandler _Elapsed;

        /// <summary>
        /// Delegates are immutable, so each job keeps the handler set that existed when AddEvent
        /// was called. Handlers subscribed later do not reach jobs that were added earlier.
        /// </summary>
        public void AddEvent(IScheduledItem Schedule)
        {
            // Null means nobody has subscribed to Elapsed yet. Jobs must be added after at least
            // one subscription.
            if (_Elapsed == null)
                throw new System.ArgumentNullException("Elapsed", "member variable is null.");

            AddJob(new TimerJob(Schedule, new DelegateMethodCall(_Elapsed)));
        }

        public event ScheduledEventHandler Elapsed
        {
            add
            {
                ScheduledEventHandler oldHandler;
                ScheduledEventHandler currentHandler = _Elapsed;

                // This is a lock-free retry loop. If another thread changed _Elapsed between the
                // read and the swap, CompareExchange returns that newer value, and the combine is
                // redone on it so no subscription is lost.
                do
                {
                    oldHandler = currentHandler;
                    ScheduledEventHandler newHandler = (ScheduledEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<ScheduledEventHandler>(ref _Elapsed,
                                                                                        newHandler,
                                                                                        oldHandler);
                } while (currentHandler != oldHandler);
            }

            remove
            {
                ScheduledEventHandler oldHandler;
                ScheduledEventHandler currentHandler = _Elapsed;

                do
                {
                    oldHandler = currentHandler;
                    // Removing the last subscriber gives null here. After that, AddEvent throws
                    // until someone subscribes again.
                    ScheduledEventHandler newHandler = (ScheduledEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<ScheduledEventHandler>(ref _Elapsed,
                                                                                        newHandler,
                                                                                        oldHandler);
                } while (currentHandler != oldHandler);
            }
        }
    }

    public class ExceptionEventArgs : System.EventArgs
    {
        public System.DateTime EventTime;
        public System.Exception Error;

        public ExceptionEventArgs(System.DateTime eventTime, System.Exception e)
        {
            EventTime = eventTime;
            Error = e;
        }
    }

    public class ScheduledEventArgs : System.EventArgs
    {
        public System.DateTime EventTime;

        public ScheduledEventArgs(System.DateTime eventTime)
        {
            EventTime = eventTime;
        }
    }

    public class TimerJobList
    {
        private System.Collections.ArrayList _List;

        public TimerJobList()
        {
            _List = new System.Collections.ArrayList();
        }

        public void Add(TimerJob Event)
        {
            _List.Add(Event);
        }

        public void Clear()
        {
            _List.Clear();
        }

        /// <summary>
        /// Returns the minimum of each job's next run time. With jobs due at 10:05 and 10:02, the
        /// result is 10:02. An empty list returns DateTime.MaxValue.
        /// </summary>
        public System.DateTime NextRunTime(System.DateTime time)
        {
            System.DateTime result = System.DateTime.MaxValue;

            foreach (TimerJob Event in _List)
            {
                System.DateTime r = Event.NextRunTime(time, true);
                result = (r < result) ? r : result;
            }

            return result;
        }

        /// <summary>
        /// Returns a new array on each read, so changing the array does not change the list.
        /// </summary>
        public TimerJob[] Jobs { get { return (TimerJob[])_List.ToArray(typeof(TimerJob)); } }
    }
}
