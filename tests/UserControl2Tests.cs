/*
 * xUnit tests drive UserControl2 panels built exactly as Program.MainForm builds them, reaching
 * private fields and click handlers through reflection. Each test first sets the registers it
 * relies on through dll_import's Modbus calls. It then acts on the panel and checks both the
 * panel's text boxes and the registers read back. A timer closes any message boxes the panel
 * raises, so a test neither blocks on one nor misses it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace IOLModuleConfigurator.Tests
{
    // The panels as Program builds them from the shipped map, over dll_import and the module
    // stand-in, whose registers every test sets first.
    public class UserControl2Tests
    {
        /// <summary>
        /// SpiDataRegisters is the length of the block at SpiData. Data and Zeros pad to that
        /// length, and the panel shows each register as two hex bytes followed by spaces.
        /// </summary>
        const int SpiRegister = 0x13, SpiData = 0x60, SpiDataRegisters = 16;

        [Fact]
        public void PanelShowsTheModuleRegistersWhenBuilt()
        {
            Write(SpiRegister, 0x0109);
            Write(SpiData, Data(0x1234, 0x5678));

            UserControl2 panel = Panel("SPI Configuration");

            // Each bit must show as "1" or "0" in its own cell; 0x0109 sets bits 0, 3 and 8.
            for (int bit = 0; bit < 16; bit++)
                Assert.Equal(((0x0109 >> bit) & 1).ToString(), Cell(panel, bit).Text);
            Assert.Equal("12 34 56 78 " + Zeros(SpiDataRegisters - 2), Part<TextBox>(panel, "textData").Text);
        }

        [Fact]
        public void WriteSendsEditedCellsAndDataBlock()
        {
            Write(SpiRegister, 0);
            Write(SpiData, Data());
            UserControl2 panel = Panel("SPI Configuration");

            Cell(panel, 0).Text = "1";
            Cell(panel, 5).Text = "1";
            Click(panel, "btWrite_Click");
            // With cells 0 and 5 set, the register becomes 1 + 32 = 0x21.
            Assert.Equal(0x21, Read(SpiRegister, 1)[0]);
            Assert.Equal("Write done", Part<TextBox>(panel, "txtWriteDone").Text);

            // A digit other than 0 or 1 raises exactly one message box, and the next write must
            // leave the register at 0x21.
            Assert.Equal(1, ClosingMessageBoxes(() => Cell(panel, 1).Text = "2"));
            Click(panel, "btWrite_Click");
            Assert.Equal(0x21, Read(SpiRegister, 1)[0]);

            Part<TextBox>(panel, "textData").Text = "AB CD 01 02 " + Zeros(SpiDataRegisters - 2);
            Click(panel, "btWrite_Click");
            // 0xABCD does not fit in a short, so it is cast unchecked to keep the same 16 bits.
            Assert.Equal(Data(unchecked((short)0xABCD), 0x0102), Read(SpiData, SpiDataRegisters));
        }

        [Fact]
        public void WriteOfTooShortDataBlockShowsErrorAndKeepsText()
        {
            Write(SpiData, Data(0x1111));
            UserControl2 panel = Panel("SPI Configuration");
            TextBox textData = Part<TextBox>(panel, "textData");

            textData.Text = "12 3";
            // "12 3" is shorter than the block, so the write is refused with one message box; the
            // text stays as typed and the registers keep 0x1111.
            Assert.Equal(1, ClosingMessageBoxes(() => Click(panel, "btWrite_Click")));

            Assert.Equal("Write error: check value and dimension", Part<TextBox>(panel, "txtWriteDone").Text);
            Assert.Equal("12 3", textData.Text);
            Assert.Equal(Data(0x1111), Read(SpiData, SpiDataRegisters));
        }

        [Fact]
        public void ReadShowsTheChangedDataBlock()
        {
            Write(SpiData, Data());
            UserControl2 panel = Panel("SPI Configuration");

            Write(SpiData, Data(0x0A0B));
            Click(panel, "btRead_Click");

            Assert.Equal("0A 0B " + Zeros(SpiDataRegisters - 1), Part<TextBox>(panel, "textData").Text);
            Assert.Equal("Read done", Part<TextBox>(panel, "txtReadDone").Text);
        }

        [Fact]
        public void SaveIsDoneOnlyWhenTheModuleClearsTheStoreConfigFlag()
        {
            UserControl2 panel = Panel("SPI Configuration");

            Click(panel, "btSave_Click");
            Assert.Equal("Save done", Part<TextBox>(panel, "txtSaveDone").Text);

            // While the module does not answer, the cleared flag is never seen and the save must
            // report an error; finally restores answering so later tests are unaffected.
            modbus_rtu_stub_set_answering(0);
            try
            {
                Click(panel, "btSave_Click");
            }
            finally
            {
                modbus_rtu_stub_set_answering(1);
            }
            Assert.Equal("Save error", Part<TextBox>(panel, "txtSaveDone").Text);
        }

        [Theory]
        [InlineData("Digital Input Configuration", 0x10, 9)]
        [InlineData("UART Configuration", 0x12, 11)]
        [InlineData("SPI Configuration", SpiRegister, 16)]
        public void ReadShowsEachCellsOwnBit(string subsection, int register, int cells)
        {
            Write(register, 0);
            UserControl2 panel = Panel(subsection);
            // Sets bits 0, 3 and 8 plus the highest cell's bit. For 9 cells this stays 0x0109, for
            // 11 cells it gives 0x0509, and for 16 cells it gives 0x8109, which becomes a negative
            // short.
            int value = 0x0109 | 1 << (cells - 1);

            Write(register, unchecked((short)value));
            Assert.Equal(0, ClosingMessageBoxes(() => Click(panel, "btRead_Click")));

            for (int bit = 0; bit < cells; bit++)
                Assert.Equal(((value >> bit) & 1).ToString(), Cell(panel, bit).Text);
            Assert.Equal("Read done", Part<TextBox>(panel, "txtReadDone").Text);
        }

        [Fact]
        public void WriteStoresTheLastCellOfAnOddCount()
        {
            Write(0x11, 0);
            UserControl2 panel = Panel("Digital Output Configuration");

            Cell(panel, 8).Text = "1";
            Click(panel, "btWrite_Click");

            // Nine cells put bit 8 alone on the last grid row; setting it must give 0x0100.
            Assert.Equal(0x0100, Read(0x11, 1)[0]);
        }

        [DllImport("modbus_rtu", CallingConvention = CallingConvention.Cdecl)]
        static extern void modbus_rtu_stub_set_answering(int answers);

        static UserControl2 Panel(string subsection)
        {
            // Each call builds a whole new window, so every test gets fresh panels; the tab
            // control is the form's only control.
            TabControl tabs = (TabControl)Program.MainForm().Controls[0];
            return (UserControl2)tabs.TabPages.Cast<TabPage>().Single(p => p.Text == subsection).Controls[0];
        }

        static T Part<T>(UserControl2 panel, string field)
        {
            return (T)typeof(UserControl2).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
        }

        // Bit b stands on grid row b - b % 2, in column 1 when b is even and in column 3 when odd.
        static TextBox Cell(UserControl2 panel, int bit)
        {
            // For example, bit 5 gives row 4, column 3.
            return (TextBox)Part<TableLayoutPanel>(panel, "TabPanParam2").GetControlFromPosition(1 + 2 * (bit % 2), bit - bit % 2);
        }

        static void Click(UserControl2 panel, string handler)
        {
            // Handlers get a null sender and EventArgs.Empty, and exceptions thrown inside them
            // arrive wrapped in TargetInvocationException.
            typeof(UserControl2).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
        }

        // Runs the action while a timer closes each message box it opens; returns how many it closed.
        static int ClosingMessageBoxes(Action action)
        {
            int closed = 0;
            // A Windows Forms Timer ticks only while messages are pumped, which a modal message
            // box does, so ticks still fire while the action is blocked inside one.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += (s, e) =>
                {
                    // The list is copied first because closing forms changes OpenForms while it is
                    // being enumerated.
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        box.Close();
                        closed++;
                    }
                };
                timer.Start();
                action();
            }
            return closed;
        }

        static short[] Data(params short[] first)
        {
            short[] data = new short[SpiDataRegisters];
            // More than SpiDataRegisters values make CopyTo throw, and fewer leave the rest of the
            // block at zero.
            first.CopyTo(data, 0);
            return data;
        }

        static string Zeros(int registers)
        {
            return string.Concat(Enumerable.Repeat("00 00 ", registers));
        }

        static void Write(int addr, params short[] values)
        {
            byte resp = 0;
            // Asserting the returned count stops the test at a failed Modbus write rather than at
            // a later value check.
            Assert.Equal(values.Length, dll_import.modbus_write_holding_registers(2, addr, values.Length, values, ref resp));
        }

        static short[] Read(int addr, int nb)
        {
            short[] values = new short[nb];
            byte resp = 0;
            // Reads go through input registers while writes use holding registers; the count is
            // asserted for the same reason as in Write.
            Assert.Equal(nb, dll_import.modbus_read_input_registers(2, addr, nb, values, ref resp));
            return values;
        }
    }
}
