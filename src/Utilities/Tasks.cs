using System.Threading.Tasks;

namespace Utilities
{
    public static class Tasks
    {
        /// <summary>
        /// Lets the task run on unawaited; a fault is observed so it is not left as an unobserved
        /// task exception.
        /// </summary>
        public static void Forget(Task task)
        {
            task.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
