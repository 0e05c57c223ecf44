using System.ComponentModel;
using System.Windows.Forms;

using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    /// <summary>
    /// Редактор точек поверки: показывает редактор датчика, манометра или реле по типу прибора.
    /// </summary>
    [ToolboxItem(false)]
    public class PointsEditor : UserControl
    {
        private TransducerPointsEditor mTransducer;
        private ManometerPointsEditor mManometer;
        private RelayPointsEditor mRelay;
        private ArchiveDeviceType mType;

        public PointsEditor()
        {
            mTransducer = new TransducerPointsEditor { Dock = DockStyle.Fill };
            mManometer = new ManometerPointsEditor { Dock = DockStyle.Fill };
            mRelay = new RelayPointsEditor { Dock = DockStyle.Fill };
            Controls.Add(mTransducer);
            Controls.Add(mManometer);
            Controls.Add(mRelay);
            SetValue(ArchiveDeviceType.None);
        }

        /// <summary>
        /// Смена типа прибора: редактор нового типа получает пустые точки.
        /// </summary>
        public void SetValue(ArchiveDeviceType type)
        {
            // Any points edited for the previous type are dropped.
            SetValue(new ArchiveCheckData(), type);
        }

        public void SetValue(ArchiveCheckData data, ArchiveDeviceType type)
        {
            // At most one editor is visible. With None all three are hidden and none of them
            // receives data.
            mType = type;
            mTransducer.Visible = type == ArchiveDeviceType.Transducer;
            mManometer.Visible = type == ArchiveDeviceType.Manometer;
            mRelay.Visible = type == ArchiveDeviceType.Relay;
            switch (type)
            {
                case ArchiveDeviceType.Transducer: mTransducer.SetValue(data); break;
                case ArchiveDeviceType.Manometer: mManometer.SetValue(data); break;
                case ArchiveDeviceType.Relay: mRelay.SetValue(data); break;
            }
        }

        /// <summary>
        /// Returns the points of the editor for the current type, or empty data when the type is
        /// None.
        /// </summary>
        public ArchiveCheckData GetValue()
        {
            switch (mType)
            {
                case ArchiveDeviceType.Transducer: return mTransducer.GetValue();
                case ArchiveDeviceType.Manometer: return mManometer.GetValue();
                case ArchiveDeviceType.Relay: return mRelay.GetValue();
            }
            return new ArchiveCheckData();
        }
    }
}
