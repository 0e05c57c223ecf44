/*
 * Describes a loaded plugin: identity, display data, tags and grouping. GetPluginInstance creates
 * its object for a given host window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ServiceApplication.Core.Plugins
{
    public interface IPluginInfo
    {
        string Description { get; }
        Guid Guid { get; }
        string Name { get; }
        Image Icon { get; }
        Version Version { get; }
        string FileName { get; }
        List<string> Tags { get; }
        object GetPluginInstance(IHostWindow hostWindow);
        string Group { get; }
        SortingGroup Sorting { get; }
    }

    /// <summary>
    /// Values are spaced in steps of ten. If items are sorted ascending by this value, None at 9999
    /// falls after every named group.
    /// </summary>
    public enum SortingGroup
    {
        None            = 9999,
        Application     = 10,
        SelrorenDevice    = 19,
        Device          = 20,
        Settings        = 30,
        Information     = 40
    }
}
