namespace ServiceApplication.PneumaticOutputCheck
{ // HermeticTestStateData
    /// <summary>
    /// Состояние теста герметичности
    /// </summary>
    public enum HermeticTestState
    { // HermeticTestState
         /// <summary>
        /// Не занят
        /// </summary>
        NotRunning,
        /// <summary>
        /// Выполнение настройки давления
        /// </summary>
        PressureSetup,
        /// <summary>
        /// Выполнение теста источника давления
        /// </summary>
        PressureSourceTest,
         /// <summary>
        /// Идет тест
        /// </summary>
        /// <remarks>Имеет смысл только внутри щепетильного устройства</remarks>
        Running,

        /// <summary>
        /// Тест выполнен (прошел или не прошел)
        /// </summary>
        /// <remarks>Имеет смысл только внутри щепетильного устройства</remarks>
        Completed,

        /// <summary>
        /// Тест прерван 
        /// </summary>
        Interrupt
    } // HermeticTestState

    /// <summary>
    /// Результат теста герметичности
    /// </summary>
    public enum HermeticTestResult
    { // HermeticTestResult
        /// <summary>
        /// No result yet; set by the constructor and by SetStart.
        /// </summary>
        None,

        /// <summary>
        /// Тест не выполнен
        /// </summary>
        NotCompleted,
                
        /// <summary>
        /// Ошибка проверки (поиска) источника давления
        /// </summary>
        SourceFailed,
        /// <summary>
        /// Ошибка настройка давления
        /// </summary>
        SetupFailed,
        /// <summary>
        /// Ошибка выполнения теста
        /// </summary>
        TestFailed,
        /// <summary>
        /// Тест прошел успешно
        /// </summary>
        Success
     } // HermeticTestResult
        

    /// <summary>
    /// Состояние теста герметичности
    /// </summary>
    public class HermeticTestStateData
    { // HermeticTestStateData
        #region Поля
        public HermeticTestState State { get; set; }
        public HermeticTestResult Result { get; set; }
        public string ResultMessage { get; set; }        
        public string CurrentMessage { get; set; }
        public double SecondsTotal { get; set; }
        public double SecondsPass { get; set; }
        #endregion Поля

        public HermeticTestStateData()
        { // constructor
            this.State = HermeticTestState.NotRunning;
            this.Result = HermeticTestResult.None;
            this.ResultMessage = string.Empty;                        
            this.CurrentMessage = string.Empty;
            this.SecondsPass = 0;
            this.SecondsTotal = 0;
        } // constructor

        /// <summary>
        /// Пуск теста
        /// </summary>
        public void SetStart()
        { // method SetStart
            this.SecondsPass = 0;
            this.SecondsTotal = 0;
            this.ResultMessage = string.Empty;                        
            this.CurrentMessage = string.Empty;                        
            this.Result = HermeticTestResult.None;
            // Start goes straight to PressureSetup. NotRunning is never re-entered by this class.
            this.State = HermeticTestState.PressureSetup;
        } // method SetStart

        /// <summary>
        /// Остановка теста
        /// </summary>
        public void SetStop()
        { // method SetStop
            // Completed is kept so that a finished result survives stop. Any other state,
            // including NotRunning, becomes Interrupt.
            this.SecondsPass = 0;
            this.SecondsTotal = 0;
            if (this.State != HermeticTestState.Completed)
            {// if
                this.State = HermeticTestState.Interrupt;
            }// if         
        } // method SetStop

        /// <summary>
        /// Переход к следующему (или концу теста-прерыванию) с последующей информацией (если необходимо)
        /// </summary>
        /// <param name="isSuccess">Успех предыдущей операции</param>
        public void NextStepOrInterrupt(bool isSuccess, object locker)
        { // method NextState
            lock (locker)
            {// lock
                // State + 1 relies on declaration order: PressureSetup → PressureSourceTest →
                // Running → Completed. Success from Completed yields Interrupt, and Interrupt
                // never advances. All threads must pass the same locker.
                this.State = ((isSuccess) && (this.State != HermeticTestState.Interrupt) ? this.State + 1 : HermeticTestState.Interrupt);
            }// lock
        } // method NextState
    } // HermeticTestStateData
} // ServiceApplication.PneumaticOutputCheck
