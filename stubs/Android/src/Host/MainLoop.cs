// Stand-in for Android's main looper: the UI thread's message queue. Whoever drives the stand-in
// (a test or the device stand-in) runs it with RunUntilIdle; async continuations, Handler.Post and
// RunOnUiThread all land here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.Host
{
	public static class MainLoop
	{
		static readonly object gate = new object();
		static readonly Queue<Action> queue = new Queue<Action>();
		static int pendingOperations;
		static int pendingDelayed;
		static readonly LoopContext context = new LoopContext();

		public static int UiThreadId { get; private set; } = -1;

		public static SynchronizationContext Context => context;

		public static bool IsUiThread => Thread.CurrentThread.ManagedThreadId == UiThreadId;

		/// <summary>Makes the calling thread the UI thread.</summary>
		public static void Install()
		{
			UiThreadId = Thread.CurrentThread.ManagedThreadId;
			SynchronizationContext.SetSynchronizationContext(context);
		}

		public static void Post(Action action)
		{
			lock (gate)
			{
				queue.Enqueue(action);
				Monitor.PulseAll(gate);
			}
		}

		public static void PostDelayed(Action action, long delayMillis)
		{
			if (delayMillis <= 0) { Post(action); return; }
			lock (gate) pendingDelayed++;
			var timer = new Timer(_ =>
			{
				lock (gate)
				{
					pendingDelayed--;
					queue.Enqueue(action);
					Monitor.PulseAll(gate);
				}
			});
			timer.Change(delayMillis, Timeout.Infinite);
			lock (timers) timers.Add(timer);
		}

		static readonly List<Timer> timers = new List<Timer>();

		public static void OperationStarted()
		{
			lock (gate) pendingOperations++;
		}

		public static void OperationCompleted()
		{
			lock (gate)
			{
				pendingOperations--;
				Monitor.PulseAll(gate);
			}
		}

		/// <summary>
		/// Runs queued work on the calling thread until nothing is queued and no async operation,
		/// download or delayed post is pending. Returns false when the timeout passed first.
		/// </summary>
		public static bool RunUntilIdle(int timeoutMillis = 20000)
		{
			if (!IsUiThread || SynchronizationContext.Current != context)
				Install();
			var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMillis);
			var lastWork = DateTime.UtcNow;
			while (true)
			{
				Action next = null;
				lock (gate)
				{
					if (queue.Count > 0)
						next = queue.Dequeue();
					else if (pendingOperations <= 0 && pendingDelayed <= 0)
						return true;
					else if (DateTime.UtcNow - lastWork > TimeSpan.FromSeconds(1) && AndroidHost.OpenDialogs.Any(d => !(d is Android.App.ProgressDialog)))
						return true; // the app waits for the user's answer to a dialog
					else
					{
						var left = deadline - DateTime.UtcNow;
						if (left <= TimeSpan.Zero)
							return false;
						Monitor.Wait(gate, left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
						continue;
					}
				}
				try
				{
					next();
					lastWork = DateTime.UtcNow;
				}
				catch (Exception ex)
				{
					AndroidHost.ReportCrash(ex);
				}
				if (DateTime.UtcNow > deadline)
					return false;
			}
		}

		/// <summary>Drops everything queued; used when the host is reset between tests.</summary>
		public static void Clear()
		{
			lock (gate)
			{
				queue.Clear();
				pendingOperations = 0;
				pendingDelayed = 0;
			}
			lock (timers)
			{
				foreach (var t in timers) t.Dispose();
				timers.Clear();
			}
		}

		sealed class LoopContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));

			public override void Send(SendOrPostCallback d, object state)
			{
				if (IsUiThread) d(state);
				else
				{
					using (var done = new ManualResetEventSlim())
					{
						MainLoop.Post(() => { try { d(state); } finally { done.Set(); } });
						done.Wait();
					}
				}
			}

			public override void OperationStarted() => MainLoop.OperationStarted();

			public override void OperationCompleted() => MainLoop.OperationCompleted();

			public override SynchronizationContext CreateCopy() => this;
		}
	}
}
