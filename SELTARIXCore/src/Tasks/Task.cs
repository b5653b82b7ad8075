using SELTARIX.Core.Enums;

namespace SELTARIX.Core.Tasks
{
    public class Task
    {
        public TaskStatus Status { get; set; }

        public string Caption { get; set; }
    }
}
