using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Retina.Core.Logging;

namespace Retina.Core.Schedule
{
    /// <summary>
    /// Runs the added jobs at the times their schedules give. Each wake-up runs every event that
    /// fell between the previous wake-up (or Start) and now, then sleeps until the next event.
    /// </summary>
    public class ScheduleTimerBase
    {
        private readonly TimerJobList _jobs = new TimerJobList();
        private readonly object _lock = new object();
        private Timer _timer;
        private DateTime _lastTime;
        private bool _running;

        public void AddJob(TimerJob job)
        {
            lock (_lock)
            {
                _jobs.Add(job);
                if (_running)
                    scheduleNext();
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                _running = true;
                _lastTime = DateTime.Now;
                if (_timer == null)
                    _timer = new Timer(timerEvent);
                scheduleNext();
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _running = false;
                if (_timer != null)
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void scheduleNext()
        {
            DateTime next = _jobs.NextRunTime(_lastTime);
            if (next == DateTime.MaxValue)
                return;
            double due = Math.Max(0, (next - DateTime.Now).TotalMilliseconds);
            _timer.Change((long)Math.Min(due, int.MaxValue - 1), Timeout.Infinite);
        }

        private void timerEvent(object state)
        {
            DateTime begin, end;
            lock (_lock)
            {
                if (!_running)
                    return;
                begin = _lastTime;
                end = DateTime.Now;
                _lastTime = end;
            }

            foreach (TimerJob job in _jobs.Jobs)
            {
                job.Execute(this, begin, end);
            }

            lock (_lock)
            {
                if (_running)
                    scheduleNext();
            }
        }
    }

    /// <summary>
    /// A schedule and the method it calls.
    /// </summary>
    public class TimerJob
    {
        private readonly IScheduledItem _schedule;
        private readonly IMethodCall _method;

        public TimerJob(IScheduledItem schedule, IMethodCall method)
        {
            _schedule = schedule;
            _method = method;
        }

        public DateTime NextRunTime(DateTime time, bool IncludeStartTime)
        {
            return _schedule.NextRunTime(time, IncludeStartTime);
        }

        /// <summary>
        /// Calls the method once for every event from begin up to (not including) end, passing
        /// the sender and a ScheduledEventArgs with the event's time. A method that throws is
        /// logged and the timer goes on.
        /// </summary>
        public void Execute(object sender, DateTime begin, DateTime end)
        {
            ArrayList events = new ArrayList();
            _schedule.AddEventsInInterval(begin, end, events);
            foreach (DateTime eventTime in events)
            {
                try
                {
                    _method.Execute(new EventParameterSetter(sender, eventTime));
                }
                catch (Exception ex)
                {
                    Log.LogError(GetType().ToString(), "Execute", new object[] { eventTime }, ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
                }
            }
        }

        /// <summary>
        /// Supplies (sender, ScheduledEventArgs) to a method of the event-handler form.
        /// </summary>
        private class EventParameterSetter : IParameterSetter
        {
            private readonly object _sender;
            private readonly DateTime _time;

            public EventParameterSetter(object sender, DateTime time)
            {
                _sender = sender;
                _time = time;
            }

            public void reset()
            {
            }

            public bool GetParameterValue(ParameterInfo pi, int ParameterLoc, ref object parameter)
            {
                if (typeof(EventArgs).IsAssignableFrom(pi.ParameterType))
                    parameter = new ScheduledEventArgs(_time);
                else if (ParameterLoc == 0)
                    parameter = _sender;
                else
                    return false;
                return true;
            }
        }
    }

    /// <summary>
    /// Setters asked in order for each parameter; the first that answers gives the value.
    /// </summary>
    public class ParameterSetterList : IParameterSetter
    {
        private readonly List<IParameterSetter> _list = new List<IParameterSetter>();

        public void Add(IParameterSetter setter)
        {
            _list.Add(setter);
        }

        public void reset()
        {
            foreach (IParameterSetter setter in _list)
                setter.reset();
        }

        public bool GetParameterValue(ParameterInfo pi, int ParameterLoc, ref object parameter)
        {
            foreach (IParameterSetter setter in _list)
            {
                if (setter.GetParameterValue(pi, ParameterLoc, ref parameter))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Calls a delegate, its arguments filled by a parameter setter.
    /// </summary>
    public class DelegateMethodCall : IMethodCall
    {
        private readonly Delegate _delegate;
        private readonly ParameterSetterList _paramList = new ParameterSetterList();

        public DelegateMethodCall(Delegate method)
        {
            _delegate = method;
        }

        public ParameterSetterList ParamList
        {
            get { return _paramList; }
        }

        public object Execute()
        {
            return Execute(_paramList);
        }

        public object Execute(IParameterSetter Params)
        {
            ParameterInfo[] parameters = _delegate.Method.GetParameters();
            object[] values = new object[parameters.Length];
            Params.reset();
            for (int i = 0; i < parameters.Length; i++)
            {
                if (!Params.GetParameterValue(parameters[i], i, ref values[i]))
                    throw new ArgumentException("No value for parameter " + parameters[i].Name);
            }
            return _delegate.DynamicInvoke(values);
        }

        public void EventHandler(object obj, EventArgs e)
        {
            Execute();
        }

        public IAsyncResult BeginExecute(AsyncCallback callback, object obj)
        {
            Exec exec = new Exec(Execute);
            return exec.BeginInvoke(callback, obj);
        }

        public IAsyncResult BeginExecute(IParameterSetter Params, AsyncCallback callback, object obj)
        {
            Exec2 exec = new Exec2(Execute);
            return exec.BeginInvoke(Params, callback, obj);
        }
    }

    /// <summary>
    /// Events at start, start + interval, start + 2 * interval, ...
    /// </summary>
    public class SimpleInterval : IScheduledItem
    {
        private readonly DateTime _startTime;
        private readonly TimeSpan _interval;

        public SimpleInterval(DateTime StartTime, TimeSpan Interval)
        {
            _startTime = StartTime;
            _interval = Interval;
        }

        public void AddEventsInInterval(DateTime Begin, DateTime End, ArrayList List)
        {
            for (DateTime t = NextRunTime(Begin, true); t < End; t = t + _interval)
                List.Add(t);
        }

        public DateTime NextRunTime(DateTime time, bool IncludeStartTime)
        {
            if (time < _startTime || (IncludeStartTime && time == _startTime))
                return _startTime;
            long steps = (time - _startTime).Ticks / _interval.Ticks;
            DateTime next = _startTime + TimeSpan.FromTicks(steps * _interval.Ticks);
            if (next < time || (next == time && !IncludeStartTime))
                next = next + _interval;
            return next;
        }
    }
}
