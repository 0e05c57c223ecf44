using System;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Types.Classes;
using ServiceApplication.Check.Common;
using ServiceApplication.PneumaticOutputCheck.Data;

namespace ServiceApplication.PneumaticOutputCheck
{
  public class HermeticalTester : IDisposable
  {
    public const string RESULT_SYSTEM_IS_GOOD = "Система герметична";
    public const string RESULT_SYSTEM_IS_BAD = "Система негерметична";

    private event EventHandler mStop;
    /// <summary>
    /// Событие, возникающее при остановке теста
    /// </summary>
    public event EventHandler Stop
    {
      add { mStop += value; }
      remove { mStop -= value; }
    }

    /// <summary>
    /// Метод, вызывающий событие остановки теста
    /// </summary>
    protected virtual void OnStop(EventArgs e)
    {
      EventHandler handler = mStop;
      if (handler != null)
        handler(this, e);
    }

    private event EventHandler mStart;
    /// <summary>
    /// Событие, возникающее при запуске теста
    /// </summary>
    public event EventHandler Start
    {
      add { mStart += value; }
      remove { mStart -= value; }
    }

    /// <summary>
    /// Метод, вызывающий событие запуска теста
    /// </summary>
    protected virtual void OnStart(EventArgs e)
    {
      EventHandler handler = mStart;
      if (handler != null)
        handler(this, e);
    }

    private ServiceApplication.Types.Classes.Tasker mTasker;
    private LibCheck mLibObject;
    private IDeviceMeasuring mTestSignalMeasurer;
    private ICheckingDevice mTestCheckingDevice;

    /// <summary>
    /// Измеритель тестируемого сигнала
    /// </summary>
    public IDeviceMeasuring TestSignalMeasurer
    {
      get
      {
        return mTestSignalMeasurer;
      }
      set
      {
        lock (CurrentPressureLocker)
        {
          lock (StateChangeLocker)
          {
            mTestSignalMeasurer = value;
          }
        }
      }
    }

    /// <summary>
    /// Тестируемый прибор
    /// </summary>
    public ICheckingDevice TestCheckingDevice
    {
      get
      {
        return mTestCheckingDevice;
      }
      set
      {
        if (mTestCheckingDevice != value)
        {
          // Both locks are taken in the same order as in the TestSignalMeasurer setter, so the two
          // setters cannot deadlock each other.
          lock (CurrentPressureLocker)
          {
            lock (StateChangeLocker)
            {
              mTestCheckingDevice = value;

              // The switcher is moved only to a positive electric channel that differs from the
              // current one.
              if (mTestCheckingDevice != null
                && mLibObject.CheckSchema.Switcher != null
                && mLibObject.CheckSchema.Switcher.Device != null
                && mTestCheckingDevice.ElectricChannel > 0
                && mLibObject.CheckSchema.Switcher.Device.Current != mTestCheckingDevice.ElectricChannel)
                mLibObject.CheckSchema.Switcher.Device.Select(mTestCheckingDevice.ElectricChannel);
            }
          }
        }
      }
    }

    private object CurrentPressureLocker { get; set; }

    private string PressureWasNotChangedErrorMessage
    {
      get
      {
        return "Не воспроизводится давление в подводящей системе.\n"
          + "Вероятно система негерметична, либо отсутствует давление питания.\n"
          + "Проверьте герметичность и давление питания.\n"
          + "Повторить ожидание, игнорировать и продолжить далее, или прекратить тест?";
      }
    }

    private LoadPoint StartPressure { get; set; }
    /// <summary>
    /// Текущее давление на первичке.
    /// Измеренное измерителем и преобразованное в проверямые единицы измерения
    /// </summary>
    public LoadPoint CurrentPressure { get; private set; }

    private HermeticTestStateData HermeticTestStateData { get; set; }

    /// <summary>
    /// Объект синхронизации изменения состояния объекта
    /// </summary>
    public object StateChangeLocker { get; private set; }


    private bool IsFlagsInStopState
    {
      get
      {
        return HermeticTestStateData.State == HermeticTestState.Completed
          || HermeticTestStateData.State == HermeticTestState.NotRunning
          || HermeticTestStateData.State == HermeticTestState.Interrupt;
      }
    }

    /// <summary>
    /// Cостояние теста
    /// </summary>
    public HermeticTestState State { get { return HermeticTestStateData.State; } }
    /// <summary>
    /// Длительность теста
    /// </summary>
    public double SecondsTotal { get { return HermeticTestStateData.SecondsTotal; } }
    /// <summary>
    /// Длительность этапа теста
    /// </summary>
    public double SecondsPass { get { return HermeticTestStateData.SecondsPass; } }
    /// <summary>
    /// Результат теста (смесь всей отладочной и нужной информации)
    /// </summary>
    public string ResultMessage
    {
      get
      {
        switch (State)
        {
          // While running, this shows the remaining time in whole seconds, truncated toward zero.
          case HermeticTestState.Running: return new TimeSpan(0, 0, (int)(SecondsTotal - SecondsPass)).ToString();
          case HermeticTestState.Completed: return HermeticTestStateData.ResultMessage;
          case HermeticTestState.NotRunning: return HermeticTestStateData.ResultMessage;
          case HermeticTestState.Interrupt: return HermeticTestStateData.CurrentMessage + " Прерван";
        }
        return String.Empty;
      }
    }
    /// <summary>
    /// Многострочная состояние выполнения теста (многострочная)
    /// </summary>
    public string CurrentMessage
    {
      get
      {
        switch (State)
        {
          case HermeticTestState.Running: return HermeticTestStateData.CurrentMessage;
        }
        return String.Empty;
      }
    }

    /// <summary>
    /// Количество секунд, отведённое на герметический тест
    /// </summary>
    public int HermeticalTestSecondsTotal { get; private set; }
    /// <summary>
    /// Количество секунд, отведённое на тест источника давления
    /// </summary>
    public int InputSignalControllerTestSecondsTotal { get; private set; }
    public bool IsComputerPressureSetup
    {
      get { return (mLibObject.CheckSchema.InputSignalController.Device.Abilities & DeviceAbilities.ComputerControlled) == DeviceAbilities.ComputerControlled; }
    }

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="libObject">Используемая проверка.</param>
    public HermeticalTester(LibCheck libObject)
    {
      mLibObject = libObject;
      CurrentPressureLocker = new object();
      StateChangeLocker = new object();
      HermeticTestStateData = new HermeticTestStateData();
      InitTasker();

      HermeticalTestSecondsTotal = 0;
      InputSignalControllerTestSecondsTotal = 0;
    }

    /// <summary>
    /// Заполняет поле <see cref="CurrentPressure"/> текущим давлением (преобразовав в проверяемый единица измерения) из первички;
    /// При исключении - кидает его.
    /// </summary>
    public void GetCurrentPressure()
    {
      lock (CurrentPressureLocker)
      {
        TestSignalMeasurer.GetValue(mLibObject.CheckSchema.InputSignalGuid);
        var variable = TestSignalMeasurer.GetVariable(mLibObject.CheckSchema.InputSignalGuid);
        var currentPressure = new LoadPoint(variable.SubValues["Value"].Value, variable.UsedUnits);
        CurrentPressure = UnitsConvertor.Convert(currentPressure, TestCheckingDevice.CheckData.CommonInfo.Units);
      }
    }

    #region Извещение
    /// <summary>
    /// Установка значений и запуск теста
    /// </summary>
    public void StartAsync(int controllerTestSecondsTotal, int hermeticalTestSecondsTotal)
    {
      lock (mLibObject)
      {
        lock (StateChangeLocker)
        {
          // The controller enumerator is reset and marked ready before the state moves to start.
          // Task creation is enabled last, so the worker sees totals that are already set.
          mLibObject.CheckSchema.InputSignalController.Device.InitializeEnumerator();
          mLibObject.CheckSchema.InputSignalController.Device.SetReady(true);
          HermeticTestStateData.SetStart();
          OnStart(EventArgs.Empty);

          InputSignalControllerTestSecondsTotal = controllerTestSecondsTotal;
          HermeticalTestSecondsTotal = hermeticalTestSecondsTotal;

          mTasker.GetTaskSender(hermeticTest_TaskCreatingMethod).IsTaskCreatingEnabled = true;
        }
      }
    }

    /// <summary>
    /// Прервать тест
    /// </summary>
    public void StopAsync()
    {
      lock (mLibObject)
      {
        lock (StateChangeLocker)
        {
          // A stop is requested only from an active state, so a finished or interrupted result is
          // not overwritten.
          if (!IsFlagsInStopState)
            HermeticTestStateData.SetStop();
        }
      }
    }

    /// <summary>
    /// Инициализация стенда к установке давления для теста герметичности
    /// </summary>
    /// <returns></returns>
    private bool SetupPressure()
    {
      Statuses.Instance.SetMessage("Подготовка к установке давления...");

      lock (mLibObject)
      {
        // These steps run in order and stop at the first one that fails. The alarm flag is checked
        // both after initialization and after pressure preparation.
        return mLibObject.ObjectInstanceCollection.StandInitialize()
          && !mLibObject.ObjectInstanceCollection.IsOneOreMoreStandBoardAlarmOn
          && mLibObject.CheckSchema.SetInputSignalControllerRangeForHermeticTest()
          && SetTestSignalMeasurerRange()
          && mLibObject.ObjectInstanceCollection.StandPreparePressureSetup()
          && !mLibObject.ObjectInstanceCollection.IsOneOreMoreStandBoardAlarmOn
          && SetInputSingnalControllerValue();
      }
    }
    /// <summary>
    /// Установить пределы измерителя тестируемого сигнала
    /// </summary>
    /// <returns></returns>
    private bool SetTestSignalMeasurerRange()
    {
      return TestSignalMeasurer.SetRange(mLibObject.CheckSchema.InputSignalGuid, mLibObject.CheckSchema.MaxUrv, mLibObject.CheckSchema.MinLrv);
    }
    /// <summary>
    /// Задать значение источнику тестового сигнала
    /// </summary>
    /// <returns></returns>
    private bool SetInputSingnalControllerValue()
    {
      return mLibObject.CheckSchema.InputSignalController.Device.SetValue(
        mLibObject.CheckSchema.MaxUrv, mLibObject.CheckSchema.MinLrv, mLibObject.CheckSchema.MaxAbsBorder);
    }
    /// <summary>
    /// Завершена ли операция установки давления
    /// </summary>
    /// <returns>true - давление установлено, false - нет</returns>
    private bool GetIsPressureSetup()
    {
      return mLibObject.CheckSchema.InputSignalController.Device.GetReady();
    }
    /// <summary>
    /// Завершена ли операция установки давления
    /// </summary>
    /// <returns>true - давление установлено, false - нет</returns>
    private bool GetIsPressureSetup(double secondsTotal, Action<double> progressAction, Predicate<object> exitPredicate, object locker)
    {
      Thread getIsPressureSetupThread;
      object getIsPressureSetupLocker = new object();

      // GetReady is also started on a background thread, and that thread clears its own reference
      // under getIsPressureSetupLocker when it finishes. The check below then joins or aborts only
      // a thread that is still running.
      getIsPressureSetupThread = new Thread(() =>
      {
        GetIsPressureSetup();
        lock (getIsPressureSetupLocker)
        {
          getIsPressureSetupThread = null;
        }
      });
      getIsPressureSetupThread.Start();

      // While waiting, the exit check returns true when the test is stopped. With computer
      // pressure setup it also returns true once Device.Ready is set; otherwise it polls GetReady
      // on each pass (or sees a stand board alarm), so the loop ends as soon as the controller
      // reports readiness.
      Do(secondsTotal, progressAction, obj => exitPredicate(null) || (IsComputerPressureSetup
        ? mLibObject.CheckSchema.InputSignalController.Device.Ready
        : GetIsPressureSetup() || mLibObject.ObjectInstanceCollection.IsOneOreMoreStandBoardAlarmOn),
        locker);

      lock (getIsPressureSetupLocker)
      {
        if (getIsPressureSetupThread != null && getIsPressureSetupThread.IsAlive)
        {
          // This waits up to 3 seconds for the background GetReady call, then aborts the thread.
          // The result is read from Device.Ready, not from that call.
          getIsPressureSetupThread.Join(3000);
          if (getIsPressureSetupThread.IsAlive)
            getIsPressureSetupThread.Abort();
        }
      }
      return mLibObject.CheckSchema.InputSignalController.Device.Ready;
    }
    /// <summary>
    /// Изменилось ли давление после установки
    /// </summary>
    /// <returns></returns>
    private bool GetIsPressureWasChanged(LoadPoint startPressure, LoadPoint endPressure)
    {
      startPressure = UnitsConvertor.Convert(startPressure, mLibObject.CheckSchema.MinLrv.Units);
      endPressure = UnitsConvertor.Convert(endPressure, mLibObject.CheckSchema.MinLrv.Units);

      // This passes when the change exceeds 10% of the span between MinLrv and the converted
      // MaxUrv, both in MinLrv units. For example, a range of 0 to 10 needs a change of more than
      // 1.0.
      return Math.Abs(startPressure.Value - endPressure.Value) >
        Math.Abs(mLibObject.CheckSchema.MinLrv.Value - mLibObject.CheckSchema.ConvertedMaxUrv.Value) * 0.1;
    }
    /// <summary>
    /// Сформировать итоговое сообщение результата теста
    /// </summary>
    /// <param name="currentPressure">Текущее давление</param>
    /// <param name="pressurePerMinute">Изменение давления в минуту</param>
    /// <param name="pressurePerMinuteLimit">Предел допустимого изменения давления в минуту</param>
    /// <param name="isSuccess">Тест завершён успешно</param>
    /// <returns>Формат сообщения: "ΔP: 0.00 кгс/см2/мин (0.0%ЗД)\nРезультат: Система герметична"</returns>
    private string CreateResultMessage(LoadPoint currentPressure, double pressurePerMinute, double pressurePerMinuteLimit, bool isSuccess)
    {
      return string.Format("ΔP: {0} {2}/мин ({3}%ЗД)\nРезультат: {1}",
        Math.Round(pressurePerMinute, SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint),
        isSuccess ? RESULT_SYSTEM_IS_GOOD : RESULT_SYSTEM_IS_BAD,
        GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(currentPressure.Units),
        Math.Round(pressurePerMinute * 100 / UnitsConvertor.Convert(StartPressure, currentPressure.Units).Value, SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint)
        );
    }
    /// <summary>
    /// Сформировать итоговое сообщение текущего состояния
    /// </summary>
    /// <param name="currentPressure">Текущее давление</param>
    /// <param name="pressurePerMinute">Изменение давления в минуту</param>
    /// <returns>Формат сообщения: "Pтек: 0.00 кгс/см2; Pисх: 0.00 кгс/см2\nΔP: 0.00 кгс/см2/мин"</returns>
    private string CreateCurrentMessage(LoadPoint currentPressure, double pressurePerMinute)
    {
      return string.Format("Pтек: {1} {3}, Pисх: {0} {3}\nΔP: {2} {3}/мин",
        Math.Round(UnitsConvertor.Convert(StartPressure, currentPressure.Units).Value, SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint),
        Math.Round(currentPressure.Value, SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint),
        Math.Round(pressurePerMinute, SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint),
        GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(currentPressure.Units)
        );
    }
    #endregion


    /// <summary>
    /// Тест источника давления
    /// </summary>
    private bool InputSignalControllerTest(double secondsTotal)
    {
      var ignore = false;
      return InputSignalControllerTest(secondsTotal,
        (secondsPass) =>
        {
          // secondsPass + 1 is used so the progress and pass counter show the current second as
          // elapsed from the start.
          Statuses.Instance.Show(ComputeProgress(secondsTotal, secondsPass + 1), 100,
            string.Format("Ожидание установки давления: {0} {1}",
            Math.Round(mLibObject.CheckSchema.MaxAbsBorder.Value, SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint),
            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mLibObject.CheckSchema.MaxAbsBorder.Units)
            ));

          lock (StateChangeLocker)
          {
            HermeticTestStateData.SecondsPass = secondsPass + 1;
            HermeticTestStateData.SecondsTotal = secondsTotal;
          }
        },
        obj => IsFlagsInStopState,
        errorMessage =>
        {
          switch (MessageBox.Show(mLibObject.HostWindow.Win, errorMessage, "Внимание", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error))
          {
            case DialogResult.Retry: return true;
            case DialogResult.Abort: return false;
            case DialogResult.Ignore: ignore = true; break;
          }

          return false;
        },
        mLibObject
        ) || ignore;
    }
    /// <summary>
    /// Тест герметичности
    /// </summary>
    public void HermeticalTest(double secondsTotal)
    {
      bool isTestWasSucceed = HermeticalTest(secondsTotal,
        (secondsPass) =>
        {
          Statuses.Instance.Show(ComputeProgress(secondsTotal, secondsPass + 1), 100,
            "Тест герметичности...");
          lock (StateChangeLocker)
          {
            HermeticTestStateData.SecondsPass = secondsPass + 1;
            HermeticTestStateData.SecondsTotal = secondsTotal;
          }
        },
        obj => IsFlagsInStopState,
        currentMessage => { HermeticTestStateData.CurrentMessage = currentMessage; },
        resultMessage => { HermeticTestStateData.ResultMessage = resultMessage; },
        mLibObject
        );

      lock (StateChangeLocker)
      {
        // Success counts only if no stop was requested meanwhile. A stop gives Interrupt, and a
        // failed measurement gives NotRunning.
        if (isTestWasSucceed && !IsFlagsInStopState)
          HermeticTestStateData.State = HermeticTestState.Completed;
        else if (IsFlagsInStopState)
          HermeticTestStateData.State = HermeticTestState.Interrupt;
        else
          HermeticTestStateData.State = HermeticTestState.NotRunning;
      }
    }

    /// <summary>
    /// Выполнение действий с выполнением условия проверки. (синхронизированно)
    /// </summary>
    /// <remarks>
    /// Значение переменной exitPredicate являются статусами переменных
    /// в синхронизированном блоке. Следовательно можно использовать
    /// эти переменные без синхронизации в Predicate
    /// </remarks>
    /// <param name="secondsTotal">Время, отведённое на операцию</param>
    /// <param name="progressAction">Действие, выполняемое во время операции</param>
    /// <param name="exitPredicate">Условия прерывания</param>
    /// <param name="locker">Объект синхронизации</param>
    private void Do(double secondsTotal, Action<double> progressAction, Predicate<object> exitPredicate, object locker)
    {
      DateTime startAction = DateTime.Now;
      DateTime endAction = startAction.AddSeconds(secondsTotal);
      // This is a busy loop with no sleep: progressAction runs as often as the lock allows until
      // the exit predicate holds or the deadline passes. If secondsTotal is zero or negative, the
      // body never runs.
      while (!exitPredicate(null) && (endAction - DateTime.Now).TotalSeconds > 0)
      {
        // progressAction runs under locker, so each pass is serialized with StartAsync, StopAsync
        // and SetupPressure, which lock the same mLibObject.
        lock (locker)
        {
          progressAction((DateTime.Now - startAction).TotalSeconds);
        }
      }
    }

    /// <summary>
    /// Герметичный тест
    /// </summary>
    /// <remarks>
    /// Значение переменной exitPredicate которые являются статусами переменных
    /// в синхронизированном блоке. Следовательно можно использовать
    /// эти переменные без синхронизации в Predicate
    /// </remarks>
    /// <param name="secondsTotal"></param>
    /// <param name="progressAction"></param>
    /// <param name="exitPredicate"></param>
    /// <param name="processCurrentMessage"></param>
    /// <param name="processResultMessage"></param>
    /// <param name="locker"></param>
    /// <returns></returns>
    private bool HermeticalTest(double secondsTotal, Action<double> progressAction, Predicate<object> exitPredicate,
      Action<string> processCurrentMessage, Action<string> processResultMessage, object locker)
    {
      bool isSuccess = false;
      // The baseline is the last measured pressure. CurrentPressure must already be filled by
      // GetCurrentPressure, or it is null here.
      StartPressure = CurrentPressure;

      // The controller is told to abort so it stops supplying pressure, and the change that
      // follows shows leakage.
      mLibObject.CheckSchema.InputSignalController.Device.Abort();


      Do(secondsTotal, (secondsPass) =>
      {
        var currentPressure = CurrentPressure;
        // The drop since the start divided by elapsed minutes, in current units, so it compares
        // with the per-minute limit. For example, a start of 10.0 and a current of 9.7 after 30 s
        // gives -0.6. The first pass may have secondsPass near zero, which gives a very large
        // value.
        var pressurePerMinute = (currentPressure.Value - UnitsConvertor.Convert(StartPressure, currentPressure.Units).Value) * 60 / secondsPass;

        var pressurePerMinuteLimit = 
          UnitsConvertor.Convert(StartPressure, currentPressure.Units).Value * SavedContainer<CheckConfiguration>.Instance.HermTestLimit / 100;

        // isSuccess is overwritten on every pass, so only the last sample before timeout or stop
        // decides the result.
        isSuccess = Math.Abs(pressurePerMinute) < Math.Abs(pressurePerMinuteLimit);
        processResultMessage(CreateResultMessage(currentPressure, pressurePerMinute, pressurePerMinuteLimit, isSuccess));
        processCurrentMessage(CreateCurrentMessage(currentPressure, pressurePerMinute));

        progressAction(secondsPass);
      }, exitPredicate, locker);

      return isSuccess
        && !exitPredicate(null);
    }


    /// <summary>
    /// Тест источника давления
    /// </summary>
    /// <param name="secondsTotal">Общее число секунд</param>
    /// <param name="progressAction">Действие с прогрессом</param>
    /// <param name="exitPredicate"></param>
    /// <param name="repeatPredicate"></param>
    /// <param name="locker"></param>
    private bool InputSignalControllerTest(double secondsTotal, Action<double> progressAction, Predicate<object> exitPredicate, Predicate<string> repeatPredicate, object locker)
    {
      var startPressure = mLibObject.CheckSchema.MinLrv;
      var endPressure = mLibObject.CheckSchema.MaxUrv;
      var secondsOffset = 2;
      Action<double> pressureTrackingAction = null;
      bool repeat = false;
      bool result = false;
      do
      {
        repeat = false;
        double seconds = secondsTotal;
        // The tracking lambda is created once and reused on retry. It captures startPressure and
        // endPressure, which keep the values from the previous attempt until they are overwritten.
        if (pressureTrackingAction == null)
          pressureTrackingAction = (sPass) =>
          {
            // During the first 2 seconds the start sample keeps being replaced by the measured
            // pressure, and during the last 2 seconds the end sample does the same. This gives the
            // two readings compared by GetIsPressureWasChanged.
            if (sPass < secondsOffset)
              startPressure = CurrentPressure;
            if (sPass > secondsTotal - secondsOffset)
              endPressure = CurrentPressure;
            progressAction(sPass);
          };
        result = GetIsPressureSetup(seconds, pressureTrackingAction, exitPredicate, mLibObject);

        // The operator is asked only if setup failed, the test was not stopped, and pressure moved
        // no more than 10% of the range. A failure with a noticeable pressure change ends without
        // a prompt.
        if (!exitPredicate(null)
          && !result && !GetIsPressureWasChanged(startPressure, endPressure))
          repeat = repeatPredicate(PressureWasNotChangedErrorMessage);
      } while (repeat && !exitPredicate(null));

      return (result && !exitPredicate(null));
    }

    /// <summary>
    /// Метод вычисления прогресса в зависимости от заданного количества секунд
    /// и уже прошедшего
    /// </summary>
    /// <param name="secondsTotal">Всего секунд</param>
    /// <param name="secondsPass">Сколько секунд прошло</param>
    /// <returns>Процент выполнения [0..100]</returns>
    public int ComputeProgress(double secondsTotal, double secondsPass)
    {
      // Zero over zero returns 0. A zero total with a nonzero pass gives infinity or NaN before
      // the cast, so the result is then clamped to 0 to 100.
      if (secondsPass == 0 && secondsTotal == 0)
        return 0;
      var result = (int)((secondsPass / secondsTotal) * 100);
      if (result > 100)
        result = 100;
      if (result < 0)
        result = 0;
      return result;
    }


    private void InitTasker()
    {
      // Tasks are not created until StartAsync enables them.
      mTasker = new Tasker(null) { DefaultIsTaskCreatingEnabled = false };
      mTasker.Add(hermeticTest_TaskCreatingMethod);
    }

    private ServiceApplication.Types.Classes.Task hermeticTest_TaskCreatingMethod()
    {
      switch (State)
      {
        case HermeticTestState.PressureSetup:
          HermeticTestStateData.NextStepOrInterrupt(
            SetupPressure(), StateChangeLocker);
          break;

        case HermeticTestState.PressureSourceTest:
          HermeticTestStateData.NextStepOrInterrupt(
            InputSignalControllerTest(InputSignalControllerTestSecondsTotal), StateChangeLocker);
          break;

        case HermeticTestState.Running:
          HermeticalTest(HermeticalTestSecondsTotal);
          break;
      }

      // Any stop state ends the run: the stand boards are told the check is over, task creation is
      // disabled, and Stop is raised through the returned task.
      if (IsFlagsInStopState)
      {
        mLibObject.ObjectInstanceCollection.DoActionWithStandBoard((standBoard) => standBoard.StandCheckEnd());

        mTasker.GetTaskSender(hermeticTest_TaskCreatingMethod).IsTaskCreatingEnabled = false;
        // чтобы не думал, что он ещё установил давление
        mLibObject.CheckSchema.InputSignalController.Device.SetReady(false);

        return new Task(e => OnStop(EventArgs.Empty));
      }
      return null;
    }


    #region IDisposable Members

    public void Dispose()
    {
      mTasker.Dispose();
    }

    #endregion
  }
}
