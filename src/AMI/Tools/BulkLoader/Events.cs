/*
 * Carries the names of activities and tasks, plus a progress message or an elapsed value, in plain
 * settable objects for event notifications. Each class is a separate type with its own private
 * field and public property. None of them derives from EventArgs or holds any logic, so whoever
 * raises an event fills in the properties before passing the object on.
 */
namespace PrireVik.AMI.Tools.BulkLoader
{
    public class ActivityStartEventArgs
    {
        private string _activityName;

        public string ActivityName
        {
            get { return _activityName; }
            set { _activityName = value; }
        }
    }

    public class ActivityEndEventArgs
    {
        private string _activityName;

        public string ActivityName
        {
            get { return _activityName; }
            set { _activityName = value; }
        }
    }

    public class TaskStartEventArgs
    {
        private string _taskName;

        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }
    }

    public class TaskProgessEventArgs
    {
        private string _taskName;

        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }

        private string _progressMessage;

        public string ProgressMessage
        {
            get { return _progressMessage; }
            set { _progressMessage = value; }
        }

    }

    public class TaskEndEventArgs
    {
        private string _taskName;

        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }

        private long? _timeTook;

        /// <summary>
        /// Nullable, so a handler must allow for no value at all; nothing here fixes the unit.
        /// </summary>
        public long? TimeTook
        {
            get { return _timeTook; }
            set { _timeTook = value; }
        }

    }
}
