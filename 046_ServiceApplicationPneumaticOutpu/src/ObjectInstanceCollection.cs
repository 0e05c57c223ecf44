/*
 * Keeps an ordered list of plugin control instances for one LibCheck object and mirrors each
 * addition and removal into the shared ObjectsContainer. It raises add, remove and rename events.
 * Add and Remove keep numbered instance names such as "Name № 2" in line for enumerable device
 * types. Predicate-based DoAction overloads drive counting, progress display and the stand-board
 * operations. The Stand* methods read setpoints and device ids from mLibObject.CheckSchema and
 * pass them to every item that implements IStandBoard.
 */
using System;
using System.Collections.Generic;

using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types.Delegates;
using ServiceApplication.Types.Classes;
using ServiceApplication.Check.Common;
using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck
{
  public class ObjectInstanceCollection
  {
    public event EventHandler<ParametrizedEventArgs<ILibraryControl>> ItemRemove
    {
      add
      { 
        mItemRemove += value; 
      }
      remove
      { 
        mItemRemove -= value; 
      }
    }

    /// <summary>
    /// Backing delegate for ItemRemove; the explicit add/remove accessors just forward to it.
    /// </summary>
    private event EventHandler<ParametrizedEventArgs<ILibraryControl>> mItemRemove;
    protected virtual void OnItemRemove(ParametrizedEventArgs<ILibraryControl> e)
    {
      if (mItemRemove != null)
        mItemRemove(this, e);
    }

    public event EventHandler<ParametrizedEventArgs<ILibraryControl>> ItemAdd
    {
      add
      { 
        mItemAdd += value; 
      }
      remove
      { 
        mItemAdd -= value; 
      }
    }

    private event EventHandler<ParametrizedEventArgs<ILibraryControl>> mItemAdd;
    protected virtual void OnItemAdd(ParametrizedEventArgs<ILibraryControl> e)
    {
      if (mItemAdd != null)
        mItemAdd(this, e);
    }

    public event EventHandler<StringChangedEventArgs> ItemInstanceNameChanged
    {
      add
      { 
        mItemInstanceNameChanged += value; 
      }
      remove
      { 
        mItemInstanceNameChanged -= value; 
      }
    }

    private event EventHandler<StringChangedEventArgs> mItemInstanceNameChanged;

    /// <summary>
    /// Insertion order matters: it drives instance numbering, indexing and the order in which
    /// actions run.
    /// </summary>
    private List<ILibraryControl> mLibraryControlList;
    /// <summary>
    /// Owner whose CheckSchema and PluginInfo supply setpoints, device lists and progress info.
    /// </summary>
    private LibCheck mLibObject;

    /// <summary>
    /// Since &amp;&amp; binds tighter than ||, this reads as (measuring and not ambient) or
    /// checking. For example, tags {"measuring device", "ambient conditions measuring device"} give
    /// false, but adding "checking device" gives true.
    /// </summary>
    private bool IsEnumerableDevice(List<string> deviceTags)
    {
      return deviceTags.Contains("measuring device")
        && !deviceTags.Contains("ambient conditions measuring device")
        || deviceTags.Contains("checking device");
    }

    private List<ILibraryControl> GetItemsByType(Guid typeGuid)
    {
      return mLibraryControlList.FindAll(
        delegate(ILibraryControl libraryControl)
        {
          return libraryControl.PluginInfo.Guid == typeGuid;
        }

      );
    }

    /// <summary>
    /// Renumbers every item of the type from 1 in list order. With three items of a type, removing
    /// the second renames the remaining two to № 1 and № 2.
    /// </summary>
    private void SetInstanceNames(Guid typeGuid)
    {
      int i = 1;
      foreach (var item in GetItemsByType(typeGuid))
      {
        item.InstanceName = item.PluginInfo.Name + " № " + i;
        i++;
      }
    }

    /// <summary>
    /// Non-enumerable types keep the plain plugin name that Add gives them.
    /// </summary>
    private void SetInstanceNamesIfNeed(ILibraryControl libraryControl)
    {
      if (IsEnumerableDevice(libraryControl.PluginInfo.Tags))
        SetInstanceNames(libraryControl.PluginInfo.Guid);
    }

    /// <summary>
    /// True only when the control implements ICheckingDevice and is also in the schema's
    /// checking-device list.
    /// </summary>
    private bool IsCheckingDevice(ILibraryControl libraryControl)
    {
      return libraryControl is ICheckingDevice && mLibObject.CheckSchema.CheckingDeviceList.Contains((ICheckingDevice)libraryControl);
    }

    private bool IsCheckSchemaDevice(ILibraryControl libraryControl)
    {
      return true;
    }

    protected List<ILibraryControl> LibraryControlList
    {
      get { return mLibraryControlList; }
    }

    public ILibraryControl this[int index]
    {
      get
      {
        return mLibraryControlList[index];
      }
    }

    public int Count
    {
      get { return mLibraryControlList.Count; }
    }

    public int CheckSchemaCount
    {
      get
      {
        return GetCount(delegate (ILibraryControl libraryControl)
        {
          return IsCheckSchemaDevice(libraryControl);
        });
      }
    }

    /// <summary>
    /// Visits every stand board. Once one reports an alarm, AlarmOn is no longer read on later
    /// boards. False when there are no boards.
    /// </summary>
    public bool IsOneOreMoreStandBoardAlarmOn
    {
      get
      {
        var isAlarmOn = false;

        DoActionWithStandBoard(delegate (IStandBoard standBoard)
        {
          if (!isAlarmOn && standBoard.AlarmOn)
            isAlarmOn = true;
        });

        return isAlarmOn;
      }
    }

    public ObjectInstanceCollection(LibCheck libObject)
    {
      mLibObject = libObject;
      mLibraryControlList = new List<ILibraryControl>();
    }

    /// <summary>
    /// Ignores a control already in the list, so no second container entry, handler or ItemAdd
    /// event is created.
    /// </summary>
    public void Add(ILibraryControl libraryControl)
    {
      if (!mLibraryControlList.Contains(libraryControl))
      {
        ObjectsContainer.Instance.Add(libraryControl);
        // Subscribed before the name assignments, so any name-change notification the control
        // raises for them is forwarded to ItemInstanceNameChanged.
        libraryControl.InstanceNameChanged += libraryControl_InstanceNameCahnged;
        mLibraryControlList.Add(libraryControl);
        // Starts from the plain plugin name; the renumbering that follows overwrites it for
        // enumerable types, including earlier items of the same type.
        libraryControl.InstanceName = libraryControl.PluginInfo.Name;
        SetInstanceNamesIfNeed(libraryControl);

        OnItemAdd(new ParametrizedEventArgs<ILibraryControl>(libraryControl));
      }
    }

    /// <summary>
    /// Does nothing for a control that is not in the list.
    /// </summary>
    public void Remove(ILibraryControl libraryControl)
    {
      if (mLibraryControlList.Contains(libraryControl))
      {
        ObjectsContainer.Instance.Remove(libraryControl);
        mLibraryControlList.Remove(libraryControl);
        // Runs after the removal, so only the remaining items of that type are renumbered; the
        // removed control keeps its old name.
        SetInstanceNamesIfNeed(libraryControl);
        // Unsubscribed after the renumbering, which touches only the remaining items and so needs
        // no forwarding for this one.
        libraryControl.InstanceNameChanged -= libraryControl_InstanceNameCahnged;

        OnItemRemove(new ParametrizedEventArgs<ILibraryControl>(libraryControl));
      }
    }

    public void RemoveAt(int index)
    {
      Remove(this[index]);
    }

    public int IndexOf(ILibraryControl libraryControl)
    {
      return mLibraryControlList.IndexOf(libraryControl);
    }

    public List<ILibraryControl>.Enumerator GetEnumerator()
    {
      return mLibraryControlList.GetEnumerator();
    }

    public bool IsHasSameTypeItem(Guid typeGuid)
    {
      var libraryControlByType = GetItemsByType(typeGuid);

      // Any item of the type makes this true; an empty list gives false.
      return libraryControlByType != null && libraryControlByType.Count > 0;
    }

    public int GetSameTypeItemCount(Guid typeGuid)
    {
      int itemCount = 0;

      if (IsHasSameTypeItem(typeGuid))
        itemCount = GetItemsByType(typeGuid).Count;

      return itemCount;
    }

    public void DoAction(Action<ILibraryControl> action, Predicate<ILibraryControl> predicate)
    {
      foreach (var item in mLibraryControlList)
      {
        if (predicate(item))
          action(item);
      }
    }

    /// <summary>
    /// Same as the two-argument overload, but after each action it shows the running step against
    /// the current count of matching items. Three matches show 1/3, 2/3 and 3/3 in turn.
    /// </summary>
    public void DoAction(Action<ILibraryControl> action, Predicate<ILibraryControl> predicate, string message)
    {
      var step = 0;

      DoAction(delegate (ILibraryControl libraryControl)
      {
        action(libraryControl);

        // The total is recounted on every step, so it follows the list as it is at that moment.
        Statuses.Instance.Show(++step, GetCount(predicate), mLibObject.PluginInfo, message);

      }
      , predicate);
    }

    public void DoActionWithCheckSchema(Action<ILibraryControl> action, string message)
    {
      DoAction(action, delegate (ILibraryControl libraryControl)
      {
        return IsCheckSchemaDevice(libraryControl);
      }
      , message);
    }

    public void DoActionWithCheckSchema(Action<ILibraryControl> action)
    {
      DoAction(action, delegate (ILibraryControl libraryControl)
      {
        return IsCheckSchemaDevice(libraryControl);
      });
    }

    /// <summary>
    /// Runs the action on each item that implements IStandBoard, in list order.
    /// </summary>
    public void DoActionWithStandBoard(Action<IStandBoard> action)
    {
      DoAction(
        delegate(ILibraryControl libraryControl)
        {
          // The as cast cannot give null here, because the predicate below only lets IStandBoard
          // items through.
          action(libraryControl as IStandBoard);
        },
        delegate(ILibraryControl libraryControl)
        {
          return libraryControl is IStandBoard;
        }
      );
    }

    public int GetCount(Predicate<ILibraryControl> predicate)
    {
      var count = 0;

      DoAction(delegate (ILibraryControl libraryControl)
      {
        count++;
      }, predicate);

      return count;
    }

    /// <summary>
    /// Returns null when no item has the name. If several share it, the last match in list order
    /// wins, because the loop does not stop early.
    /// </summary>
    public ILibraryControl GetItemByInstanceName(string instanceName)
    {
      ILibraryControl libraryControl = null;

      foreach (var item in mLibraryControlList)
      {
        if (item.InstanceName == instanceName)
          libraryControl = item;
      }

      return libraryControl;
    }

    /// <summary>
    /// Removes from the end so the indices stay valid. Each item goes through Remove, which raises
    /// ItemRemove and detaches the rename handler.
    /// </summary>
    public void Clear()
    {
      while (Count > 0)
        RemoveAt(Count - 1);
    }

    /// <summary>
    /// Initializes boards in list order and stops calling StandInitialize after the first failure.
    /// Returns false if any board failed, and true when there are no boards.
    /// </summary>
    public bool StandInitialize()
    {
      bool isSuccess = true;

      DoActionWithStandBoard(delegate (IStandBoard standBoard)
      {
        if (isSuccess)
          isSuccess = standBoard.StandInitialize();

      });

      return isSuccess;
    }

    /// <summary>
    /// Sends the schema's maximum absolute border value and units to every stand board. The result
    /// is always true.
    /// </summary>
    public bool StandPreparePressureSetup() 
    {
      DoActionWithStandBoard(delegate (IStandBoard standBoard)
      {
        standBoard.PreparePressureSetup(mLibObject.CheckSchema.MaxAbsBorder.Value, mLibObject.CheckSchema.MaxAbsBorder.Units);
      });

      return true;
    }

    public void StandPrepareSetupNextPoint()
    {
      mLibObject.ObjectInstanceCollection.DoActionWithStandBoard(delegate (IStandBoard standBoard)
      {
        // The setpoint comes from the "Point" sub-value of the input-signal controller device,
        // together with its units.
        standBoard.PreparePressureSetup(mLibObject.CheckSchema.InputSignalController.Device.SetupPointValue.SubValues["Point"].Value,
          mLibObject.CheckSchema.InputSignalController.Device.SetupPointValue.UsedUnits);
      });
    }

    /// <summary>
    /// Every board is prepared for the first device in the schema's checking-device list,
    /// identified by its plugin Guid. That list must have at least one entry.
    /// </summary>
    public void StandPrepareForDeviceChecking()
    {
      DoActionWithStandBoard(delegate (IStandBoard standBoard)
      {
        standBoard.PrepareForDeviceChecking(((ILibraryControl)
          mLibObject.CheckSchema.CheckingDeviceList[0]).PluginInfo.Guid);
      });
    }

    public void StandPrepareForDeviceOutputSignal()
    {
      DoActionWithStandBoard(delegate (IStandBoard standBoard)
      {
        standBoard.PrepareForDeviceOutputSignal(mLibObject.CheckSchema.OutputSignalGuid);
      });
    }

    /// <summary>
    /// Forwards a rename from any contained control, keeping that control as the sender.
    /// </summary>
    private void libraryControl_InstanceNameCahnged(object sender, StringChangedEventArgs e)
    {
      if (mItemInstanceNameChanged != null)
        mItemInstanceNameChanged(sender, e);
    }
  }
}
