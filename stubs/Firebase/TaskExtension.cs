// Stand-in for Firebase's task extensions: the continuation is handed to the engine's main thread,
// which runs it in its next frame.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread<T>(this Task<T> _task, Action<Task<T>> _continuation)
        {
            return _task.ContinueWith(t => Engine.OnMainThread(() => _continuation(t)));
        }
    }
}
