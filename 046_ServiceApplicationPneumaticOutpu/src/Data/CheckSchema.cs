/*
 * Checks, connects and configures a verification setup built from a list of checking devices plus
 * an input-signal controller, an input measurer, an optional output measurer and a switcher. All
 * of these, together with the input and output signal ids, come from the base class and are shared
 * by every member. The validation methods each return a success flag and fill an out array of user
 * messages. GetIsRangesCorrect and InitializeInputSignalControllerLoadPoints only do their work
 * when IsAllDevicesConnected holds, so ConnectAll has to run before them. The load-point methods
 * read each device's XML point series, merge and sort the points, and write one combined series
 * back to the controller variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Check.Common;
using ServiceApplication.Core;

using System.Xml;
using System.Drawing.Imaging;
using System.Globalization;
using ServiceApplication.PneumaticOutputCheck.Extensions;
using ServiceApplication.PneumaticOutputCheck.MetrologyPart;

using ServiceApplication.Security;

namespace ServiceApplication.PneumaticOutputCheck.Data
{
    /// <summary>
    /// Состояние поверочной схемы.
    /// </summary>
    public sealed class CheckSchema : CheckSchemaBase
    {
        #region private functional

        /// <summary>
        /// Builds "InstanceName Description" for a control. A null control yields an empty string,
        /// and the ", " prefix is added only to non-empty text, so a null control adds nothing when
        /// results are concatenated. For example, instance "D1" with description "X" gives ", D1
        /// X", or "D1 X" when isSeparatorAdd is false.
        /// </summary>
        string GetDescription(ILibraryControl libraryControl, bool isSeparatorAdd = true)
        {
            string resultDescription = string.Empty;
            if (libraryControl != null)
            {
                resultDescription = String.Format("{0} {1}", libraryControl.InstanceName, libraryControl.PluginInfo.Description);
            }
            if (isSeparatorAdd && !String.IsNullOrEmpty(resultDescription))
            {
                resultDescription = ", " + resultDescription;
            }
            return resultDescription;
        }

        /// <summary>
        /// Appends each point from points that has no equal in pointList. Both sides are converted
        /// to the controller's UsedUnits and compared with a 1e-08 tolerance, so the same value
        /// written in two different units counts as a duplicate. Because pointList grows during the
        /// loop, duplicates inside points are dropped as well. The first occurrence wins and keeps
        /// its own units and DisplayText. This relies on ControllerVariable, which is null for an
        /// empty device list.
        /// </summary>
        void AddRangeIfDoesNotExist(List<LoadPoint> pointList, LoadPoint[] points)
        {
            bool put;
            foreach (LoadPoint point in points)
            {
                put = true;
                foreach (LoadPoint p in pointList)
                {                    
                    if (Math.Abs(UnitsConvertor.Convert(point, ControllerVariable.UsedUnits).Value
                        - UnitsConvertor.Convert(p, ControllerVariable.UsedUnits).Value) < 1e-08)
                    {
                        put = false;
                        break;
                    }
                }
                if (put)
                {
                    pointList.Add(point);
                }
            }
        }

        /// <summary>
        /// Merges the point series of every checking device into one ascending array. A device with
        /// no points adds a message and contributes nothing. The caller treats any message as a
        /// failure, so one device without a chosen series blocks the merged series.
        /// </summary>
        LoadPoint[] CreateControllerLoadPoints(out string[] messages)
        {
            List<LoadPoint> allLoadPoints = new List<LoadPoint>();
            bool isNullDevicePointsDetected = false;
            List<string> messagesList = new List<string>();
            LoadPoint[] devicePoints;
            foreach(ICheckingDevice checkingDevice in CheckingDeviceList)
            {
                devicePoints = GetCheckingDeviceLoadPoints(checkingDevice);                
                if (devicePoints.Length == 0)
                {
                    messagesList.Add($"{((ILibraryControl)checkingDevice).InstanceName}: не выбран ряд поверочных точек. ");
                }
                else
                {
                    AddRangeIfDoesNotExist(allLoadPoints, devicePoints);
                }
            }

            // The delegate maps the LoadPoint comparison operators to -1, 1 and 0. List.Sort is
            // not stable, but near-equal points were already removed during the merge, so ties do
            // not change the result.
            if (!isNullDevicePointsDetected) allLoadPoints.Sort(
                new Comparison<LoadPoint>(
                    delegate(LoadPoint point1, LoadPoint point2)
                    {
                        if (point1 > point2)
                        {
                            return 1;
                        }
                        else if (point1 < point2)
                        {
                            return -1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
               )
               );
            // The out parameter is assigned on every path before return.
            messages = messagesList.ToArray();
            if (!isNullDevicePointsDetected) return allLoadPoints.ToArray(); else return null;
        }

        /// <summary>
        /// Builds a data/range/subrange/point document, the same shape that
        /// GetCheckingDeviceLoadPoints reads back through "//subrange" and the units and
        /// displaytext attributes. urv is MaxUrv in its own units and lrv is MinLrv converted into
        /// those units, so one units attribute applies to both. Numbers are written with the
        /// invariant culture so a period is always the decimal separator.
        /// </summary>
        private XmlDocument CreateXmlLoadPointsFrom(LoadPoint[] loadPoints)
        {
            XmlDocument resultDocument = new XmlDocument();
            resultDocument.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><data/>");
            XmlElement rangeElement = resultDocument.CreateElement("range");
            resultDocument.DocumentElement.AppendChild(rangeElement);
            rangeElement.Attributes.Append(resultDocument.CreateAttribute("urv")).Value = Convert.ToString(MaxUrv.Value, CultureInfo.InvariantCulture);
            rangeElement.Attributes.Append(resultDocument.CreateAttribute("lrv")).Value = Convert.ToString(UnitsConvertor.Convert(MinLrv, MaxUrv.Units).Value, CultureInfo.InvariantCulture);
            rangeElement.Attributes.Append(resultDocument.CreateAttribute("units")).Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(MaxUrv.Units);
            // Unlike urv and lrv, the comment joins the raw values without unit conversion and
            // with current-culture formatting. For example, a MinLrv of 0 in one unit and a MaxUrv
            // of 1.6 in another give "0...1.6".
            rangeElement.Attributes.Append(resultDocument.CreateAttribute("comment")).Value = String.Concat(MinLrv.Value, "...", MaxUrv.Value);
            // Convert.ToString(true) yields "True", so the attribute text is "True".
            rangeElement.Attributes.Append(resultDocument.CreateAttribute("back")).Value = Convert.ToString(true, CultureInfo.InvariantCulture);
            XmlElement subrangeElement = resultDocument.CreateElement("subrange");
            rangeElement.AppendChild(subrangeElement);
            subrangeElement.Attributes.Append(resultDocument.CreateAttribute("urv")).Value = Convert.ToString(MaxUrv.Value, CultureInfo.InvariantCulture);
            subrangeElement.Attributes.Append(resultDocument.CreateAttribute("lrv")).Value = Convert.ToString(UnitsConvertor.Convert(MinLrv, MaxUrv.Units).Value, CultureInfo.InvariantCulture);
            subrangeElement.Attributes.Append(resultDocument.CreateAttribute("units")).Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(MaxUrv.Units);
            XmlElement pointElement;
            // Each point keeps its own units attribute, so points in one series may use different
            // units than the subrange bounds.
            foreach (LoadPoint loadPoint in loadPoints)
            {
                pointElement = resultDocument.CreateElement("point");
                subrangeElement.AppendChild(pointElement);
                pointElement.InnerText = Convert.ToString(loadPoint.Value, CultureInfo.InvariantCulture);
                pointElement.Attributes.Append(resultDocument.CreateAttribute("units")).Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(loadPoint.Units);
                pointElement.Attributes.Append(resultDocument.CreateAttribute("displaytext")).Value = loadPoint.DisplayText;
            }
            return resultDocument;
        }

        /// <summary>
        /// Sends the controller variable's URV and LRV, tagged with its UsedUnits, to the
        /// controller device for the input signal. The upper bound comes first, then the lower.
        /// </summary>
        private bool SetInputSignalControllerRange()
        {            
            return InputSignalController.Device.SetRange(InputSignalGuid, new LoadPoint(ControllerVariable.URV, ControllerVariable.UsedUnits), new LoadPoint(ControllerVariable.LRV, ControllerVariable.UsedUnits));
        }
        /// <summary>
        /// Gives the input measurer the same bounds as the controller, so both devices cover one
        /// range.
        /// </summary>
        private bool SetInputSignalMeasurerRange()
        {
            return InputSignalMeasurer.Device.SetRange(InputSignalGuid, new LoadPoint(ControllerVariable.URV, ControllerVariable.UsedUnits), new LoadPoint(ControllerVariable.LRV, ControllerVariable.UsedUnits));
        }
        /// <summary>
        /// Passes the widest electric output range across the checking devices. When no output
        /// measurer is chosen, the result is true.
        /// </summary>
        private bool SetOutputSignalMeasurerRange()
        {
            return OutputSignalMeasurer == null || OutputSignalMeasurer.Device.SetRange(OutputSignalGuid, MaxOutputSignalUrv, MinOutputSignalLrv);
        }

        #endregion

        /// <summary>
        /// Методы расчета вариации, поддерживаемые первичными преобразователями.
        /// </summary>
        public CheckMethod VariationComputingMethodFlags
        {
            // Starts from all three methods and ANDs in each device's allowed methods, which
            // leaves their intersection. For example, ByChecking|ByStandart and
            // ByStandart|ByErrorDifference leave only ByStandart. With an empty device list, all
            // three flags remain.
            get
            {
                CheckMethod resMethod = CheckMethod.ByChecking | CheckMethod.ByStandart | CheckMethod.ByErrorDifference; 
                foreach (ICheckingDevice checkingDevice in CheckingDeviceList)
                {
                    resMethod &= checkingDevice.CheckData.ConditionInfo.AllowedCheckMethods;
                }
                return resMethod;
            }
        }
        /// <summary>
        /// Разрешенные методы расчета вариации.
        /// </summary>
        public CheckMethod[] AllowedVariationComputingMethods
        {
            get
            {
                List<CheckMethod> checkMethodList = new List<CheckMethod>();
                // Keeps each enum member whose bits are all present in the flags; any member whose
                // value is 0 would always pass this test. The flags property is recomputed over
                // the whole device list for every enum member.
                foreach (CheckMethod checkMethod in Enum.GetValues(typeof(CheckMethod)))
                {
                    if ((VariationComputingMethodFlags & checkMethod) == checkMethod)
                        checkMethodList.Add(checkMethod);
                }
                return checkMethodList.ToArray();
            }
        }
        /// <summary>
        /// Разрешенные методы расчета вариации в виде массива объектов.
        /// </summary>
        public object[] AllowedVariationComputingMethodsAsObjectArray
        {
            get
            {
                // Boxes the same methods into an object array for consumers that take untyped
                // items.
                List<object> checkMethodList = new List<object>();
                foreach (CheckMethod checkMethod in AllowedVariationComputingMethods)
                    checkMethodList.Add(checkMethod);
                return checkMethodList.ToArray();
            }
        }
        /// <summary>
        /// Максимальное значение для всех поверяемых приборов.
        /// </summary>
        /// <value>Максимальное значение для всех поверяемых приборов.</value>
        public LoadPoint MaxUrv
        {
            // Starts below any real value, in the controller's units, and keeps the largest device
            // URV, each tagged with its own device's units. The winner keeps that device's units,
            // not UsedUnits. Reading ControllerVariable first means the device list must not be
            // empty.
            get
            {
                LoadPoint resUrv = new LoadPoint(double.MinValue, ControllerVariable.UsedUnits);
                LoadPoint tempUrv;
                foreach (ICheckingDevice checkingDevice in CheckingDeviceList)
                {
                    tempUrv = new LoadPoint(((IDeviceMeasuring)checkingDevice).GetVariable(InputSignalGuid).URV, checkingDevice.CheckData.CommonInfo.Units);
                    if (tempUrv > resUrv) resUrv = tempUrv;
                }
                return resUrv;
            }
        }
        /// <summary>
        /// Минимальное значение для всех поверяемых приборов.
        /// </summary>
        /// <value>Минимальное значение для всех поверяемых приборов.</value>
        public LoadPoint MinLrv
        {
            get
            {
                // Mirrors MaxUrv: starts at double.MaxValue and keeps the smallest device LRV in
                // its own device's units.
                LoadPoint resLrv = new LoadPoint(double.MaxValue, ControllerVariable.UsedUnits);
                LoadPoint tempLrv;
                foreach (ICheckingDevice checkingDevice in CheckingDeviceList)
                {
                    tempLrv = new LoadPoint(((IDeviceMeasuring)checkingDevice).GetVariable(InputSignalGuid).LRV, checkingDevice.CheckData.CommonInfo.Units);
                    if (tempLrv < resLrv) resLrv = tempLrv;
                }
                return resLrv;
            }
        }
        /// <summary>
        /// Максимальное по модулю граничное значение из границ диапазона верхних и нижних пределов.
        /// </summary>
        /// <value>Максимальное по модулю граничное значение из границ диапазона верхних и нижних пределов.</value>
        public LoadPoint MaxAbsBorder
        {
            get
            {
                // Compares absolute values after converting both bounds to UsedUnits. A tie goes
                // to MinLrv. For example, an LRV of -100 and a URV of 60 in the same units returns
                // MinLrv. The returned point keeps its original units.
                if (Math.Abs(UnitsConvertor.Convert(MinLrv, ControllerVariable.UsedUnits).Value) < Math.Abs(UnitsConvertor.Convert(MaxUrv, ControllerVariable.UsedUnits).Value))
                {
                    return MaxUrv;
                }
                else
                {
                    return MinLrv;
                }
            }
        }
        /// <summary>
        /// Верхний предел диапазона измерений в единицах верхнего предела поверяемого прибора.
        /// </summary>
        /// <value>Верхний предел диапазона измерений в единицах верхнего предела поверяемого прибора.</value>
        public LoadPoint ConvertedMaxUrv
        {
            get
            {
                // Converts MaxUrv into the units of MinLrv, that is, of the device with the
                // smallest lower limit.
                return UnitsConvertor.Convert(MaxUrv, MinLrv.Units);
            }
        }

        /// <summary>
        /// Переменная контроллера входного сигнала.
        /// </summary>
        public Variable ControllerVariable
        {
            get 
            {
                // Callers test this for null before setting ranges or load points. The variable is
                // taken from the controller device each time it is read, so InputSignalController
                // must be set whenever the list is non-empty.
                if (CheckingDeviceList.Count <= 0) return null;
                return InputSignalController.Device.GetVariable(InputSignalGuid); 
            }
        }
        /// <summary>
        /// Все ли поверяемые приборы являются электрическими.
        /// </summary>
        /// <value>Все ли поверяемые приборы являются электрическими.</value>
        public bool ItsElectric
        {
            get 
            {
                // True only when every device reports electric parameters; the bounds and loop id
                // it returns are discarded. An empty device list gives true.
                LoadPoint maxUrv = null, minLrv = null;
                Guid loopGuid = Guid.Empty;
                foreach(ICheckingDevice checkingDevice in CheckingDeviceList)
                {
                    if (!checkingDevice.GetElectricParameters(out loopGuid, out minLrv, out maxUrv))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Максимальное предельное значение выходного сигнала.
        /// </summary>
        /// <value>Максимальное предельное значение выходного сигнала. null, если значение не определено.</value>
        public LoadPoint MaxOutputSignalUrv
        {
            get
            {
                // Stays null when no device reports electric parameters. The first electric
                // device's URV seeds the maximum, and each later electric URV replaces it only if
                // it is larger.
                LoadPoint urvResult = null, deviceUrv = null, deviceLrv = null;
                Guid loopGuid = Guid.Empty;
                bool electricDevice;
                foreach (ICheckingDevice checkingDevice in CheckingDeviceList)
                {
                    // The third out parameter is the URV; it is stored in deviceUrv. The unit
                    // check runs for every device, electric or not, and it uses the previous
                    // maximum's units.
                    electricDevice = checkingDevice.GetElectricParameters(out loopGuid, out deviceLrv, out deviceUrv);
                    if (urvResult != null && deviceUrv.Units != urvResult.Units) return null;
                    if (electricDevice)
                    {
                        if (urvResult == null || urvResult < deviceUrv) urvResult = deviceUrv;
                    }
                }
                return urvResult;
            }
        }
        /// <summary>
        /// Минимальное предельное значение выходного сигнала.
        /// </summary>
        /// <value>Минимальное предельное значение выходного сигнала. null, если значение не определено.</value>
        public LoadPoint MinOutputSignalLrv
        {
            get
            {
                // Stays null when no device reports electric parameters. The first electric LRV
                // seeds the minimum, and later ones replace it only if they are smaller.
                LoadPoint lrvResult = null, deviceUrv = null, deviceLrv = null;
                Guid loopGuid = Guid.Empty;
                bool electricDevice;
                foreach (ICheckingDevice checkingDevice in CheckingDeviceList)
                {
                    // deviceLrv receives the LRV and deviceUrv the URV. The unit check compares this
                    // device's URV units with the current minimum's units.
                    electricDevice = checkingDevice.GetElectricParameters(out loopGuid, out deviceLrv, out deviceUrv);
                    if (lrvResult != null && deviceUrv.Units != lrvResult.Units) return null;
                    if (electricDevice)
                    {
                        if (lrvResult == null || lrvResult > deviceLrv) lrvResult = deviceLrv;
                    }
                }
                return lrvResult;
            }
        }
        /// <summary>
        /// Все ли устройства подключены к схеме.
        /// </summary>
        public bool IsAllDevicesConnected
        {
            get
            {
                // Visits every schema control once, counting them and noting any that is not
                // connected. The result is true only when at least one control was visited, none
                // is disconnected, and the collection's schema count differs from the
                // checking-device count.
                int count = 0;
                bool isHasNotConnectedDevice = false;
                LibObject.ObjectInstanceCollection.DoActionWithCheckSchema(
                    (ILibraryControl libraryControl) =>
                    {
                        if (!((IDeviceCommon)libraryControl).IsConnected)
                        {
                            isHasNotConnectedDevice = true;
                        }
                        count++;
                    }
                );
                return count > 0 && !isHasNotConnectedDevice && !(LibObject.ObjectInstanceCollection.CheckSchemaCount == LibObject.CheckSchema.CheckingDeviceList.Count);
            }
        }
        
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="libObject">Объект поверки.</param>
        public CheckSchema(LibCheck libObject)
            : base(libObject)
        {
        }

        /// <summary>
        /// Отключение всех подключенных устройств.
        /// </summary>
        public void DisconnectAll()
        {
            // Only controls that report a connection are disconnected, so calling this twice is
            // harmless.
            LibObject.ObjectInstanceCollection.DoActionWithCheckSchema(
                (ILibraryControl libraryControl) =>
                {                    
                    if (((IDeviceCommon)libraryControl).IsConnected)
                    {
                        ((IDeviceCommon)libraryControl).Disconnect();
                    }
                },
                "Отключение приборов"
            );
        }

        /// <summary>
        /// Устанавливает входной сигнал подходящий для проведения теста на герметичность.
        /// </summary>
        public bool SetInputSignalControllerRangeForHermeticTest()
        {
            // Sets the range on the pressure variable, not the input-signal id, using the outer
            // bounds across all checking devices. MaxUrv and MinLrv may carry different units.
            return InputSignalController.Device.SetRange(Variable.PressureId, MaxUrv, MinLrv);
        }

        #region CheckingDeviceList
        /// <summary>
        /// Возвращает список поверочных точек поверяемого прибора.
        /// </summary>
        /// <param name="checkingDevice">Поверяемый прибор.</param>
        /// <returns>Список поверочных точек поверяемого прибора.</returns>
        public LoadPoint[] GetCheckingDeviceLoadPoints(ICheckingDevice checkingDevice)
        {
            // Parses the device variable's XML series into points. The first subrange anywhere in
            // the document is used, and each of its child nodes is read as a point. Values are
            // parsed with the invariant culture. A null series returns an empty array, which the
            // merge reports as a missing series.
            List<LoadPoint> resultLoadPoints = new List<LoadPoint>();
            Variable deviceVariable = ((IDeviceMeasuring)checkingDevice).GetVariable(InputSignalGuid);
            if (deviceVariable.XmlLoadSeries != null)
            {
                double value;
                HartUnits units;
                LoadPoint loadPoint;
                foreach (XmlNode pointNode in deviceVariable.XmlLoadSeries.DocumentElement.SelectSingleNode("//subrange").ChildNodes)
                {
                    value = Convert.ToDouble(pointNode.InnerText, CultureInfo.InvariantCulture);
                    units = (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromString(pointNode.Attributes["units"].Value);
                    loadPoint = new LoadPoint(value, units);
                    if (pointNode.Attributes["displaytext"] != null)
                    {
                        loadPoint.DisplayText = pointNode.Attributes["displaytext"].Value;
                    }
                    else
                    {
                        // Without a displaytext attribute, the label is the value rounded to three
                        // decimals plus the unit name; for example, 1.23456 gives "1.235" followed
                        // by the unit.
                        loadPoint.DisplayText = String.Format("{0} {1}", Math.Round(value, 3), GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units));
                    }
                    resultLoadPoints.Add(loadPoint);
                }
            }
            return resultLoadPoints.ToArray();
        }
        #endregion
        #region InputSignalMeasurer
        /// <summary>
        /// Вычисляет значение AlphaP для данного поверяемого прибора.
        /// </summary>
        /// <param name="checkingDevice">Поверяемый прибор.</param>
        /// <returns>Значение AlphaP для данного поверяемого прибора.</returns>
        public double ComputeAlphaPFor(ICheckingDevice checkingDevice)
        {
            // An absent measurer device leaves its accuracy at 0. Accuracy messages are collected
            // but not returned. Only InputSignalMeasurer.Device is checked, so InputSignalMeasurer
            // itself must be set.
            double inputSignalMeasurerAccuracy = 0;
            double outputSignalMeasurerAccuracy = 0;
            List<string> messages = new List<string>();
            if (InputSignalMeasurer.Device != null)
            {
                InputSignalMeasurer.Device.GetAccuracy(InputSignalGuid, out inputSignalMeasurerAccuracy, messages);
            }
            if (OutputSignalMeasurer != null && OutputSignalMeasurer.Device != null)
            {
                OutputSignalMeasurer.Device.GetAccuracy(OutputSignalGuid, out outputSignalMeasurerAccuracy, messages);
            }
            // Combines both measurer accuracies with the device's accuracy limit, stores AlphaP in
            // the device's criteria, and returns the same computed value.
            MetrologyCalculator metrologyCalculator = new MetrologyCalculator(inputSignalMeasurerAccuracy, outputSignalMeasurerAccuracy, checkingDevice.CheckData.CommonInfo.AccuracyLimit);
            checkingDevice.CheckData.Criterions.AlphaP = metrologyCalculator.ComputeAlphaP();
            return metrologyCalculator.ComputeAlphaP();
        }
        #endregion

        #region Switcher
        /// <summary>
        /// Все ли каналы коммутации установлены правильно.
        /// </summary>
        /// <param name="messages">Возможные ошибки.</param>
        /// <returns>Все ли каналы коммутации установлены правильно.</returns>
        public bool GetIsSwitcherValid(out string[] messages)
        {
            // The switcher is checked only outside HART mode and with more than one device, so a
            // single device always passes. Each problem adds its own message.
            List<string> messageList = new List<string>();
            if (!IsHartMode() && CheckingDeviceList.Count > 1)
            {
                bool isEmpty = Switcher == null || Switcher.Device == null;
                if (isEmpty)
                {
                    messageList.Add("Так как поверяется несколько приборов, должно быть выбрано устройство коммутации.");
                }
                if (!isEmpty && Switcher.Device.Count < CheckingDeviceList.Count)
                {
                    messageList.Add("Устройство коммутации не имеет достаточного количества каналов.");
                }
                ICheckingDevice[] checkingDevices;
                foreach (ICheckingDevice checkingDevice in CheckingDeviceList)
                {
                    // The count includes the device itself, so a count above 1 means another
                    // device shares its channel. For example, channels 1, 1, 2 flag the first two
                    // devices, and channel 0 is flagged on its own.
                    checkingDevices = CheckingDeviceList.ToArray(); 
                    if (checkingDevice.ElectricChannel <= 0 || checkingDevices.Count(
                        delegate(ICheckingDevice arrayDevice) 
                        {
                            return arrayDevice.ElectricChannel == checkingDevice.ElectricChannel;
                        }) > 1)
                    {
                        messageList.Add(String.Format("{0}: неправильно установлен канал коммутации.", ((ILibraryControl)checkingDevice).InstanceName));
                    }
                    
                }

            }
            messages = messageList.ToArray();
            return messageList.Count == 0;
        }

        /// <summary>
        /// True only if every device is a HART device that reports itself ready. The loop stops at
        /// the first device that is not, and an empty list gives false.
        /// </summary>
        private bool IsHartMode()
        {
            bool isHartMode = false;
            foreach (ICheckingDevice checkingDevice in CheckingDeviceList)
            {
                if (checkingDevice is Hart.DeviceHART && ((Hart.DeviceHART)checkingDevice).IsHartReady)
                {
                    isHartMode = true;
                }
                else
                {
                    isHartMode = false;
                    break;
                }
            }
            return isHartMode;
        }
        #endregion

        #region Connecting
        /// <summary>
        /// Проверяет все ли минимально необходимые для проведения поверки приборы выбраны.
        /// </summary>
        /// <param name="messages">Сообщения о некорректности схемы.</param>
        /// <returns>Все ли минимально необходимые для проведения поверки приборы выбраны.</returns>
        public bool GetIsMinimalNeedDevicesValid(out string[] messages)
        {
            // Each missing item adds its own message, so several problems are reported together.
            // Titles lose their colon and are lowercased to fit mid-sentence.
            List<string> messageList = new List<string>();
            if (CheckingDeviceList.Count == 0)
            {
                messageList.Add("Список поверяемых приборов не может быть пуст.");
            }
            if (InputSignalController == null || InputSignalController.Device == null)
            {
                messageList.Add(String.Format("Отсутствует {0}.", SecondaryDeviceTitles.DeviceControllerTitle.Replace(":","").ToLower()));
            }
            if (InputSignalMeasurer == null || InputSignalMeasurer.Device == null)
            {
                messageList.Add(String.Format("Отсутствует {0}.", SecondaryDeviceTitles.InputSignalMeasurerTitle.Replace(":", "").ToLower()));
            }
            // The output measurer is optional: leaving the slot null passes, but a chosen slot
            // without a device fails unless every device is in HART mode.
            if (!IsHartMode() && OutputSignalMeasurer != null && OutputSignalMeasurer.Device == null)
            {
                messageList.Add(String.Format("Отсутствует {0}.", SecondaryDeviceTitles.OutputSignalMeasurerTitle.Replace(":", "").ToLower()));
            }
            messages = messageList.ToArray();
            return messageList.Count == 0;
        }

        /// <summary>
        /// Все необходимые измерять и задающие устройства подходят под выбранные поверяемые приборы.
        /// </summary>
        /// <param name="messages">Возможные сообщения об ошибках.</param>
        /// <returns>Все необходимые измерять и задающие устройства подходят под выбранные поверяемые приборы.</returns>
        public bool GetIsCheckSchemaDevicesSignalCompatible(out string[] messages)
        {
            // An empty device list fails the controller and input-measurer checks. The output
            // measurer is checked only when one is chosen, and against the output signal id
            // instead of the input one.
            string message = "{0} не подходит к типу поверяемого прибора.";
            List<string> messageList = new List<string>();
            if (CheckingDeviceList.Count == 0 || 
                InputSignalController == null || InputSignalController.Device == null ||
                !InputSignalController.Device.SupportedSignals.Contains(InputSignalGuid))
            {
                messageList.Add(String.Format(message, SecondaryDeviceTitles.DeviceControllerTitle.Replace(":","")));
            }
            if (CheckingDeviceList.Count == 0 ||
                InputSignalMeasurer == null || InputSignalMeasurer.Device == null ||
                !InputSignalMeasurer.Device.SupportedSignals.Contains(InputSignalGuid))
            {
                messageList.Add(String.Format(message, SecondaryDeviceTitles.InputSignalMeasurerTitle.Replace(":", "")));
            }
            if (OutputSignalMeasurer != null)
            {
                if (CheckingDeviceList.Count == 0 ||
                    OutputSignalMeasurer.Device == null ||
                    !OutputSignalMeasurer.Device.SupportedSignals.Contains(OutputSignalGuid))
                {
                    messageList.Add(String.Format(message, SecondaryDeviceTitles.OutputSignalMeasurerTitle.Replace(":", "")));
                }
            }
            messages = messageList.ToArray();
            return messageList.Count == 0;
        }

        /// <summary>
        /// Подключает все подключенные устройства.
        /// </summary>
        /// <param name="messages">Выходные сообщения в случае ошибки.</param>
        /// <returns>Успешно ли установлено соединение со всеми устройствами.</returns>
        public bool ConnectAll(out string[] messages)
        {
            // Every schema control is connected and, on success, initialized. Stand boards must
            // also start their hardware. A failed connect on a stand board produces two messages.
            ExchangeResult connectionResult = ExchangeResult.With(ExchangeResult.Codes.Success);
            List<string> messagesList = new List<string>();
            // When the counts are equal, the result starts as Failed and stays that way, because
            // the loop copies a device result only while the overall result is still successful.
            // Connection is still attempted for every device.
            if (LibObject.ObjectInstanceCollection.CheckSchemaCount == LibObject.CheckSchema.CheckingDeviceList.Count)
            {
                connectionResult = ExchangeResult.With(ExchangeResult.Codes.Failed);
            }
            LibObject.ObjectInstanceCollection.DoActionWithCheckSchema(
                (ILibraryControl libraryControl) =>
                {                    
                    ExchangeResult tempResult = ((IDeviceCommon)libraryControl).Connect();
                    if (tempResult)
                    {
                        ((IDeviceCommon)libraryControl).InitializeInformation();                        
                    }
                    if (!tempResult)
                    {
                        messagesList.Add($"{libraryControl.InstanceName}: подключение не удалось.");
                    }
                    if (libraryControl is IStandBoard)
                    {
                        if (!tempResult || !((IStandBoard)libraryControl).StandInitialize())
                        {
                            messagesList.Add(String.Format("{0}: не удалось включить аппаратуру стенда.", libraryControl.InstanceName));
                        }
                    }
                    // Keeps the first failure. A StandInitialize failure adds a message but does
                    // not change the returned result.
                    if (connectionResult)
                    {
                        connectionResult = tempResult;
                    }
                },
                "подключение приборов"
            );
            // Guarantees at least one message whenever the result is false, such as the failure
            // preset from the count check.
            if (!connectionResult && messagesList.Count == 0)
            {
                messagesList.Add("Не удалось осущетсвить подключение.");
            }
            messages = messagesList.ToArray();
            return connectionResult;
        }

        #endregion
        #region Ranges

        /// <summary>
        /// Установка диапазонов для устройств поверочной схемы.
        /// В случае ошибки в выходные параметры возвращаются сообщения с типами ошибок. 
        /// </summary>
        /// <param name="messages">Сообщения об ошибках при коректном задании диапазонов.</param>
        /// <returns>Корректность задания диапазона для электрических величин.</returns>
        public bool GetIsRangesCorrect(out string[] messages)
        {
            string message = "{0} не удалось задать диапазон.";
            string electricMeasurerMessage = "{0} единицы измерения выходного сигнала датчиков различаются.";
            List<string> settingRangesErrorMessageList = new List<string>();
            // Short-circuiting means SetRange is sent to the controller only when every earlier
            // condition holds, and these flags are computed in order, so devices are configured
            // controller first.
            bool isControllerError = !IsAllDevicesConnected || InputSignalController == null || InputSignalController.Device == null || ControllerVariable == null || !SetInputSignalControllerRange();
            // A controller error also marks the input measurer as failed without calling it. One
            // controller fault can therefore produce up to three messages.
            bool isInputMeasurerError = isControllerError || InputSignalMeasurer == null || InputSignalMeasurer.Device == null || !SetInputSignalMeasurerRange();
            // Reports mismatched output units among electric devices, detected by either output
            // bound being null.
            bool isElectricalMeasurerUnitsError = ItsElectric && (MaxOutputSignalUrv == null || MinOutputSignalLrv == null);
            // The output measurer range is skipped in HART mode or when no output measurer is
            // chosen.
            bool isOutputMeasurerError = !IsHartMode() && OutputSignalMeasurer != null && (isControllerError || OutputSignalMeasurer.Device == null || !SetOutputSignalMeasurerRange());
            if (isControllerError)
            {
                settingRangesErrorMessageList.Add(string.Format(message, SecondaryDeviceTitles.DeviceControllerTitle));
            }
            if (isInputMeasurerError)
            {
                settingRangesErrorMessageList.Add(string.Format(message, SecondaryDeviceTitles.InputSignalMeasurerTitle));
            }
            if (isOutputMeasurerError)
            {
                settingRangesErrorMessageList.Add(string.Format(message, SecondaryDeviceTitles.OutputSignalMeasurerTitle));
            }
            if (isElectricalMeasurerUnitsError)
            {
                settingRangesErrorMessageList.Add(string.Format(electricMeasurerMessage, SecondaryDeviceTitles.OutputSignalMeasurerTitle));
            }
            messages = settingRangesErrorMessageList.ToArray();
            return settingRangesErrorMessageList.Count == 0;
        }

        /// <summary>
        /// Проинициализирует ряд поверочных точек.
        /// В случае ошибки, устанавливает сообщения об ошибках в параметр. 
        /// </summary>
        /// <param name="messages">Выходные сообщения об ошибках.</param>
        /// <returns>Успешно ли была выполнена инициализация.</returns>
        public bool InitializeInputSignalControllerLoadPoints(out string[] messages)
        {
            List<string> messageList = new List<string>();
            // Requires every device to be connected and a controller variable to exist. Otherwise
            // a single generic message is returned.
            if (IsAllDevicesConnected && InputSignalController != null && InputSignalController.Device != null && ControllerVariable != null)
            {
                // Проинициализируем ряд точек, который будет сгенерирован по списку поверяемых приборов.                    
                LoadPoint[] devicePoints = CreateControllerLoadPoints(out messages);
                // Any per-device message blocks the update, so the controller series is written
                // only when every device supplied points.
                if (devicePoints != null && messages.Length == 0)
                {
                    // The merged, sorted points replace the controller variable's XML series, in
                    // the form that GetCheckingDeviceLoadPoints parses.
                    ControllerVariable.XmlLoadSeries = CreateXmlLoadPointsFrom(devicePoints);
                    return true;
                }
                else
                {
                    messageList.AddRange(messages);
                }
            }
            else
            {
                messageList.Add("Не удалось проинициализировать ряд поверочных точек");
            }
            // On failure, messages is overwritten with the collected list, which includes any
            // per-device messages.
            messages = messageList.ToArray();
            return messageList.Count == 0;
        }

        #endregion
    }
}
