/*
 * Takes the header of a tail monitoring record and keeps it as a snapshot that callers can read
 * but not change. It stores an id, two names and, for each of two channels, its Lrv, Urv and
 * units. It then starts an empty list of lines that callers fill. The record's lines are not
 * copied.
 */
using System.Collections.Generic;
using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.InternalControls.Archives
{
    public class SequenceData
    {
        public SequenceData(ArchiveMonitoringRecord tailRecord)
        {
            Id = tailRecord.Id;
            Name1 = tailRecord.Name1;
            Name2 = tailRecord.Name2;
            Lrv1 = tailRecord.Lrv1;
            Urv1 = tailRecord.Urv1;
            Units1 = tailRecord.Units1;
            Lrv2 = tailRecord.Lrv2;
            Urv2 = tailRecord.Urv2;
            Units2 = tailRecord.Units2;
            // The list reference cannot be replaced from outside, but callers add and remove lines
            // through it.
            Lines = new List<ArchiveMonitoringLine>();
        }
        
        public uint Id
        {
            get;
            private set;
        }

        public string Name1
        {
            get;
            private set;
        }

        public string Name2
        {
            get;
            private set;
        }

        public float Lrv1
        {
            get;
            private set;
        }

        public float Urv1
        {
            get;
            private set;
        }

        public Units520 Units1
        {
            get;
            private set;
        }

        public float Lrv2
        {
            get;
            private set;
        }

        public float Urv2
        {
            get;
            private set;
        }

        public Units520 Units2
        {
            get;
            private set;
        }

        public List<ArchiveMonitoringLine> Lines
        {
            get;
            private set;
        }
    }
}
