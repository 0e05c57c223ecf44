namespace ServiceApplication.DB.SQLite.Properties {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д..
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.DB.SQLite.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_default {
            get {
                object obj = ResourceManager.GetObject("icon_default", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CREATE TABLE [Subdivisions](
        ///[Id] varchar(40) NOT NULL, 
        ///[Name] varchar(40) NOT NULL,
        ///[Cod] Int Null,
        ///[Synchronized] int Null,
        ///CONSTRAINT PK_Subdivisions PRIMARY KEY([Id])
        ///);
        ///CREATE TABLE [Employees](
        ///[Id] varchar(40) NOT NULL, 
        ///[SubId] varchar(40) NOT NULL, 
        ///[Sname] varchar(255) NOT NULL, 
        ///[Otdel] varchar(100) Null,
        ///[Synchronized] int Null,
        ///CONSTRAINT PK_Employees PRIMARY KEY([Id])
        ///);
        ///CREATE TABLE [Reports](
        ///[Id] varchar(40) NOT NULL, 
        ///[SubId] varchar(40) NOT NULL, 
        ///[Date] date,
        ///[Type] integer, 
        ///[Safe] integer, 
        ///[Life] integer, 
        ///[Environ] integer, 
        ///[Fire] integer,
        ///[Num_Closed_Rnp] integer Null,
        ///[Num_a [остаток строки не уместился]&quot;;.
        /// </summary>
        internal static string mssa_create_structure_sqlite {
            get {
                return ResourceManager.GetString("mssa_create_structure_sqlite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SQLite_Logo {
            get {
                object obj = ResourceManager.GetObject("SQLite_Logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

		/// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SQLite_Logo_feather64 {
            get {
                object obj = ResourceManager.GetObject("SQLite_Logo_feather64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
