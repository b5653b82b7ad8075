/*
 * Derives an aggregate status and a joined caption from an observable collection of tasks,
 * recomputing both on every read.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System;
using SELTARIX.Core.Enums;

namespace SELTARIX.Core.Tasks
{
    public class TaskGroup : ObservableCollection<Task>
    {
        public TaskGroup()
            : base()
        {
        }

        public TaskStatus Status
        {
            get
            {
                // Checks run in priority order: all Ended, then any error, then any cancel, then
                // all NeedToPrepare, else Downloading. So Ended, EndedWithError and Canceled
                // together give EndedWithError, and an empty group reports Ended.
                if (this.Count(t => t.Status == TaskStatus.Ended) == this.Count())
                    return TaskStatus.Ended;
                else if (this.Count(t => t.Status == TaskStatus.EndedWithError) > 0)
                    return TaskStatus.EndedWithError;
                else if (this.Count(t => t.Status == TaskStatus.Canceled) > 0)
                    return TaskStatus.Canceled;
                else if (this.Count(t => t.Status == TaskStatus.NeedToPrepare) == this.Count()) //need to prepare
                    return TaskStatus.NeedToPrepare;
                else
                    return TaskStatus.Downloading;
            }
        }

        public string GroupCaption
        {
            get
            {
                var caption = String.Empty;
                foreach(var subtask in this)
                {
                    // Each caption gets a leading separator, so captions A and B give "\ A\ B",
                    // and an empty group gives an empty string.
                    caption += "\\ " + subtask.Caption;
                }
                return caption;
            }
        }
    }
}
