using System;
using System.Data;

using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Core.DB;

namespace ServiceApplication.Check.Common
{
  /// <summary>
  /// Создает шаблоны тиблиц данных (пустые таблицы с определенными столбцами) используемые для хранения информации о проверяемом устройстве
  /// </summary>
  public static class DataTemplateFactory
  {
    /// <summary>
    /// Создает шаблон для таблицы, отображающей список опорных точек при поверке.
    /// имя таблицы:                points
    /// имена столбцов:             deviceId, id, point, transducerValue, standartValue, electricValue, error, standartSignal, variation
    /// соответсвующие типы данных: System.Guid, System.Int32, System.Double, System.Double, System.Double, System.Double, System.Double, System.Double, System.Double
    /// </summary>
    public static DataTable CreatePointsTemplate()
    {
      // Column names and order are a contract: rows are added positionally and read by name, so
      // renaming or reordering breaks code that fills or reads this table. deviceId is a Guid, so
      // it cannot hold the 1..N numbers noted beside it.
      return new DataTable("points") {
        Columns = {
          { "deviceId",       typeof(Guid) },   // id проверяемого устройства                   ( 1..N )
          { "id",             typeof(int) },    // номер контрольной точки                      ( 1..N )
          { "point",          typeof(double) }, // значение входной величины в контрольной точке ( % )
          { "transducerValue",       typeof(double) }, // измеренное значение выходной величины    ( % )
          { "standartValue",  typeof(double) }, // действительное значение выходной величины    ( % )
          { "electricValue",     typeof(double) }, // измеренный электрических сигнал             ( % )
          { "error",          typeof(double) },  // аддитивная составляющая погрешности          ( % )
          { "standartSignal",          typeof(double) }, // задаваемый электрический сигнал ( мА, Ом, Гц )
          { "variation",          typeof(double) } // вариация
        }
      };
    }

    /// <summary>
    /// Создает шаблон для таблицы, отображающей список методов поверки.
    /// имя таблицы:                methods
    /// имена столбцов:             methodId, methodName
    /// соответсвующие типы данных: System.Int32, System.String
    /// </summary>
    public static DataTable CreateEmptyCheckMethodTemplate()
    {
      // Only the schema is built here; CreateCheckMethodTemplate fills it, so both must keep the
      // same two columns in the same order.
      return new DataTable("methods") {
        Columns = {
          { "methodId",   typeof(int) },   // id метода поверки
          { "methodName", typeof(string) } // строковое описание метода поверки
        }
      };
    }
    /// <summary>
    /// Создает таблицу методов повровки. Заполняет таблицу предопределенными значениями.
    /// имя таблицы:                methods
    /// имена столбцов:             methodId, methodName
    /// соответсвующие типы данных: System.Int32, System.String
    /// </summary>
    public static DataTable CreateCheckMethodTemplate()
    {
      // Each row pairs the enum value with its localized text from GlobalEnumConverter, so the
      // display text follows the LocalDescription resources, not the member name.
      DataTable method = CreateEmptyCheckMethodTemplate();
      // заполнение таблицы стандартными значениями
      method.Rows.Add(new object[] {
        CheckMethod.ByChecking,
        GlobalEnumConverter.Conv(typeof(CheckMethod)).ConvertToString(CheckMethod.ByChecking)
      });
      // methodId is an int column; the CheckMethod value is added as an enum and ADO.NET converts
      // it to its integer, for example ByErrorDifference becomes 2.
      method.Rows.Add(new object[] {
        CheckMethod.ByErrorDifference,
        GlobalEnumConverter.Conv(typeof(CheckMethod)).ConvertToString(CheckMethod.ByErrorDifference)
      });
      // ByStandart is listed last, although CheckStateData uses it as the default method.
      method.Rows.Add(new object[] {
        CheckMethod.ByStandart,
        GlobalEnumConverter.Conv(typeof(CheckMethod)).ConvertToString(CheckMethod.ByStandart)
      });

      // Row order here is the order a bound list shows, ByChecking first, not the numeric order of
      // the enum.
      return method;
    }

    /// <summary>
    /// Создает шаблон для таблицы, отображающей список интервалов поверки.
    /// имя таблицы:                intervals
    /// имена столбцов:             years, string
    /// соответсвующие типы данных: System.Double, System.String
    /// </summary>
    public static DataTable CreateEmptyCheckIntervalTemplate()
    {
      // The "years" column is a double so a half year can be stored as 0.5.
      return new DataTable("intervals") {
        Columns = {
          { "years",     typeof(double) }, // интервал следующей поверки в годах
          { "string",    typeof(string) } // описание интервала 
        }
      };
    }
    /// <summary>
    /// Создает таблицу интервалов следующей поверки
    /// имя таблицы:                intervals
    /// имена столбцов:             years, string
    /// соответсвующие типы данных: System.Double, System.String
    /// </summary>
    public static DataTable CreateCheckIntevalTemplate()
    {
      // Years and labels are written by hand as pairs, so changing one value means changing its
      // label too.
      DataTable interval = CreateEmptyCheckIntervalTemplate();
      // Создание таблицы интервалов поверки (в годах)
      interval.Rows.Add(new object[] { 0.5, "6 месяцев"});
      // 0.5 years is shown as six months; all other rows are whole years from 1 to 10.
      interval.Rows.Add(new object[] { 1.0, "1 год"});
      interval.Rows.Add(new object[] { 2.0, "2 года" });
      interval.Rows.Add(new object[] { 3.0, "3 года" });
      interval.Rows.Add(new object[] { 4.0, "4 года" });
      interval.Rows.Add(new object[] { 5.0, "5 лет" });
      interval.Rows.Add(new object[] { 6.0, "6 лет" });
      interval.Rows.Add(new object[] { 7.0, "7 лет" });
      interval.Rows.Add(new object[] { 8.0, "8 лет" });
      interval.Rows.Add(new object[] { 9.0, "9 лет" });
      interval.Rows.Add(new object[] { 10.0, "10 лет" });

      // The table has eleven fixed rows and never reads from the database.
      return interval;
    }

    /// <summary>
    /// Создает шаблон для таблицы, отображающей список типов средств измерений, используемых для проверки.
    /// имя таблицы:                types
    /// имена столбцов:             typeId, typeName
    /// соответсвующие типы данных: System.Guid, System.String
    /// </summary>
    public static DataTable CreateEmptyCheckingDeviceTypeTemplate()
    {
      return new DataTable("types") {
        Columns = {
          { "typeId",   typeof(Guid) },
          { "typeName", typeof(string) }
        }
      };
    }
    /// <summary>
    /// Создает таблицу типов средств измерений, используемых для проверки.
    /// имя таблицы:                types
    /// имена столбцов:             typeId, typeName
    /// соответсвующие типы данных: System.Guid, System.String
    /// </summary>
    public static DataTable CreateCheckingDeviceTypeTemplate()
    {
      // The rows come from plugins found at run time, so the table is empty when no plugin carries
      // the "checking device" custom info.
      DataTable deviceTypes = CreateEmptyCheckingDeviceTypeTemplate();
    	// Создание типов обрабатываемых устройств
    	IPluginInfo[] checkingDevices =	Plugins.Instance.GetByCustomInfo("checking device");
		foreach (IPluginInfo info in checkingDevices) {
			// typeId holds the plugin Guid, so the plugin Guid is the key that identifies a device
			// type.
			deviceTypes.Rows.Add(new object[] { info.Guid, info.Name});
		}
      return deviceTypes;
    }

    /// <summary>
    /// создает пустую таблицу с единицами измерения
    /// имя таблицы:                units
    /// имена столбцов:             unitId, unitName
    /// соответсвующие типы данных: System.Int32, System.String
    /// </summary>
    public static DataTable CreateEmptyHartUnitsTemplate()
    {
      return new DataTable("units") {
        Columns ={
          { "unitId",   typeof(int) },
          { "unitName", typeof(string) }
        }
      };
    }
    /// <summary>
    /// создает таблицу, с единицами измерения
    /// имя таблицы:                units
    /// имена столбцов:             unitId, unitName
    /// соответсвующие типы данных: System.Int32, System.String
    /// </summary>
    public static DataTable CreateHartUnitsTemplate(params Guid[] variableGuids)
    {
      // Units for every variable Guid go into one table, with no duplicate check.
      DataTable units = CreateEmptyHartUnitsTemplate();
      // Calling this with no Guids returns an empty table with its columns in place.
      for (int i = 0; i < variableGuids.Length; i++) {
        HartUnits[] hartUnits = UnitsConvertor.GetUnits(variableGuids[i]);
        foreach (HartUnits hu in hartUnits) {
          // A unit shared by two variables is added twice, giving two rows with the same unitId.
          units.Rows.Add(new object[] {
            (int)hu,
            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(hu)
          });
        }
      }
      return units;
    }

    /// <summary>
    /// Создание DataView с типом допол. информации в соответствии со значением vocabularyItemType
    /// </summary>
	public static DataView CreateVocabularyView(DataTable vocabularyDataTable, Database.VocabularyItemTypes vocabularyItemType)
	{
		// textType is compared to the integer value of the enum; the {0:D} format keeps the filter
		// numeric and does not depend on the enum's name.
		return new DataView(vocabularyDataTable, 
							string.Format("textType = {0:D}", (int)vocabularyItemType), 
								"textValue asc", 
									DataViewRowState.CurrentRows);
	}

	/// <summary>
	/// Same filter as the DataTable overload, taking the table named "check_vocabulary" from the
	/// set. If that table is missing, null is passed to DataView.
	/// </summary>
	public static DataView CreateVocabularyView(DataSet dataSet, Database.VocabularyItemTypes vocabularyItemType)
	{
        return new DataView(dataSet.Tables["check_vocabulary"],
                            string.Format("textType = {0:D}", (int)vocabularyItemType),
                                "textValue asc",
                                    DataViewRowState.CurrentRows);
	}
    /// <summary>
    /// создает таблицу с основными полями о любом устройстве в программе
    ///  для проверки или для вторичного устройства
    ///  </summary>
    public static DataTable CreateDeviceBaseViewTemplate()
    {
      // Derived templates take this schema and change only the table name, so a column added here
      // shows up in both the secondary and checking device views.
      return new DataTable("devceBaseView") {
        Columns = {
           { "devIcon",          typeof(System.Drawing.Image) }
          ,{ "devName",               typeof(string) }
          ,{ "instanceObject",     typeof(object) }
        }
      };
    }

    /// <summary>
    /// создает пустую таблицу с основными полями о вторичном преобразователе для  
    /// использывания ее в некоторых элементах управления
    /// </summary>
    /// <returns></returns>
    public static DataTable CreateSecondaryDeviceViewTemplate()
    {
      // The base table is built fresh on each call and renamed, so this does not affect other
      // tables built from it.
      DataTable devTable = DataTemplateFactory.CreateDeviceBaseViewTemplate();
      devTable.TableName = "secondary_devices_view";
      return devTable;
    }

    /// <summary>
    /// создает пустую таблицу с основными полями о устройствах проверки, для  
    /// использывания ее в некоторых элементах управления
    /// </summary>
    public static DataTable CreateCheckingDeviceViewTemplate()
    {
      //Получаем базовую структуру таблицы
      DataTable devTable = DataTemplateFactory.CreateDeviceBaseViewTemplate();

      //указываем имя таблицы
      devTable.TableName = "checking_devices_view";

      //добавляем текстовые колонки не входящие в базовую структуру
      devTable.Columns.Add("devDesc",           typeof(string));
      // devDesc and expr exist only in the checking device view, not in the secondary device view.
      devTable.Columns.Add("expr",              typeof(string));

      return devTable;
    }
  }
}
