using System;
using System.Threading;
using ServiceApplication.Types;
namespace ServiceApplication.Types.Classes
{
	/// <summary>
	/// Класс, при создании запускающий поток для формирования задач 
	/// и передачи этих задач объекту класса TaskReceiver.
	/// Типичное использование:
	/// 1. Создание класса TaskReceiver и передача его объекту класса TaskSender.
	/// 2. Освобождение ресурсов путём реализованного IDisposable
	/// </summary>
	public class TaskSender : IDisposable
	{
		/// <summary>
		/// Dispose waits at most this long, so a slow creating method can outlive Dispose.
		/// </summary>
		public const int JOIN_MILLISECONDS_TIMEOUT = 3000; 
		public const int SLEEP_MILLISECONDS_TIMEOUT = 200;
		private readonly TaskCreatingMethod mTaskCreatingMethod;

		private Thread mThread;
		private bool mIsNeedToStop;
		private object mLocker;
		
		private void ThreadWorkMethod()
		{
			// Stop flag is read without a lock; the loop ends within one sleep interval after
			// Dispose.
			while(!mIsNeedToStop && mTaskCreatingMethod != null)
			{
				lock(mLocker)
				{
					// Creation runs under Locker so callers of GetLocker can keep a task from
					// being produced during their work.
					if (TaskReceiver != null && IsTaskCreatingEnabled)
					{
						// AddTask may block this thread while the queue is full, holding Locker
						// meanwhile.
						TaskReceiver.AddTask(mTaskCreatingMethod());
					}
				}

				Thread.Sleep(SLEEP_MILLISECONDS_TIMEOUT);
			}
		}

		/// <summary>
		/// Возвращает делегат, который создает объекты задач и передает объекту TaskReceiver для их вызова
		/// </summary>
		public TaskCreatingMethod TaskCreatingMethod
		{
			get { return mTaskCreatingMethod; }
		}

		public bool IsAlive
		{
			get { return mThread.IsAlive; }
		}

		/// <summary>
		/// Возвращает или задает объект, который принимает задачи и вызывает их в контексте формы главного потока (Executer)
		/// </summary>
		public TaskReceiver TaskReceiver
		{
			get;
			set;
		}

		public object Locker
		{
			get { return mLocker; }
		}

		public bool IsTaskCreatingEnabled
		{
			get;
			set;
		}

		public TaskSender(TaskReceiver taskReceiver, TaskCreatingMethod taskCreatingMethod)
			: this(taskReceiver, taskCreatingMethod, true)
		{
		}

		/// <summary>
		/// The enabled flag is set before the thread starts, so a sender created disabled never
		/// produces a task before its owner enables it.
		/// </summary>
		public TaskSender(TaskReceiver taskReceiver, TaskCreatingMethod taskCreatingMethod, bool isTaskCreatingEnabled)
		{
			IsTaskCreatingEnabled = isTaskCreatingEnabled;
			mTaskCreatingMethod = taskCreatingMethod;
			TaskReceiver = taskReceiver;
			mLocker = new object();
			
			mThread = new Thread(ThreadWorkMethod);
			mThread.Start();
		}

		public void Dispose()
		{
			mIsNeedToStop = true;
			if (IsAlive)
			{
				mThread.Join(JOIN_MILLISECONDS_TIMEOUT);
			}
		}
	}
}
