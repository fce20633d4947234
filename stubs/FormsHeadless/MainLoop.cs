// Stands in for a phone's main (UI) thread, Android's Looper: one thread that runs posted work, timers and
// the continuations of awaits started on it, one at a time, and after each burst of work a frame (what the
// renderers would redraw). It also tells when it is idle, which a phone never needs to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FormsHeadless
{
    internal sealed class MainLoop : SynchronizationContext
    {
        private sealed class LoopTimer
        {
            public DateTime Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
            public bool Fired;
            public bool Background;
        }

        private readonly object _gate = new object();
        private readonly Queue<(SendOrPostCallback Callback, object State)> _queue = new Queue<(SendOrPostCallback, object)>();
        private readonly List<LoopTimer> _timers = new List<LoopTimer>();
        private readonly Thread _thread;
        private int _asyncVoidOperations;
        private bool _executing;
        private bool _dirty;
        private DateTime _lastActivity = DateTime.UtcNow;

        public MainLoop(Func<bool> frame)
        {
            Frame = frame;
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        /// <summary>Runs when the queue drains after work; true when it changed something (another frame follows).</summary>
        private Func<bool> Frame { get; }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_gate)
            {
                _queue.Enqueue((d, state));
                _dirty = true;
                Monitor.PulseAll(_gate);
            }
        }

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        // async void methods started on this thread (event handlers, Command lambdas) count as pending work.
        public override void OperationStarted() => Interlocked.Increment(ref _asyncVoidOperations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _asyncVoidOperations);

        public void MarkDirty() => Post(_ => { }, null);

        /// <summary>Device.StartTimer: the callback runs here every interval while it returns true. Background
        /// timers (the animation ticker) never keep the loop from being idle.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback, bool background = false)
        {
            lock (_gate)
            {
                _timers.Add(new LoopTimer { Due = DateTime.UtcNow + interval, Interval = interval, Callback = callback, Background = background });
                Monitor.PulseAll(_gate);
            }
        }

        public void Invoke(Action action)
        {
            if (IsMainThread)
            {
                action();
                return;
            }
            InvokeAsync(() =>
            {
                action();
                return Task.CompletedTask;
            }).GetAwaiter().GetResult();
        }

        public Task InvokeAsync(Func<Task> function)
        {
            var started = new TaskCompletionSource<Task>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try
                {
                    started.SetResult(function());
                }
                catch (Exception ex)
                {
                    started.SetException(ex);
                }
            }, null);
            return started.Task.Unwrap();
        }

        /// <summary>True when nothing is queued or running, no timer's first run is due within the horizon, no
        /// async void method runs (unless told to ignore them), no other work is pending, and all was quiet for
        /// the settle time.</summary>
        public bool IsIdle(TimeSpan settle, TimeSpan timerHorizon, bool ignoreAsyncVoid, int pendingWork)
        {
            lock (_gate)
            {
                var now = DateTime.UtcNow;
                return _queue.Count == 0 && !_executing && !_dirty && pendingWork == 0
                    && (ignoreAsyncVoid || Volatile.Read(ref _asyncVoidOperations) <= 0)
                    && !_timers.Any(t => !t.Background && !t.Fired && t.Due <= now + timerHorizon)
                    && now - _lastActivity >= settle;
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                (SendOrPostCallback Callback, object State) work = default;
                LoopTimer timer = null;
                lock (_gate)
                {
                    while (true)
                    {
                        var now = DateTime.UtcNow;
                        if (_queue.Count > 0)
                        {
                            work = _queue.Dequeue();
                            break;
                        }
                        timer = _timers.Where(t => t.Due <= now).OrderBy(t => t.Due).FirstOrDefault();
                        if (timer != null)
                        {
                            _timers.Remove(timer);
                            break;
                        }
                        if (_dirty)
                        {
                            _dirty = false;
                            break;
                        }
                        var wait = _timers.Count == 0 ? Timeout.InfiniteTimeSpan : _timers.Min(t => t.Due) - now;
                        Monitor.Wait(_gate, wait < TimeSpan.Zero ? TimeSpan.Zero : wait);
                    }
                    _executing = true;
                }
                bool again = false;
                try
                {
                    if (work.Callback != null)
                    {
                        work.Callback(work.State);
                    }
                    else if (timer != null && timer.Callback())
                    {
                        timer.Fired = true;
                        timer.Due = DateTime.UtcNow + timer.Interval;
                        lock (_gate)
                        {
                            _timers.Add(timer);
                        }
                    }
                    else if (timer == null)
                    {
                        again = Frame();
                    }
                }
                catch (Exception ex)
                {
                    HeadlessPlatform.Report(ex);
                }
                lock (_gate)
                {
                    _executing = false;
                    if (timer == null || !timer.Background)
                    {
                        _lastActivity = DateTime.UtcNow;
                        _dirty |= timer != null || again;
                    }
                }
            }
        }
    }
}
