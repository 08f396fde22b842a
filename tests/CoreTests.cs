/*
 * Checks the log's level filter, its append event and its tab-separated text form, then the
 * firmware version parser and comparer.
 */
using System.Collections.Generic;
using Xunit;
using Zenmelor;
using Zenmelor.Devices;
using Zenmelor.Utils;

namespace Tests
{
    public class CoreTests
    {
        [Fact]
        public void Log_entries_at_info_reach_the_event_and_its_table()
        {
            Log log = new Log();
            List<string> appended = new List<string>();
            log.LogEntry_Appended += (s, e) => appended.Add(e.Message.Text);
            log.NewLogEntry(new Message(Status.NORMAL, "Searching devices...\r\n", Error.None), Log.LogLevel.INFO);
            log.NewLogEntry(new Message(Status.Warning, "one argument", Error.NONE));
            // The assert below expects this Debug entry to be held back, while the entry added
            // without a level gets through.
            log.NewLogEntry(new Message(Status.Busy, "debug only", Error.None), Log.LogLevel.Debug);

            Assert.Equal(new[] { "Searching devices...\r\n", "one argument" }, appended);
            // In the text form, CR LF inside a message is written as <0D><0A>, and the message is
            // quoted.
            Assert.Contains("\tComplete\tNone\t\"Searching devices...<0D><0A>\"", log.ToString());
            Assert.Contains("\tWarning\tNone\t\"one argument\"", log.ToString());
        }

        [Fact]
        public void Firmware_parses_and_compares_versions_as_the_driver_uses_them()
        {
            Firmware fw = new Firmware("");
            Assert.Equal("v00.00.00.00", fw.ToString());
            Assert.True(fw.Parse(string.Format("v{0:00}.{1:00}.{2:00}.00", 1, 0, 2)));
            // The second Parse reuses the parts already parsed and replaces only the last group.
            Assert.True(fw.Parse(string.Format("v{0:00}.{1:00}.{2:00}.{3:00}", fw.Major, fw.Minor, fw.Sub_1, 7)));
            Assert.Equal("v01.00.02.07", fw.ToString());
            Assert.True(fw.Compare("v1.0.1.0") > 0);
            Assert.True(new Firmware("v1.0.0.9").Compare("v1.0.1.0") < 0);
            // Versions compare group by group, so one-digit and three-group forms equal the padded
            // four-group form.
            Assert.Equal(0, new Firmware("v1.0.1").Compare(new Firmware("v01.00.01.00")));
            Assert.False(fw.Parse("no version"));
        }
    }
}
