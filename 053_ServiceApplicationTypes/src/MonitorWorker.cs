using System;
using System.ComponentModel;
using System.Threading;

namespace ServiceApplication.Types {
	/// <summary>
	/// Фоновый процесс мониторинга и запуска проверки поверки приборов
	/// Алгоритм работы:
	/// 1. Проверка выполнения всех условий запуска проверки
	/// 2. Если все условия запуска выполняется - вызвать событие запуска проверки
	/// 3. Выбор единицы измерения для дальнейшей работы
	/// 4. Генерация сигнала в соответствии с точкой поверки
	/// 5. Переход к следующей точке поверки
	/// 6. Если закончились точки - выход из процесса
	/// 7. Повторить шаги 3-5, в ином случае выход из процесса
	/// </summary>
	/// <example>
	/// Пример реализации процесса мониторинга
	/// <code>
	/// _mainMonitorWorker = new MonitorWorker();
	/// _mainMonitorWorker.DoWork += new EventHandler(OnMainMonitorDoWork);	
	/// </code>
	/// </example>
	public class MonitorWorker : IDisposable {
		#region Перечисления внутренние

		/// <summary>
		/// Установка режима запуска собственно проверки
		/// </summary>
		public enum Modes {
			/// <summary>
			/// Запуск проверки вручную. В таком случае следует вызвать метод Start класса
			/// </summary>
			Manual,
			/// <summary>
			/// Запуск проверки исходя из таймера. В таком случае проверка запустится исходя
			/// из значения параметров TimeStart и TimeEnd
			/// </summary>
			Timer
		}

		/// <summary>
		/// Состояние фонового процесса
		/// </summary>
		public enum States {
			/// <summary>
			/// Фоновый процесс простаивает
			/// </summary>
			Idle,
			/// <summary>
			/// Фоновый процесс готовится к запуску собственно полного цикла проверки
			/// </summary>
			Start,
			/// <summary>
			/// Ожидаем некого сигнала от пользователя говорящего нам о том, что пора запуститься
			/// </summary>
			Wait,
			/// <summary>
			/// Фоновый поток работает
			/// </summary>
			Run,
			/// <summary>
			/// Фоновый процесс заканчивает работу
			/// </summary>
			Stop
		}

		#endregion

		#region Переменные

		private BackgroundWorker mWorker;
		private bool mNeedStop;

		private Modes mStartMode;

		private DateTime mTimeStart;
		private DateTime mTimeEnd;
		private bool mStart;
		private bool mStop;
		private States mState;
		private TimeSpan mTimerStartDelay;
		private DateTime mLastTimeChange;

		#endregion

		#region События

		/// <summary>
		/// Вызывается в случае завершения работы фонового процесса
		/// </summary>
		public event EventHandler Stopped;
		/// <summary>
		/// Вызывается в случае запуска проверки
		/// </summary>
		public event EventHandler Started;

		/// <summary>
		/// Вызывается в случае завершения работы фонового процесса, но сигнал синхронный т.е. выполняется в
		/// потоке создавшем процесс
		/// </summary>
		public event EventHandler StoppedSync;
		/// <summary>
		/// Вызывается в случае запуска проверки, но сигнал синхронный т.е. выполняется в
		/// потоке создавшем процесс
		/// </summary>
		public event EventHandler StartedSync;

		/// <summary>
		/// Вызывается из фонового процесса когда следует выполнить итерацию процесса
		/// </summary>
		public event EventHandler DoWork;

		#endregion

		#region Методы

		/// <summary>
		/// Конструктор
		/// </summary>
		public MonitorWorker() {
			// создаем фоновый процесс
			mWorker = new BackgroundWorker();
			// подписываем хэндлеры
			mWorker.DoWork += new DoWorkEventHandler(mWorker_DoWork);
			mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorker_RunWorkerCompleted);
			mWorker.ProgressChanged += new ProgressChangedEventHandler(mWorker_ProgressChanged);
			// Without this, ReportProgress throws InvalidOperationException, and the synchronous
			// events could never be raised.
			mWorker.WorkerReportsProgress = true;

			// по умолчанию сбрасываем внутренний флаг выхода из потока
			mNeedStop = false;

			// и сбрасываем режимы запуска процесса
			mStartMode = Modes.Manual;
			mState = States.Idle;
			mStart = mStop = false;

			// выставляем задержку по умолчанию в 10 секунд
			mTimerStartDelay = TimeSpan.FromSeconds(10);

			// устанавливаем время
			mLastTimeChange = DateTime.Now;
			mTimeStart = DateTime.Now;
			mTimeEnd = DateTime.Now.AddMinutes(10.0);

			// Собственно запускаем процесс, ждем хитрых комманд, которые подскажут ему хитрый план
			// начала работы. Этот план может быть связан как со временем, так и например с кнопочкой
			// "Пофиг время, давай сейчас работать"
			mWorker.RunWorkerAsync();

			// синхронизирующие сигналы
			mStopperEvent = new AutoResetEvent(false);
			mOrderEvent = new AutoResetEvent(false);
		}

		/// <summary>
		/// Дестроер
		/// </summary>
		public void Dispose() {
			// Выходим из цикла процесса
			mStopperEvent.Reset();
			// Blocks until the loop finishes its current pass, including any DoWork handler in
			// progress, and then signals mStopperEvent.
			mNeedStop = true;
			mStopperEvent.WaitOne();

			mWorker.Dispose();
		}

		/// <summary>
		/// Режим запуска
		/// </summary>
		public Modes StartMode {
			get { return mStartMode; }
			set { mStartMode = value; }
		}

		/// <summary>
		/// Время начала работы процесса поверки
		/// </summary>
		public DateTime TimeStart {
			get { return mTimeStart; }
			set {
				mTimeStart = value;
				mLastTimeChange = DateTime.Now;
			}
		}

		/// <summary>
		/// Время окончания работы процесса поверки
		/// </summary>
		public DateTime TimeEnd {
			get { return mTimeEnd; }
			set {
				mTimeEnd = value;
				mLastTimeChange = DateTime.Now;
			}
		}

		/// <summary>
		/// Задержка запуска по таймеру
		/// </summary>
		public TimeSpan TimerStartDelay {
			get { return mTimerStartDelay; }
			set { mTimerStartDelay = value; }
		}

		/// <summary>
		/// Состояние фонового процесса
		/// </summary>
		public States State {
			get { return mState; }
		}

		/// <summary>
		/// Запускает процесс в автоматическом режиме
		/// </summary>
		public void Start() {
			// Only sets a flag. The loop reads it in Idle on its next pass, about every 50 ms.
			mStart = true;
		}

		/// <summary>
		/// Останавливает процесс автоматического запуска процесса
		/// </summary>
		public void Stop() {
			mStop = true;
		}

		#endregion

		#region Хэндлеры событий фонового процессов

		/// <summary>
		/// Запускается в потоке поверки
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mWorker_DoWork(object sender, DoWorkEventArgs e) {
			while ( !mNeedStop ) {
				switch ( mState ) {
					case States.Idle:
						// проверим в казарме ли мы и есть ли команда на поверку
						if ( mStart && !mStop ) {
							if ( mStartMode == Modes.Timer ) {
								// теперь мы в случае таймера еще проверим не пропустили ли мы запуск
								// т.е. не наступил ли уже конец поверки? Если наступил - не выполняем
								// мероприятие
								if ( DateTime.Now <= mTimeEnd ) {
									mState = States.Start;
								}
							}
							else {
								mState = States.Start;
							}

							// Consumed whether or not a start happened, so each Start call
							// triggers at most one cycle.
							mStart = false;
						}

						// команда стоп в простое ничего не останавливает, сбрасываем её
						mStop = false;
						break;

					case States.Start:
						// ждем, что главный поток обработает событие старт поверки
						if(!mNeedStop) {
							// The wait is skipped once Dispose has set mNeedStop. Dispose blocks
							// its thread, so the handler that sets mOrderEvent could not run there
							// in time.
							mOrderEvent.Reset();
							// 1 and 2 are codes rather than percentages. ProgressChanged raises
							// StartedSync or StoppedSync on the thread that started the worker,
							// then sets mOrderEvent. The worker waits up to 500 ms for that.
							mWorker.ReportProgress(1);
							if ( !mOrderEvent.WaitOne(500, false)) {
								// Следует отказаться от поверки, обработчик события остановил цикл ожидания
								mState = States.Stop;
								mStop = false;
								break;
							}
						}

						// Вызываем событие для не блокирующего вызова
                        if (Started != null)
                        {
							Started(this, new EventArgs());
						}
						mState = States.Wait;
						break;

					case States.Wait:
						// переходим в состояние выполнения в автоматическом режиме
						if ( mStartMode == Modes.Manual ) {
							// Manual mode runs at once. Timer mode waits until TimeStart.
							mState = States.Run;
						}
						else if ( DateTime.Now >= mTimeStart ) {
							mState = States.Run;
						}

						// в любом случае проверяем результат ручного управления
						if ( mStop ) {
							mState = States.Stop;
							mStop = false;
						}

						// проверяем не вышли ли мы за пределы допустимого
						if ( mStartMode == Modes.Timer && DateTime.Now > mTimeEnd ) {
							mState = States.Stop;
							mStop = false;
						}
						break;

					case States.Run:
						// отчете о проделанной работе
                        if (DoWork != null)
                        {
                            // Runs on the background thread and blocks the loop. Stop and TimeEnd
                            // are noticed only after it returns. It is called again about every 50
                            // ms plus the handler's own time.
                            DoWork(this, new EventArgs());
						}

						// проверка не нажали ли стоп
						if ( mStop ) {
							mState = States.Stop;
							mStop = false;
						}

						// проверяем не вышли ли мы за пределы допустимого
						if ( mStartMode == Modes.Timer && DateTime.Now > mTimeEnd ) {
							mState = States.Stop;
							mStop = false;
						}

						break;

					case States.Stop:
						// Вызываем событие для блокирующего вызова
                        if (Stopped != null)
                        {
							// Raised on the background thread, before StoppedSync.
							Stopped(this, new EventArgs());
						}

						// ждем, что главный поток обработает событие остановки проверки
						if(!mNeedStop) {
							mOrderEvent.Reset();
							mWorker.ReportProgress(2);
							// A timeout is ignored, and the loop returns to Idle either way.
							mOrderEvent.WaitOne(500, false);
						}

						// и переходим в состояние ожидания
						mState = States.Idle;
						break;
				}
				// Спим немного чтобы не сжигать ЦПУ
				Thread.Sleep(50);
			}

			// Releases Dispose, which waits on this event.
			mStopperEvent.Set();
		}

		/// <summary>
		/// Поток проверки завершен
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
		}

		/// <summary>
		/// Ответ на сообщение из потока
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			// Это сигнал о старте?
			if(e.ProgressPercentage == 1) {
				// есть событие?
                if (StartedSync != null)
                {
					StartedSync(this, new EventArgs());
				}
			}
			// Это сигнал о стопе?
			if(e.ProgressPercentage == 2) {
				// есть событие?
                if (StoppedSync != null)
                {
					StoppedSync(this, new EventArgs());
				}
			}

			// Set for every report, even with no handlers attached, so the worker never waits the
			// full timeout because a handler is missing.
			mOrderEvent.Set();
		}

		#endregion

		#region Переменные

		private AutoResetEvent mStopperEvent;
		private AutoResetEvent mOrderEvent;

		#endregion

	}
}
