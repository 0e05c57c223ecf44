/*
 * Describes the help plugin to the host with a fixed name, group, sort category, icon and
 * identifier. Its version and file location come from the executing assembly. GetPluginInstance
 * creates a new LibUserManual on every call. Tags are computed on first access and cached, so PDFs
 * added later do not change them.
 */
using System;
using System.Collections.Generic;
using ServiceApplication.Core.Plugins;
using System.Reflection;
using ServiceApplication.UserManual.Properties;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ServiceApplication.UserManual
{
    public class PluginInfo : IPluginInfo
    {
        private List<string> mTags;

        #region IPluginInfo Members

        public string Description
        {
            get { return "Открытие документов с инструкцией пользователя"; }
        }

        public Guid Guid
        {
            // This literal Guid gives the same value on every call and every run.
            get { return new Guid("{5FF2C9AB-7750-4b54-AE48-7F35628006BE}"); }
        }

        public string Name
        {
            get { return "Справка"; }
        }
        public Image Icon
        {
            get { return Resources.help; }
        }

        public Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            return new LibUserManual(hostWindow);
        }

        public List<string> Tags
        {
            get
            {
                // The list is built only once. Later reads return the same instance, so any change
                // a caller makes to it is seen by all subsequent reads.
                if (mTags == null)
                {
                    mTags = new List<string>();
                    string path = Path.GetDirectoryName(Application.ExecutablePath);
                    string[] files = Directory.GetFiles(path, "*.pdf", SearchOption.AllDirectories);
                    // This uses the same recursive PDF search as the button list, so the
                    // start-page tag is added only when at least one button would exist.
                    if (files.Length > 0)
                        mTags.Add("startpage item");
                    mTags.Add("singletone");
                    mTags.Add("use always");
                }
                return mTags;
            }
        }

        public string Group
        {
            get { return "Справка"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.Information; }
        }

        #endregion
    }
}
