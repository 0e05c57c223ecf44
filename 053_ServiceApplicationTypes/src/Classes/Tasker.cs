using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Types.Classes
{
	/// <summary>
	/// Объект, управляющий отправкой и выполнением задач - переводит задачи из фонового потока в контекст формы - основного потока
	///	Типичное использование:
	///	1. Создание TaskReceiver и добавление TaskSender
	///	2. Создание заданий экземплярами классов наследников Task
	///	3. Их выполнение в порядке поступления
	/// <seealso cref="TaskReceiver"/>
	/// <seealso cref="TaskSender"/>
	/// <seealso cref="Task"/>
	/// </summary>
	public class Tasker : IDisposable
	{
		private List<TaskSender> mTaskSenders;
		private TaskReceiver mTaskReceiver;

		/// <summary>
		/// Возвращает внутренний объект - настройка и управление объектом TaskReceiver осуществляется посредством этого объекта
		/// </summary>
		public TaskReceiver TaskReceiver
		{
			get { return mTaskReceiver; }
		}

		public Control Executer
		{
			get
			{
				return mTaskReceiver.Executer;
			}
			set
			{
				mTaskReceiver.Executer = value;
			}
		}

		/// <summary>
		/// Определяет, разрешена ли генерация задач объектами TaskSender при их предбавлении через Tasker
		/// </summary>
		public bool DefaultIsTaskCreatingEnabled
		{
			get;
			set;
		}

		public Tasker(Control executer)
		{
			mTaskSenders = new List<TaskSender>();
			mTaskReceiver = new TaskReceiver(executer);
			DefaultIsTaskCreatingEnabled = true;
		}

		/// <summary>
		/// Добавляет метод создания задач, если он ещё не добавлен
		/// </summary>
		/// <param name="taskCreatingMethod">Делегат, создающий задачи</param>
		public void Add(TaskCreatingMethod taskCreatingMethod)
		{
			// Delegates compare by target and method, so the same instance method is not added
			// twice.
			if (IndexOf(taskCreatingMethod) < 0)
			{
				mTaskSenders.Add(new TaskSender(mTaskReceiver, taskCreatingMethod, DefaultIsTaskCreatingEnabled));
			}
		}

		/// <summary>
		/// Удаление метода создания задач. При этом объект, связанный с этим делегатом, так же освободит занятые им ресурсы.
		/// </summary>
		/// <param name="taskCreatingMethod">Делегат, создающий задачи</param>
		public void Remove(TaskCreatingMethod taskCreatingMethod)
		{
			int index = IndexOf(taskCreatingMethod);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Возвращает объект, использованный в связи с обработкой события генерации задачи, для синхронизации потоков		
		/// </summary>
		/// <param name="taskCreatingMethod">Делегат, создающий задачи</param>
		/// <returns>Возвращает объект - используемый объект, если делегат определен, иначе null</returns>
		public object GetLocker(TaskCreatingMethod taskCreatingMethod)
		{
			object result = null;
			int index = IndexOf(taskCreatingMethod);
			if (index >= 0)
			{
				result = mTaskSenders[index].Locker;
			}
			return result;
		}

		/// <summary>
		/// Возвращает объект, отправляющий задачи - используется для определения, включена ли генерация задач
		/// </summary>
		/// <param name="taskCreatingMethod">Делегат, создающий задачи</param>
		/// <returns>Возвращает объект - объект, генерирующий задачи, если делегат определен, иначе null</returns>
		public TaskSender GetTaskSender(TaskCreatingMethod taskCreatingMethod)
		{
			TaskSender result = null;
			foreach (TaskSender ts in mTaskSenders)
			{
			    if (ts.TaskCreatingMethod == taskCreatingMethod)
			    {
			        result = ts;
			        break;
			    }
			}
			
			return result;
		}
		
		/// <summary>
		/// Stops adding and drains the queue first so a sender blocked in AddTask is released and
		/// can exit before Dispose joins it; adding is re-enabled afterwards for the other senders.
		/// </summary>
		public void RemoveAt(int index)
		{
			mTaskReceiver.PrepareToStop();
			mTaskSenders[index].Dispose();
			mTaskSenders.RemoveAt(index);
			mTaskReceiver.IsTaskAddingEnadled = true;
		}

		public int IndexOf(TaskCreatingMethod taskCreatingMethod)
		{
			int result = -1;
			for(int i = 0; i< mTaskSenders.Count; i++)
			{
				if (mTaskSenders[i].TaskCreatingMethod == taskCreatingMethod)
				{
					result = i;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Senders are joined after the final drain; the receiver itself is not disposed and adding
		/// stays disabled.
		/// </summary>
		public void Dispose()
		{
			mTaskReceiver.PrepareToStop();
			foreach (TaskSender sender in mTaskSenders)
			{
				sender.Dispose();			
			}
		}

		public void DisableTaskCreating()
		{
			foreach(TaskSender ts in mTaskSenders)
			{
				ts.IsTaskCreatingEnabled = false;
			}
		}

		public void EnableTaskCreating()
		{
			foreach (TaskSender ts in mTaskSenders)
			{
				ts.IsTaskCreatingEnabled = true;
			}
		}
	}
}
