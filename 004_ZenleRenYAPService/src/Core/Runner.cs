/*
 * Runs ICommand objects either on the caller's thread (Sync) or on one background task at a time
 * (Async). Async, Stop and IsAlive share the single _task field and each takes _lock around it.
 * Async starts a new task only when there is none or the previous one is no longer running or
 * waiting to run; otherwise it returns false. Stop waits briefly for the current task and then
 * forgets it. Commands on the background task are wrapped by ExecuteCmd, so a failing command
 * yields false rather than a faulted task.
 */
namespace ZenleRen.YAP.Service.Core
{
    using Common;
    using ServiceCommands;
    using System;
    using System.Threading.Tasks;

    public class Runner
    {
        /// <summary>
        /// Static, so every Runner instance writes to the same logger.
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();
        private readonly object _lock = new object();
        /// <summary>
        /// Only handle to the background command; it is null before the first Async and after each
        /// Stop.
        /// </summary>
        private Task<bool> _task;

        public bool Async(ICommand command)
        {
            try
            {
                System.Threading.Monitor.Enter(_lock);
                bool executed = false;
                Assert.ThrowExceptionIfNull(command, "command", "Runner::Async ERROR: command cannot be null");

                try
                {
                    // A task that has finished, for example with status RanToCompletion, counts as
                    // not alive, so a new command replaces it; a Running one makes Async return
                    // false without starting anything.
                    if (_task == null || this.isAlive_internal() == false)
                    {
                        ICommand cmd = command;
                        // ExecuteCmd swallows exceptions, so the task's bool result is false on
                        // failure.
                        _task = Task.Factory.StartNew(() =>
                        {
                            return ExecuteCmd(cmd);
                        });

                        logger.Debug("Runner Async - Task: " + _task + " , Command: " + command);

                        executed = true;
                    }
                }
                catch (Exception e)
                {
                    executed = false;
                    logger.Error("Runner Async failed - Command: " + command + " Exception:" + e.ToString());
                }

                return executed;
            }
            finally
            {
                System.Threading.Monitor.Exit(_lock);
            }
        }

        /// <summary>
        /// Turns any exception from the command into a logged error, a Sentry report and a false
        /// result.
        /// </summary>
        private bool ExecuteCmd(ICommand command)
        {
            try
            {
                return command.Execute();
            }
            catch (Exception e)
            {
                logger.Error(e.ToString());
                Telemetry.SendErrorLogtoSentry(e);
                return false;
            }
        }

        public bool Stop()
        {
            try
            {
                System.Threading.Monitor.Enter(_lock);
                bool stopped = false;
                Task<bool> lastTask = _task;

                if (_task != null)
                {
                    // The wait is limited to 1000 ms and does not cancel anything; if the task is
                    // still running, stopped stays false but the field is cleared anyway, so the
                    // next Async may start another task.
                    _task.Wait(1000);

                    stopped = (_task.Status == TaskStatus.RanToCompletion ||
                                _task.Status == TaskStatus.Canceled ||
                                _task.Status == TaskStatus.Faulted);

                    _task = null;
                }

                logger.Debug("Runner Stop - Task: " + lastTask);
                return stopped;
            }
            finally
            {
                System.Threading.Monitor.Exit(_lock);
            }
        }

        public bool IsAlive()
        {
            bool alive = false;

            try
            {
                System.Threading.Monitor.Enter(_lock);
                alive = isAlive_internal();
            }
            finally
            {
                System.Threading.Monitor.Exit(_lock);
            }

            return alive;
        }

        /// <summary>
        /// Runs on the caller's thread without taking _lock, and exceptions from Execute reach the
        /// caller.
        /// </summary>
        public bool Sync(ICommand command)
        {
            Assert.ThrowExceptionIfNull(command, "command", "Runner::Sync ERROR: command cannot be null");
            bool executed = command.Execute();
            return executed;
        }

        /// <summary>
        /// Callers must already hold _lock; only Running and WaitingToRun count as alive.
        /// </summary>
        private bool isAlive_internal()
        {
            bool alive = false;

            if (_task != null)
            {
                alive = (_task.Status == TaskStatus.Running ||
                            _task.Status == TaskStatus.WaitingToRun);
            }

            return alive;
        }
    }
}
