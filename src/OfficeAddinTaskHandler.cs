/*
 * Queues named add-in tasks by their Key and runs them in batches on a new
 * single-threaded-apartment thread, either at once or when a one-shot timer fires, and each
 * delayed queue call pushes that timer back. A run starts, under a lock, every task still in the
 * Created state and raises Start with their names. It then waits for all tasks in the dictionary,
 * raises TaskException for faulted ones, removes and disposes them, raises Finish, and runs again
 * if more were queued.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galvato.MicrosoftOfficeAddin
{
    internal class OfficeAddinTaskHandler
    {
        public event EventHandler<EventArgs> Finish;

        public event EventHandler<MessageEventArgs> Start;

        public event EventHandler<TaskEventArgs> TaskException;

        public event EventHandler<TaskEventArgs> TaskQueued;

        private readonly int _waitTime;
        /// <summary>
        /// Holds queued and running tasks by Key; an entry leaves only after the batch it was
        /// snapshotted in has completed.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Task> _tasks = new ConcurrentDictionary<Guid, Task>();
        private System.Threading.Timer _delayedExecuteTimer;
        /// <summary>
        /// Serializes picking and starting Created tasks, because calling Start on an already
        /// started Task throws InvalidOperationException.
        /// </summary>
        private readonly object _startLock = new object();
        private OfficeAddin _officeAddin;

        protected void OnFinish(EventArgs e)
        {
            Finish?.Invoke(this, e);
        }

        protected void OnStart(MessageEventArgs e)
        {
            Start?.Invoke(this, e);
        }

        protected void OnTaskException(TaskEventArgs e)
        {
            TaskException?.Invoke(this, e);
        }

        protected void OnTaskQueued(TaskEventArgs e)
        {
            TaskQueued?.Invoke(this, e);
        }

        public OfficeAddinTaskHandler(OfficeAddin officeAddin, int waitTime)
        {
            this._officeAddin = officeAddin;
            this._waitTime = waitTime;
        }

        public bool IsRunning { get; private set; }

        public void QueueTask(string name, Action action, bool delayed = true)
        {
            QueueTask(new OfficeAddinTask(name, action), delayed);
        }

        public void QueueTask(OfficeAddinTask task, bool delayed)
        {
            // A task whose Key is already present is not added, but TaskQueued is still raised and
            // a run is still scheduled.
            _tasks.TryAdd(task.Key, task);

            OnTaskQueued(new TaskEventArgs(task));

            if (delayed)
            {
                ResetDelayedExecutionTimer();
            }
            else
            {
                RunTasks();
            }
        }

        public void RunTasks()
        {
            var thread = new Thread(RunTasks2);
            // Each run gets its own new STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public void RunTasks2()
        {
            // Do nothing if no tasks have been queued
            if (_tasks.Count == 0)
            {
                return;
            }

            // Do nothing if add-in is exiting
            if (_officeAddin.IsApplicationExiting)
            {
                return;
            }

            // If some tasks are running, then restart the delay timer
            if (_tasks.Any(task => task.Value.Status == TaskStatus.Running))
            {
                // Execution continues after the reset, so new tasks still start now, and another
                // pass follows once the wait time has passed.
                ResetDelayedExecutionTimer();
            }

            lock (_startLock)
            {
                // Get all tasks that are newly queued
                var newTasks = _tasks.Values.Where(task => task.Status == TaskStatus.Created);

                // Run the new tasks
                if (newTasks.Any())
                {
                    // newTasks is a lazy query, so this Select and the foreach below each evaluate
                    // it again against current task states inside the lock.
                    OnStart(new MessageEventArgs(string.Join(", ", newTasks.Select(t => ((OfficeAddinTask)t).Name))));

                    foreach (var task in newTasks)
                    {
                        task.Start();
                    }
                }
            }

            // Continue after all tasks finish running
            Task.Factory.ContinueWhenAll(_tasks.Values.ToArray(), tasks =>
            {
                // Raise exception events for all failed taks
                tasks.Where(t => t.IsFaulted).ToList().ForEach(t => OnTaskException(new TaskEventArgs(t as OfficeAddinTask)));

                // Remove the finished tasks from the queue
                Task removed = null;
                // TryRemove ensures a task also removed by an overlapping continuation is disposed
                // only once.
                foreach (OfficeAddinTask task in tasks)
                {
                    if (_tasks.TryRemove(task.Key, out removed))
                    {
                        task.Dispose();
                    }
                }

                OnFinish(new EventArgs());

                // Run again if new tasks were queued
                if (_tasks.Count > 0)
                {
                    // This repeat pass runs on the continuation's thread, not on a new STA thread.
                    RunTasks2();
                }
            });
        }

        public void WaitForRunningTasks()
        {
            var runningTasks = _tasks.Values.Where(task => task.Status == TaskStatus.Running).ToArray();

            OfficeAddinLogger.Logger.Information("Running Tasks {0}", runningTasks.Length);

            if (runningTasks.Length > 0)
            {
                // Blocks until every task running at the time of the snapshot completes or the
                // configured timeout passes; tasks still in Created state are not waited on.
                Task.WaitAll(runningTasks, OfficeAddinSettings.SettingTaskTimeout);
            }
        }

        private void ResetDelayedExecutionTimer()
        {
            if (_delayedExecuteTimer == null)
            {
                // The timer fires once (period Infinite); with a wait time of 2000 ms, queueing at
                // 0 ms and again at 1500 ms moves the run to 3500 ms.
                _delayedExecuteTimer = new System.Threading.Timer(t => RunTasks(), null, _waitTime, System.Threading.Timeout.Infinite);
            }
            else
            {
                _delayedExecuteTimer.Change(_waitTime, System.Threading.Timeout.Infinite);
            }
        }

    }

    internal class TaskEventArgs : EventArgs
    {
        /// <summary>
        /// The task may be null when the caller cast with as from a Task that is not an
        /// OfficeAddinTask.
        /// </summary>
        public TaskEventArgs(OfficeAddinTask task)
        {
            Task = task;
        }

        public OfficeAddinTask Task { get; protected set; }
    }
}
