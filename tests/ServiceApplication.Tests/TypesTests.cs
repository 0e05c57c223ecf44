/*
 * Exercises the shared types library one piece at a time; each test builds the object under test
 * itself and checks its results. Classes in the "Types" collection run one after another because
 * the converters and resource manager fill unlocked caches. The serial-port tests spawn socat
 * pseudo-terminals and need a preloaded shim, checked through the process's memory map. The UI
 * tests create real forms and pump their message loops. The database test works inside the
 * WithDatabase wrapper and collects the shown error dialogs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Xml;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests.Types
{
    // GlobalEnumConverter and Core's GlobalResourceManager fill unlocked caches, so these classes
    // run one after another.
    [Collection("Types")]
    public class TypesUnitsTests
    {
        [Fact]
        public void UnitsConvertor_ConvertsPressureThroughPascals()
        {
            // 2 bar = 200 kPa. The third argument is the number of decimal places compared.
            Assert.Equal(200, UnitsConvertor.Convert(2, HartUnits.bars, HartUnits.kilopascals), 9);
            // 1 psi ≈ 6.894757 kPa, compared to 6 places.
            Assert.Equal(6.894757, UnitsConvertor.Convert(1, HartUnits.pounds_per_square_inch, HartUnits.kilopascals), 6);
            // Units of different quantities do not convert.
            Assert.Throws<ArgumentException>(() => UnitsConvertor.Convert(1, HartUnits.kilopascals, HartUnits.milliamperes));
        }

        [Fact]
        public void LoadPoint_ComparesAndAddsInTheLeftUnits()
        {
            LoadPoint bar = new LoadPoint(1, HartUnits.bars);
            // Comparison converts units: 1 bar equals 100 kPa, and 99 kPa is below it.
            Assert.True(bar == new LoadPoint(100, HartUnits.kilopascals));
            Assert.True(new LoadPoint(99, HartUnits.kilopascals) < bar);

            // The sum keeps the left operand's units: 1 bar + 50 kPa = 1 + 0.5 = 1.5 bar.
            LoadPoint sum = bar + new LoadPoint(50, HartUnits.kilopascals);
            Assert.Equal(HartUnits.bars, sum.Units);
            Assert.Equal(1.5, sum.Value, 9);
        }

        [Fact]
        public void EnumTypeConverter_ShowsDescriptionAndStoresName()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // ru-RU makes the descriptions come out in that language. The old culture is put back
            // in finally, so later tests run under it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                TypeConverter conv = GlobalEnumConverter.Conv(typeof(HartUnits));
                // Plain ToString gives the localized description; the invariant form gives the
                // enum name, the form that gets stored.
                Assert.Equal("кПа", conv.ConvertToString(HartUnits.kilopascals));
                Assert.Equal("kilopascals", conv.ConvertToInvariantString(HartUnits.kilopascals));
                Assert.Equal(HartUnits.megapascals, conv.ConvertFromInvariantString("megapascals"));
                // Text read back may hold either the name or the description.
                Assert.Equal(HartUnits.megapascals, conv.ConvertFromString("МПа"));
                Assert.Equal(HartUnits.megapascals, conv.ConvertFromString("megapascals"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }

        [Fact]
        public void SubValue_DampingAveragesWithWeightTwoToMinusN()
        {
            // A pressure variable allowing only kilopascals. Its "Value" sub-value is the one
            // damped.
            Variable var = new Variable(Variable.PressureId, "P", "Давление", new[] { HartUnits.kilopascals });
            SubValue value = var.SubValues["Value"];
            value.Value = 8;
            // Damping starts at none, so the value is taken as written.
            Assert.Equal(8, value.Value);

            // With damping 2, each new value moves the average by 2^-2 = 1/4 of the difference.
            // The expected 2 equals 0 + (8 − 0) / 4: the average starts from the 0 written after
            // the damping was set, then moves a quarter of the way to 8.
            var.Damping = 2;
            value.Value = 0;
            value.Value = 8;
            Assert.Equal(2, value.Value, 9);
        }

        [Fact]
        public void Variable_ChosenUnitsReplaceTheSeriesUnits()
        {
            Variable var = new Variable(Variable.PressureId, "P", "Давление", new[] { HartUnits.kilopascals, HartUnits.megapascals });
            // The series editor writes units "None" when its units selector is hidden.
            var.XmlLoadSeries = new XmlDocument();
            // The series' units are None, the form written when the editor's units selector is
            // hidden.
            var.XmlLoadSeries.LoadXml("<data><range urv='100' lrv='0' units='None'/></data>");
            // The chosen units must survive the loaded series instead of being replaced by None.
            var.UsedUnits = HartUnits.kilopascals;
            Assert.Equal(HartUnits.kilopascals, var.UsedUnits);
        }

        [Fact]
        public void TaskReceiver_DropsANullTaskOnAFullQueue()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                // The receiver is tied to a form's window.
                var receiver = new ServiceApplication.Types.Classes.TaskReceiver(form);
                int done = 0;
                // Fills the queue exactly to its capacity.
                for (int i = 0; i < receiver.TaskMaxCount; i++)
                    receiver.AddTask(executer => done++);
                // A creating method with nothing to do hands null (the leak test's measuring one).
                receiver.AddTask(null);
                // Draining runs each of the TaskMaxCount real tasks once; the null added to the
                // full queue causes no run and no exception.
                receiver.InvokeTasks();
                Assert.Equal(receiver.TaskMaxCount, done);
            }
        }

        [Fact]
        public void TaskReceiver_RunsEveryTaskAddedWhileItDrains()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var receiver = new ServiceApplication.Types.Classes.TaskReceiver(form);
                int done = 0;
                Exception failed = null;
                // A sender's thread adds while the UI thread drains.
                var sender = new Thread(() =>
                {
                    // 200000 adds from another thread. An exception there would not fail the test
                    // by itself, so it is captured and asserted below.
                    try { for (int i = 0; i < 200000; i++) receiver.AddTask(executer => done++); }
                    catch (Exception ex) { failed = ex; }
                });
                sender.Start();
                // Drains while the sender runs, then once more for tasks added after the last
                // pass.
                while (sender.IsAlive)
                    receiver.InvokeTasks();
                receiver.InvokeTasks();
                Assert.Null(failed);
                // Every added task ran exactly once; none was lost or run twice.
                Assert.Equal(200000, done);
            }
        }

        [Fact]
        public void TaskReceiver_StopsTickingWhenDisposed()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var receiver = new ServiceApplication.Types.Classes.TaskReceiver(form);
                // Disposed right after creation while its form lives on.
                receiver.Dispose();
                // The form stays open and its message loop runs on: no tick may follow.
                M518Bench.Pump(600);
            }
        }

        [Fact]
        public void XmlDataBlock_SaveFailsWhenItsIdIsFoundTwice()
        {
            VendorDevicesTests.WithDatabase(() =>
            {
                // A table of the blocks' layout keyed by id and parent, holding one id under two parents.
                Guid id = Guid.NewGuid();
                // A plain object identifies this caller to Open and to the matching Close.
                object client = new object();
                Assert.True(Core.DB.Database.Instance.Open(client));
                try
                {
                    Assert.True(Core.DB.Database.Instance.ExecuteNonQuery("create table twins (twinId varchar(40), parentId varchar(40), whencreated datetime, comment varchar(255), xmldata text, primary key (twinId, parentId))"));
                    for (int i = 0; i < 2; i++)
                        Assert.True(Core.DB.Database.Instance.ExecuteNonQuery(string.Format("insert into twins values ('{0}', '{1}', '2020-01-01 00:00:00', '', '<data/>')", id, Guid.NewGuid())));
                }
                finally { Core.DB.Database.Instance.Close(client); }
                // The block is given the table, its id and parent column names, and the duplicated
                // id.
                var block = new XmlDataBlock("twins", "twinId", "parentId") { Id = id };
                // An earlier test's main window may be gone; the logger shows its own dialog.
                Core.Logger.EventLogger.Instance.SetHostWindow(null);
                using (var dialogs = new ReportsDialogs())
                {
                    // SaveData reports the duplicate by returning false rather than throwing.
                    Assert.False(block.SaveData());
                    // The error is logged, and so shown.
                    Assert.NotEmpty(dialogs.Messages);
                }
            });
        }

        [Fact]
        public void MonitorWorker_StartsAfterAStopThatFoundItIdle()
        {
            using (var monitor = new MonitorWorker())
            {
                // The start/stop button stops a monitor that may just have gone idle.
                monitor.Stop();
                // 200 ms of pumping lets the stop settle before Start.
                M518Bench.Pump(200);
                monitor.Start();
                // Waits up to 5 s for the worker to reach Run.
                M518Bench.Until(() => monitor.State == MonitorWorker.States.Run, 5000, "monitoring runs");
            }
        }
    }

    [Collection("Types")]
    public class TypesRangesEnumeratorTests
    {
        /// <summary>
        /// Range 0..1 MPa split into two subranges, 0/50/100 kPa and 0.2/1 MPa. The back flag
        /// decides whether each subrange is also walked downwards. The Point, URV and LRV
        /// sub-values receive each step's values.
        /// </summary>
        private static Variable LoadSeries(bool back)
        {
            Variable var = new Variable(Variable.PressureId, "P", "Давление", new[] { HartUnits.kilopascals, HartUnits.megapascals });
            var.AddSubValue("Point");
            var.AddSubValue("URV");
            var.AddSubValue("LRV");
            XmlDocument doc = new XmlDocument();
            // back goes in through bool.ToString as "True" or "False".
            doc.LoadXml("<data><range urv=\"1\" lrv=\"0\" comment=\"\" back=\"" + back + "\" units=\"megapascals\">" +
                "<subrange urv=\"100\" lrv=\"0\" units=\"kilopascals\"><point units=\"kilopascals\">0</point><point units=\"kilopascals\">50</point><point units=\"kilopascals\">100</point></subrange>" +
                "<subrange urv=\"1\" lrv=\"0.2\" units=\"megapascals\"><point units=\"megapascals\">0.2</point><point units=\"megapascals\">1</point></subrange>" +
                "</range></data>");
            var.XmlLoadSeries = doc;
            return var;
        }

        /// <summary>
        /// Lists each point's value followed by "&lt;" while the enumerator walks backwards,
        /// space-separated; invariant culture keeps "." as the decimal point.
        /// </summary>
        private static string Walk(RangesEnumerator en)
        {
            string res = "";
            while (en.MoveNext())
            {
                Variable v = (Variable)en.Current;
                res += string.Format(CultureInfo.InvariantCulture, "{0}{1} ", v.SubValues["Point"].Value, en.ReverseMode ? "<" : "");
            }
            return res.Trim();
        }

        [Fact]
        public void Walk_GoesForwardThenBackInEachSubrange()
        {
            // With back, each subrange goes up and then down without repeating its top point: 0 50
            // 100 50 0, then 0.2 1 0.2.
            Assert.Equal("0 50 100 50< 0< 0.2 1 0.2<", Walk(new RangesEnumerator(LoadSeries(true), false)));
            // Without back, only the upward walks remain.
            Assert.Equal("0 50 100 0.2 1", Walk(new RangesEnumerator(LoadSeries(false), false)));
            // The constructor's second argument true stops the walk after the first subrange.
            Assert.Equal("0 50 100", Walk(new RangesEnumerator(LoadSeries(false), true)));
        }

        [Fact]
        public void MoveTo_SetsPointUnitsAndLimitsOfThatSubrange()
        {
            Variable var = LoadSeries(true);
            RangesEnumerator en = new RangesEnumerator(var, false);
            // Forward walk, subrange 1, point 1: the 1 MPa point, the last of that subrange.
            en.MoveTo(false, 1, 1);
            Assert.Same(var, en.Current);
            Assert.Equal(1, var.SubValues["Point"].Value);
            Assert.Equal(HartUnits.megapascals, var.UsedUnits);
            // LRV takes that subrange's lower limit, 0.2, not the range's 0.
            Assert.Equal(0.2, var.SubValues["LRV"].Value, 9);
            Assert.Equal(RangePointPosition.Last, en.PointPosition);

            // The walk goes on from there, here backwards.
            en.MoveTo(true, 0, 1);
            Assert.True(en.MoveNext());
            Assert.Equal(RangePointPosition.First, en.PointPosition);
        }
    }

    /// <summary>
    /// SerialPorts against a device on a pseudo-terminal (socat). Needs stubs/PtyShim/libptyshim.so
    /// preloaded into the test host (LD_PRELOAD), see stubs/PtyShim/ptyshim.c.
    /// </summary>
    [Collection("Types")]
    public class TypesSerialPortsTests
    {
        /// <summary>
        /// Starts socat linking a raw, no-echo pty at link to the shell command device. It then
        /// waits up to 50 × 100 ms (5 s) for the link to appear.
        /// </summary>
        private static Process StartPty(string link, string device)
        {
            ProcessStartInfo psi = new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + " SYSTEM:'" + device + "'");
            psi.UseShellExecute = false;
            Process p = Process.Start(psi);
            for (int i = 0; i < 50 && !File.Exists(link); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(link), "socat made no pty");
            return p;
        }

        /// <summary>
        /// Looks for the shim among the process's mapped libraries and fails with how to build and
        /// preload it.
        /// </summary>
        private static void AssertShim()
        {
            Assert.True(File.ReadAllText("/proc/self/maps").Contains("libptyshim"),
                "run the tests with LD_PRELOAD=<repo>/stubs/PtyShim/libptyshim.so (make -C stubs/PtyShim)");
        }

        [Fact]
        public void Exchange_ReadsReplyUntilLineIsIdle_AndTakesBackAStolenPort()
        {
            AssertShim();
            // A unique link name per run keeps runs from colliding on one path.
            string link = Path.Combine(Path.GetTempPath(), "types-echo-" + Guid.NewGuid().ToString("N"));
            // cat echoes every byte, so the reply equals the request.
            Process sim = StartPty(link, "cat");
            try
            {
                SerialPorts ports = SerialPorts.Instance;
                // 9600 baud, 8 data bits, no parity, one stop bit.
                Assert.True(ports.Open(out int id, link, 9600, 8, Parity.None, StopBits.One));
                byte[] request = { 0x02, 0x31, 0x32, 0x33, 0x03 };
                byte[] reply = new byte[64];
                // The 64-byte buffer is larger than the 5-byte echo; received counts only the
                // bytes actually read.
                Assert.True(ports.Exchange(id, request, 100, ref reply, out int received));
                Assert.Equal(request.Length, received);
                Assert.Equal(request, new ArraySegment<byte>(reply, 0, received));

                // A second Open of the same name closes the first; the first id re-opens it on use.
                Assert.True(ports.Open(out int id2, link, 9600, 8, Parity.None, StopBits.One));
                Assert.NotEqual(id, id2);
                // The first id still exchanges one byte after the second Open took the device.
                Assert.True(ports.Exchange(id, new byte[] { 0x41 }, 100, ref reply, out received));
                Assert.Equal(1, received);

                Assert.True(ports.Close(id));
                Assert.True(ports.Close(id2));
                // After Close, the id no longer reports open.
                Assert.False(ports.IsOpen(id));
            }
            finally
            {
                // The socat process and its link are removed even when an assertion failed.
                if (!sim.HasExited) sim.Kill();
                sim.WaitForExit(2000);
                File.Delete(link);
            }
        }

        [Fact]
        public void Exchange_IsFalseWhenTheDeviceIsSilent()
        {
            AssertShim();
            string link = Path.Combine(Path.GetTempPath(), "types-mute-" + Guid.NewGuid().ToString("N"));
            // The device swallows input and never replies.
            Process sim = StartPty(link, "cat >/dev/null");
            try
            {
                SerialPorts ports = SerialPorts.Instance;
                Assert.True(ports.Open(out int id, link, 9600, 8, Parity.None, StopBits.One));
                byte[] reply = new byte[16];
                Assert.False(ports.Exchange(id, new byte[] { 1, 2, 3 }, 200, 50, ref reply, out int received));
                // A silent line gives -1 received, not 0.
                Assert.Equal(-1, received);
                ports.Close(id);
            }
            finally
            {
                if (!sim.HasExited) sim.Kill();
                sim.WaitForExit(2000);
                File.Delete(link);
            }
        }
    }
    public class TypesBackuperTests
    {
        [Fact]
        public void Process_PrunesOldBackupsAndMakesOnePerInterval()
        {
            // A unique temporary folder holds both the source and its backups; it is deleted with
            // its contents at the end.
            string dir = Path.Combine(Path.GetTempPath(), "types-backup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string source = Path.Combine(dir, "data.db");
                File.WriteAllText(source, "записи базы");
                string outDir = Path.Combine(dir, "backup");
                Directory.CreateDirectory(outDir);
                // A backup stamped in 2000 is far older than the 30-day keep period.
                string old = Path.Combine(outDir, "data 2000-01-01 00-00-00.gz");
                File.WriteAllText(old, "");

                // Two runs within the one-hour interval: the first prunes the old file and makes
                // one backup, and the second adds none.
                Backuper.Process(source, outDir, TimeSpan.FromDays(30), TimeSpan.FromHours(1));
                Backuper.Process(source, outDir, TimeSpan.FromDays(30), TimeSpan.FromHours(1));

                Assert.False(File.Exists(old));
                // Exactly one backup with the source's base name remains.
                string[] made = Directory.GetFiles(outDir, "data *.gz");
                Assert.Single(made);
                using (var gz = new System.IO.Compression.GZipStream(File.OpenRead(made[0]), System.IO.Compression.CompressionMode.Decompress))
                using (var reader = new StreamReader(gz))
                {
                    // The backup is the gzip of the source, with its text unchanged.
                    Assert.Equal("записи базы", reader.ReadToEnd());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }

    public class TypesPropertyGridTests
    {
        /// <summary>
        /// Port is listed plainly. Service is starred, so it is shown only when ExtendedProperties
        /// is true, and Hidden is not listed at all.
        /// </summary>
        [PropertyVisibleList("Port", "*Service")]
        public class Device : IPropertySetupExtender
        {
            public string Port { get; set; }
            public string Service { get; set; }
            public string Hidden { get; set; }
            /// <summary>
            /// ExtendedProperties is not listed either, so it never shows itself.
            /// </summary>
            public bool ExtendedProperties { get; set; }
        }

        public class Ordered
        {
            /// <summary>
            /// Alpha and Beta share order 1, and Zeta has 2.
            /// </summary>
            [PropertyOrder(2)] public int Zeta { get; set; }
            [PropertyOrder(1)] public int Beta { get; set; }
            [PropertyOrder(1)] public int Alpha { get; set; }
            public int Plain { get; set; }
        }

        private static string Names(PropertyDescriptorCollection props)
        {
            string res = "";
            foreach (PropertyDescriptor pd in props) res += pd.Name + " ";
            return res.Trim();
        }

        [Fact]
        public void PropertyFilterConverter_ShowsListedAndStarredOnlyWhenExtended()
        {
            PropertyFilterConverter conv = new PropertyFilterConverter();
            Device dev = new Device();
            Assert.Equal("Port", Names(conv.GetProperties(null, dev, null)));
            dev.ExtendedProperties = true;
            Assert.Equal("Port Service", Names(conv.GetProperties(null, dev, null)));
        }

        [Fact]
        public void PropertySorter_OrdersByOrderThenName()
        {
            // Plain, with no order attribute, comes first; Alpha and Beta share order 1 and sort
            // by name; Zeta comes last.
            Assert.Equal("Plain Alpha Beta Zeta", Names(new PropertySorter().GetProperties(null, new Ordered(), null)));
        }
    }
    public class TypesScaleMeterTests
    {
        [Fact]
        public void SetDisplayValue_ReportsValueAndScaleReading()
        {
            using (ScaleMeter.ScaleControl scale = new ScaleMeter.ScaleControl())
            {
                // The values -0.1..0.3 map linearly onto scale readings -1..3. 0.1 lies halfway,
                // (0.1 + 0.1) / 0.4 = 0.5, so the reading is -1 + 0.5 × 4 = 1.
                scale.ValueStart = -0.1;
                scale.ValueEnd = 0.3;
                scale.TrickValueStart = -1;
                scale.TrickValueEnd = 3;
                ScaleMeter.ValueChangeEventArgs got = null;
                scale.ValueChange += (s, e) => got = e;

                // Setting the value from code raises ValueChange with source vcesExternal.
                scale.SetDisplayValue(0.1, true);

                Assert.Equal(ScaleMeter.ValueChangeEventSource.vcesExternal, got.Source);
                Assert.Equal(0.1, got.Value, 9);
                Assert.Equal(1, got.Trick, 9);
            }
        }

        [Fact]
        public void DraggedNeedleIsErasedBelowThePivot()
        {
            using (var form = new System.Windows.Forms.Form { StartPosition = System.Windows.Forms.FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) })
            using (ScaleMeter.ScaleControl scale = new ScaleMeter.ScaleControl { Size = new System.Drawing.Size(200, 200), AllowFlickering = false })
            {
                form.Controls.Add(scale);
                // The control must be really on screen, because the checks read screen pixels.
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                // The dial's pivot is at (100, 100), its radius 90. The needle is dragged to the
                // lower left and then straight up.
                Func<System.Drawing.Color> lowerLeft = () =>
                {
                    System.Windows.Forms.Application.DoEvents();
                    using (var shot = new System.Drawing.Bitmap(1, 1))
                    using (var g = System.Drawing.Graphics.FromImage(shot))
                    {
                        // Pixel (49, 132) is about 60 px from the pivot at (100, 100), inside the
                        // radius of 90 and below the pivot on the left.
                        g.CopyFromScreen(scale.PointToScreen(new System.Drawing.Point(49, 132)), System.Drawing.Point.Empty, shot.Size);
                        return shot.GetPixel(0, 0);
                    }
                };
                // The pixel's colour while the needle is elsewhere.
                int dial = lowerLeft().ToArgb();
                // (20, 150) lies below the pivot on the lower left, and (100, 10) straight above
                // it.
                foreach (var at in new[] { new System.Drawing.Point(20, 150), new System.Drawing.Point(100, 10) })
                {
                    var press = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, at.X, at.Y, 0);
                    // The protected mouse handlers are invoked with the same arguments for press,
                    // move and release.
                    foreach (string handler in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                        typeof(ScaleMeter.ScaleControl).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(scale, new object[] { press });
                    if (at.Y > 100)
                    {
                        // A whole repaint (e.g. the window uncovered) shows it there.
                        scale.Refresh();
                        // The needle drawn at the lower left changes that pixel.
                        Assert.NotEqual(dial, lowerLeft().ToArgb());
                    }
                }
                // After the upward drag, the pixel shows the dial again.
                Assert.Equal(dial, lowerLeft().ToArgb());
            }
        }
    }
}

namespace ServiceApplication.Tests
{
    public class TypesGridCellTests
    {
        [Fact]
        public void MaskedCell_EditsThroughItsMaskedEditor()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var grid = new System.Windows.Forms.DataGridView();
                form.Controls.Add(grid);
                // Mask "000-000" takes six digits.
                grid.Columns.Add(new DataGridViewMaskedTextBoxColumn { Mask = "000-000", Name = "code" });
                form.Show();
                grid.Rows.Add("123456");
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // BeginEdit(true) opens the column's editor on the current cell.
                Assert.True(grid.BeginEdit(true));
                Assert.IsAssignableFrom<System.Windows.Forms.MaskedTextBox>(grid.EditingControl);
                // The stored "123456" is shown through the mask as "123-456".
                Assert.Equal("123-456", grid.EditingControl.Text);
            }
        }
    }
}
