using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System;
using ServiceApplication.Types;

namespace ServiceApplication.Types.Classes
{
	/// <summary>
	/// Объект, принимающий задачи и вызывающий их в контексте формы главного потока (Executer)
	/// Типичное использование:
	///	1. Создание TaskReceiver и добавление TaskSender
	///	2. Создание заданий экземплярами классов наследников Task
	///	3. Их выполнение в порядке поступления
	/// <seealso cref="Task"/>
	/// <seealso cref="TaskSender"/>
	/// </summary>
	public class TaskReceiver : IDisposable
	{
		/// <summary>
		/// Starts signalled; set after each drain to release a producer waiting on a full queue.
		/// </summary>
		private AutoResetEvent mAutoResetEvent;
		private object mLocker;

		/// <summary>
		/// A Forms timer ticks on the UI thread, so the receiver must be created there and tasks
		/// run on it.
		/// </summary>
		private System.Windows.Forms.Timer mTimer;
		private Queue<Task> mTaskQueue;

		private void InitTimer()
		{
			mTimer = new System.Windows.Forms.Timer();
			mTimer.Interval = 200;
			mTimer.Tick += new EventHandler(timer_Tick);
			mTimer.Start();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			InvokeTasks();
		}
		
		public Control Executer
		{
			get;
			set;
		}

		public virtual int TaskMaxCount
		{
			get
			{
				return 30;
			}
		}
		
		public virtual TimeSpan WaitTimeout
		{
			get
			{
				return TimeSpan.FromMilliseconds(10);
			}
		}

		public bool IsTaskAddingEnadled
		{
			get;
			set;
		}

		
		public TaskReceiver(Control executer)
		{
			Executer = executer;
			mAutoResetEvent = new AutoResetEvent(true);
			IsTaskAddingEnadled = true;
			mTaskQueue = new Queue<Task>();
			mLocker = new object();
			InitTimer();
		}

		public void AddTask(Task task)
		{
			lock (mLocker)
			{
				// Null tasks are dropped.
				if (IsTaskAddingEnadled && mTaskQueue.Count < TaskMaxCount)
				{
					if (task != null)
					{
						lock (mTaskQueue)
						{
							mTaskQueue.Enqueue(task);
						}
					}
				}
				else
				{
					if (IsTaskAddingEnadled)
					{
						// Full queue: the producer waits for the next drain, then enqueues past
						// the limit, so up to one extra task per waiting producer.
						mAutoResetEvent.WaitOne();
					}

					if (IsTaskAddingEnadled && task != null)
					{
						lock (mTaskQueue)
						{
							mTaskQueue.Enqueue(task);
						}
					}
				}
			}
		}

		public void Dispose()
		{
			IsTaskAddingEnadled = false;
			// Stops the timer, then drains remaining tasks before closing the event.
			mTimer.Dispose();
			timer_Tick(mTimer, EventArgs.Empty);
			mAutoResetEvent.Close();
		}

		/// <summary>
		/// Disabling adding first means producers blocked on a full queue enqueue nothing after
		/// being released.
		/// </summary>
		public void PrepareToStop()
		{
			IsTaskAddingEnadled = false;
			InvokeTasks();
		}

		public void InvokeTasks()
		{
			// Runs on the UI thread while producers enqueue from their threads. The queue is
			// locked on itself, not on mLocker, which a producer keeps while it waits for this
			// drain; each task runs outside the lock.
			while (true)
			{
				Task task;
				lock (mTaskQueue)
				{
					if (mTaskQueue.Count == 0)
					{
						break;
					}
					task = mTaskQueue.Dequeue();
				}
				task.Invoke(Executer);
			}

			mAutoResetEvent.Set();
		}
	}
}
