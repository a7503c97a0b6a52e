/*
 * Runs actions for tasks fetched from RestService and keeps the same work from running twice at
 * once. A positive id runs that one task. Any other id fetches the whole list and runs each entry
 * in turn. A call that arrives while such a list run is active only requests one more pass. All
 * state is guarded by _Sync.
 */
using veldatroClientBase.Interfaces;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace veldatroClientBase.Services
{
    public class TaskRunService
    {
        #region Fields ********************************

        private readonly RestService _RestService;

        /// <summary>
        /// Overlapping list-run requests set _ReRunZero and collapse into a single extra pass.
        /// </summary>
        private bool _IsRunningZero;
        private bool _ReRunZero;

        private object _Sync = new Object();

        /// <summary>
        /// Keys of the single tasks now running; the values are unused, so the dictionary acts as a
        /// set.
        /// </summary>
        private Dictionary<string, object> _RunDic = new Dictionary<string, object>();

        #endregion

        #region Ctor **********************************

        public TaskRunService(
            RestService restService)
        {
            _RestService = restService;
        }

        #endregion

        #region Public ********************************

        public async Task Run<T>(string taskTyp, int idTask, Func<T, Task> action)
            where T : ITaskItem
        {
            if (idTask > 0)
            {
                await RunSingle<T>(taskTyp, idTask, action);
                return;
            }

            lock (_Sync)
            {
                if (_IsRunningZero)
                {
                    _ReRunZero = true;
                    return;
                }

                _IsRunningZero = true;
            }
            try
            {
                var taskList = await _RestService.GetTaskListAsync<T>(taskTyp, idTask);
                foreach (var task in taskList)
                {
                    // Going through RunSingle means a task already running from a direct call is
                    // skipped here.
                    await RunSingle<T>(taskTyp, task.Id, action);
                }
            }
            catch (Exception)
            {
                lock (_Sync)
                {
                    // Clearing the flag before rethrowing lets a later call start a list run
                    // again.
                    _IsRunningZero = false;
                }
                throw;
            }

            bool reRun = false;

            lock (_Sync)
            {
                _IsRunningZero = false;
                reRun = _ReRunZero;
                _ReRunZero = false;
            }
            if (reRun)
            {
                await Run<T>(taskTyp,idTask, action);
            }
        }

        #endregion

        #region Internel ******************************

        private async Task RunSingle<T>(string taskTyp, int idTask, Func<T, Task> action)
             where T : ITaskItem
        {
            // Example: type "Druck" with id 7 gives "Druck;7", and a second call with that key
            // returns while the first runs.
            string key = $"{taskTyp};{idTask}";

            lock (_Sync)
            {
                if (_RunDic.ContainsKey(key))
                    return;

                _RunDic.Add(key, null);
            }

            try
            {

                // The task is fetched again by id. Only the first result reaches the action, and
                // an empty result skips it.
                var taskList = await _RestService.GetTaskListAsync<T>(taskTyp, idTask);
                if (!taskList.Any())
                    return;

                var task = taskList.FirstOrDefault();

                await action(task);
            }
            finally
            {
                lock (_Sync)
                {
                    _RunDic.Remove(key);
                }
            }
        }

        #endregion
    }
}
