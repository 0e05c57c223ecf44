/*
 * Holds one port entry for a selection list, pairing the system name used for sorting with the
 * label that ToString shows.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.PortSelector
{
    /// <summary>
    /// Порт в списке выбора: системное имя и подпись (например "COM3 [Signals Board #12]").
    /// </summary>
    public class PortName : IComparable<PortName>
    {
        public PortName(string fullName, string label)
        {
            FullName = fullName;
            Label = label;
        }

        public string FullName { get; private set; }

        public string Label { get; private set; }

        public int CompareTo(PortName other)
        {
            // The comparison is by character and ignores case, so "com3" equals "COM3", and
            // "COM10" sorts before "COM3".
            return string.Compare(FullName, other.FullName, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
