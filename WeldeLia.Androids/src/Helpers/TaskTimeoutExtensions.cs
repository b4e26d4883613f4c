/*
 * Awaits the task against a delay in milliseconds; if the delay finishes first, it sets
 * CommonHelper.IsTimeoutSession and returns default(T) without cancelling the task.
 */
using System;
using System.Threading.Tasks;

namespace WeldeLia.Androids.Helpers
{
    public static class TaskTimeoutExtensions
    {
        public static async Task<T> WithTimeout<T>(this Task<T> task, int duration)
        {
            var firstFinished = await Task.WhenAny(task, Task.Delay(duration)).ConfigureAwait(false);

            if (firstFinished is Task<T>)
                return task.Result;

            CommonHelper.IsTimeoutSession = true;
            return default(T);
        }
    }
}
