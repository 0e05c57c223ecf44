/*
 * Discovers plugins by scanning every .dll and .exe under the application's startup folder and its
 * subfolders. It loads each file that carries a CLR header and creates every non-abstract type
 * that implements IPluginInfo. CollectData drives the scan: it hooks the domain's AssemblyResolve
 * event while the scan runs, refills the shared list from scratch, then sorts it by Sorting and
 * Name. The single instance is reached through Instance, and the lookup methods and PluginsInfo
 * read the list left by the last CollectData call, which is empty before any call. Load failures
 * are reported per file in message boxes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Core.Plugins
{
    public class Plugins
    {
        /// <summary>
        /// Receives the zero-based index of the file about to be examined, the count of all found
        /// .dll and .exe files, and that file's full path.
        /// </summary>
        public delegate void LogMethod( int current, int total, string currentFile );

        /// <summary>
        /// Protected so the instance comes from the nested creator; the list exists from
        /// construction, so lookups before CollectData see an empty collection.
        /// </summary>
        protected Plugins()
        {
            mPluginsInfo = new List<IPluginInfo>();
        }

        public static Plugins Instance
        {
            get
            {
                // The instance lives in a static readonly field of the nested class, so it is
                // built by that class's type initializer on first access.
                return PluginsCreator.Instance;
            }
        }

        /// <summary>
        /// Each call repeats the whole scan and replaces earlier plugin objects with new instances.
        /// The resolve handler is attached only for the scan, so later dependency lookups are not
        /// intercepted. After sorting, lower Sorting comes first: Sorting 1 "B" precedes Sorting 2
        /// "A", and equal Sorting values are ordered by Name.
        /// </summary>
        public void CollectData( LogMethod log )
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler( this.CurrentDomain_AssemblyResolve );
            mPluginsInfo.Clear();
            SubScanDirectory( Application.StartupPath, log );
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler( this.CurrentDomain_AssemblyResolve );

            PluginSortComparer comparer = new PluginSortComparer();
            mPluginsInfo.Sort( comparer );
        }

        /// <summary>
        /// Shows the name of the assembly the runtime could not find and returns null, so
        /// resolution still fails and the load that needed it throws; the per-file handlers in
        /// SubScanDirectory then report it.
        /// </summary>
        Assembly CurrentDomain_AssemblyResolve( object sender, ResolveEventArgs args )
        {
            MessageBox.Show( args.Name, "Need library!" );
            return null;
        }

        /// <summary>
        /// Lists all .dll files first, then all .exe files. log may be null. step counts every
        /// listed file, including the ones skipped later, so the reported index runs from 0 to
        /// Count-1.
        /// </summary>
        void SubScanDirectory( string path, LogMethod log )
        {
            string filename = string.Empty;
            try
            {
                List<string> files = new List<string>();
                files.AddRange( Directory.GetFiles( path, "*.dll", SearchOption.AllDirectories ) );
                files.AddRange( Directory.GetFiles( path, "*.exe", SearchOption.AllDirectories ) );
                int step = 0;
                foreach ( string file in files )
                {
                  // Each file is tried on its own, so one bad file does not end the scan.
                  try
                  {
                    if ( log != null )
                    {
                        log( step++, files.Count, file );
                    }
                    //2.0.5021.17263 - проверка перед открытием библиотеки на соответствие
                    //битности лунчера и подключаемой библиотеки.
                    string relativePath = file.Substring( path.Length );
                    // Only the part of the path below the scan root is tested, so folder names
                    // above it don't count. A 32-bit process (pointer size 4) skips any relative
                    // path containing "x64", and a 64-bit one skips "x86"; for example, \x64\a.dll
                    // is skipped by a 32-bit process.
                    if ( ( IntPtr.Size == 4 ) && relativePath.Contains( "x64" ) )
                        continue;

                    if ( ( IntPtr.Size == 8 ) && relativePath.Contains( "x86" ) )
                        continue;

                    // Set only after the bitness checks, so the catch blocks name the last file
                    // that passed them.
                    filename = file;
                    if ( !IsAssembly( file ) )
                    {
                        continue;
                    }
                    // GetTypes throws ReflectionTypeLoadException when some types can't be loaded;
                    // then no plugin from this file is added.
                    Assembly b = Assembly.LoadFile( file );
                    Type[] types = b.GetTypes();
                    foreach ( Type assemblyType in types )
                    {
                        // Types are matched by the interface's full name, and abstract ones are
                        // skipped since they can't be created. CreateInstance needs a public
                        // parameterless constructor. If it throws, the types listed after it in
                        // the same assembly are not tried.
                        Type pluginInterface = assemblyType.GetInterface( "ServiceApplication.Core.Plugins.IPluginInfo" );
                        if ( ( pluginInterface == null ) || ( assemblyType.IsAbstract ) )
                        {
                            continue;
                        }
                        object plugin = Activator.CreateInstance( assemblyType );
                        IPluginInfo info = ( IPluginInfo )plugin;
                        mPluginsInfo.Add( info );
                    }
                  }
                  catch ( ReflectionTypeLoadException ex )
                  {
                    // Every loader exception goes on its own line under the file name, because the
                    // outer exception alone does not say which type or dependency failed.
                    StringBuilder sb = new StringBuilder( "Произошла ошибка при загрузке библиотеки " );
                    sb.AppendFormat( "{0}\n", filename );
                    foreach ( Exception inner in ex.LoaderExceptions )
                    {
                        sb.AppendFormat( "{0}\n", inner.Message );
                    }
                    MessageBox.Show( sb.ToString(), "Внимание" );
                  }
                  catch ( Exception ex )
                  {
                    MessageBox.Show( "Ошибка при загрузке библиотеки: " + filename + Environment.NewLine + ex.Message, "Внимание" );
                  }
                }
            }
            catch ( Exception ex )
            {
                // Reached when listing the files fails, for example when a folder can't be read;
                // then no file at all is scanned.
                MessageBox.Show( "Ошибка при загрузке библиотеки: " + filename + Environment.NewLine + ex.Message, "Внимание" );
            }
        }

        /// <summary>
        /// Reads the PE headers to decide whether the file is a .NET assembly. The result is true
        /// only when data directory 14, the CLR runtime header, has a non-zero address. Any read or
        /// conversion error is logged and yields false, including for files too short to hold the
        /// headers.
        /// </summary>
        bool IsAssembly( string filename )
        {
            bool isAssembly = false;
            Stream str = new FileStream( filename, FileMode.Open, FileAccess.Read );
            try
            {
                BinaryReader br = new BinaryReader( str );
                // Not a DOS/PE image (e.g. a Unix shared library): not an assembly.
                if ( br.ReadUInt16() != 0x5A4D )
                {
                    return false;
                }
                // Offset 60 of the DOS header holds the file offset of the PE signature. The
                // 20-byte COFF header follows it, and its fields are read here only to move the
                // stream past them.
                str.Position = 60;
                uint coffHeaderPointer = br.ReadUInt32();
                str.Position = coffHeaderPointer;
                uint pesig = br.ReadUInt32();
                ushort machine = br.ReadUInt16();
                ushort sections = br.ReadUInt16();
                uint timestamp = br.ReadUInt32();
                uint pointertosymboltable = br.ReadUInt32();
                uint numberofsymbols = br.ReadUInt32();
                ushort sizeofoptionalheader = br.ReadUInt16();
                ushort characteristics = br.ReadUInt16();
                // The optional header starts right after the 20-byte COFF header. In a PE32
                // optional header the data directories begin 96 bytes into it, in a PE32+ one
                // (magic 0x20B, 64-bit images) 112 bytes. Convert.ToUInt16
                // throws when the offset exceeds 65535, which leads to the false result.
                ushort magic = br.ReadUInt16();
                // Stepping back two bytes puts Position at the start of the optional header. For
                // example, with the signature at 0x80 it is 0x98, so a PE32 image has its
                // directories at 0xF8.
                str.Position -= 2;
                ushort dataDictOffset = Convert.ToUInt16( Convert.ToUInt16( str.Position ) + ( magic == 0x20B ? 112 : 96 ) );
                str.Position = dataDictOffset;
                uint[] rvaarr = new uint[16];
                uint[] sizearr = new uint[16];
                // Each directory entry is an RVA followed by a size, 8 bytes in all; reading up to
                // index 14 covers the check below.
                for ( int i = 0; i < 15; i++ )
                {
                    rvaarr[i] = br.ReadUInt32();
                    sizearr[i] = br.ReadUInt32();
                }
                isAssembly = ( rvaarr[14] != 0 );
                str.Close();
            }
            catch ( Exception ex )
            {
                EventLogger.Instance.Log( ex );
                isAssembly = false;
            }
            finally
            {
                str.Close();
            }
            return isAssembly;
        }

        /// <summary>
        /// Holds the one Plugins instance, created in this class's static initializer.
        /// </summary>
        private sealed class PluginsCreator
        {
            private static readonly Plugins mInstance = new Plugins();

            public static Plugins Instance
            {
                get
                {
                    return mInstance;
                }
            }
        }

        /// <summary>
        /// Orders by Sorting ascending, then by Name using string.Compare, which sorts a null Name
        /// before any other name.
        /// </summary>
        class PluginSortComparer : IComparer<IPluginInfo>
        {
            public int Compare( IPluginInfo x, IPluginInfo y )
            {
                if ( x.Sorting < y.Sorting )
                {
                    return -1;
                }
                if ( x.Sorting == y.Sorting )
                {
                    return string.Compare( x.Name, y.Name );
                }
                return 1;
            }
        }

        /// <summary>
        /// True when at least one plugin lists tag among its Tags.
        /// </summary>
        public bool Contains( string tag )
        {
            return GetByCustomInfo( tag ).Length > 0;
        }

        public bool Contains( Guid guid )
        {
            return GetById( guid ) != null;
        }

        /// <summary>
        /// Keeps the list's sorted order; returns an empty array when nothing matches.
        /// </summary>
        public IPluginInfo[] GetByCustomInfo( string value )
        {
            List<IPluginInfo> plugs = new List<IPluginInfo>();

            foreach ( IPluginInfo p in mPluginsInfo )
            {
                if ( p.Tags.Contains( value ) )
                {
                    plugs.Add( p );
                }
            }

            return plugs.ToArray();
        }

        /// <summary>
        /// Returns the first plugin with that Guid, or null.
        /// </summary>
        public IPluginInfo GetById( Guid id )
        {
            foreach ( IPluginInfo p in mPluginsInfo )
            {
                if ( p.Guid == id )
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first match in sorted order, so among duplicate names the one with the lower
        /// Sorting wins.
        /// </summary>
        public IPluginInfo GetByName( string name )
        {
            foreach ( IPluginInfo p in mPluginsInfo )
            {
                if ( p.Name == name )
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// Each call returns a new list, so callers can reorder or change it without touching the
        /// stored list; the plugin objects themselves are shared.
        /// </summary>
        public List<IPluginInfo> PluginsInfo
        {
            get
            {
                List<IPluginInfo> temp = new List<IPluginInfo>();
                temp.AddRange( mPluginsInfo );
                return temp;
            }
        }

        private List<IPluginInfo> mPluginsInfo;
    }
}
