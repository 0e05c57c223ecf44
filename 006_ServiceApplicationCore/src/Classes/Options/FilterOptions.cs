/*
 * Holds three settings for a plugin filter panel: the last filter text, the dock side and whether
 * filtering is on, shared by reference across application domains as a MarshalByRefObject.
 */
using System;
using System.Windows.Forms;

#pragma warning disable 1591

    namespace ServiceApplication.Core.Classes.Options
    {
        public class FilterOptions: MarshalByRefObject
        {                   
            /// <summary>
            /// Defaults are no filter text, a panel docked left and filtering enabled.
            /// </summary>
            public FilterOptions()
            {
                LastPluginsFilter = String.Empty;
                FilterDock = DockStyle.Left;
                FilterEnable = true;
            }
            
            
            public String LastPluginsFilter { get; set; }
            public DockStyle FilterDock { get; set; }
            public Boolean FilterEnable { get; set; }
        }
    }
