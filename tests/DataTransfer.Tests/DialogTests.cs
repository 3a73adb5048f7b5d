/*
 * Runs the transfer dialog through its modal ShowDialog loop against scanner processes started
 * from instrument.py. Each test writes the bytes its scanner should reply with, waits for the
 * process to print its device name, and then lets a timer act as the user. The constructor points
 * WMI_STUB_DIR at a fresh temp folder, and Dispose kills leftover processes and deletes that
 * folder, so each test starts with an empty device list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using 钢筋检测分析软件;
using Xunit;

/// <summary>
/// Opens DataTransfer with ShowDialog, as the calling program does, against scanner stand-ins
/// (stubs/instrument.py) listed in a WMI folder of the test's own. A timer on the dialog's thread
/// plays the user: it closes every message box, noting its caption and text, and hands every
/// other open form to the test.
/// </summary>
public class DialogTests : IDisposable
{
    /// <summary>
    /// A random name keeps each test's folder apart from the folders of earlier runs.
    /// </summary>
    readonly string wmiFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly List<Process> scanners = new List<Process>();
    readonly List<string> messages = new List<string>();
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a fresh dialog and folder.
    /// </summary>
    readonly DataTransfer dialog = new DataTransfer();

    public DialogTests()
    {
        Directory.CreateDirectory(wmiFolder);
        // The variable is process-wide; ConvertDataTests.cs disables parallel tests for the
        // assembly, so no two tests change it at once.
        Environment.SetEnvironmentVariable("WMI_STUB_DIR", wmiFolder);
    }

    public void Dispose()
    {
        dialog.Dispose();
        scanners.Where(scanner => !scanner.HasExited).ToList().ForEach(scanner => scanner.Kill());
        Directory.Delete(wmiFolder, true);
    }

    Process StartScanner(IEnumerable<byte> reply)
    {
        // The files are named 0.bin, 1.bin and so on by scanner count, and the .bin extension
        // keeps them apart from the CLASS.txt files that the WMI query reads.
        string file = Path.Combine(wmiFolder, scanners.Count + ".bin");
        File.WriteAllBytes(file, reply.ToArray());
        string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "instrument.py");
        Process scanner = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" \"{file}\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        });
        scanners.Add(scanner);
        // The first line is the device name, with the host:port that SerialPort.Open connects to
        // inside the parentheses.
        Assert.StartsWith("USB-SERIAL CH340 (127.0.0.1:", NextLine(scanner));
        return scanner;
    }

    static string NextLine(Process scanner)
    {
        Task<string> line = scanner.StandardOutput.ReadLineAsync();
        // Waiting at most ten seconds turns a silent script into a test failure instead of a hang.
        Assert.True(line.Wait(10000), "the scanner stand-in said nothing");
        return line.Result;
    }

    /// <summary>Shows the dialog; a dialog still open after 20 seconds ends with Abort.</summary>
    DialogResult Show(Action<Form> user)
    {
        // 200 ticks of 100 ms make the 20 seconds; setting DialogResult at that tick closes the
        // modal dialog.
        int ticks = 0;
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                if (++ticks == 200)
                {
                    dialog.DialogResult = DialogResult.Abort;
                }
                // ToList copies OpenForms first, since closing a form inside the loop changes that
                // collection.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form with a private msgbox_text field is taken for a message box.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                    {
                        messages.Add(form.Text + " " + text.GetValue(form));
                        form.Close();
                    }
                    else if (form != dialog || dialog.serial.IsOpen)
                    {
                        // The dialog reaches the user action only once its port is open, so no
                        // click lands before the connection is made; other forms, such as
                        // SelectSerialPort, get the action at once, and on every tick.
                        user(form);
                    }
                }
            };
            timer.Start();
            // A Windows Forms Timer ticks on the thread running this modal loop, so the handler
            // can touch forms directly.
            return dialog.ShowDialog();
        }
    }

    [Fact]
    public void OpeningSendsTheClockAndCancelClosesThePort()
    {
        Process scanner = StartScanner(new byte[0]);
        // Too short, and no USB: neither is taken for a scanner.
        File.AppendAllLines(Path.Combine(wmiFolder, "Win32_PnPEntity.txt"), new[] { "USBCH340 (127.0.0.1:1)", "Serial CH340 port (127.0.0.1:1)" });

        DialogResult result = Show(form => ((Button)form.CancelButton).PerformClick());

        Assert.Equal(DialogResult.Cancel, result);
        Assert.Equal("仪器已经连接", dialog.Text);
        Assert.False(dialog.serial.IsOpen);
        // This is read after the dialog has closed, because the scanner printed the line when the
        // dialog sent the clock on opening.
        string line = NextLine(scanner);
        Assert.StartsWith("time ", line);
        // The dialog rounds the clock to the nearest second.
        Assert.InRange((DateTime.Parse(line.Substring(5)) - DateTime.Now).TotalSeconds, -5, 1);
    }

    [Fact]
    public void WithTwoScannersTheOneChosenInSelectSerialPortIsUsed()
    {
        Process first = StartScanner(new byte[0]);
        Process second = StartScanner(new byte[0]);

        DialogResult result = Show(form =>
        {
            // Only SelectSerialPort gets index 1 chosen, while the main dialog is cancelled once
            // its port is open.
            if (form is SelectSerialPort)
            {
                ((ComboBox)form.Controls["cmbSerialPort"]).SelectedIndex = 1;
                ((Button)form.AcceptButton).PerformClick();
            }
            else
            {
                ((Button)form.CancelButton).PerformClick();
            }
        });

        Assert.Equal(DialogResult.Cancel, result);
        Assert.StartsWith("time ", NextLine(second));
        // Killing the first scanner ends its output, so ReadToEnd returns and shows that it
        // printed nothing after its device name.
        first.Kill();
        Assert.Equal("", first.StandardOutput.ReadToEnd());
    }

    [Fact]
    public void CancellingSelectSerialPortClosesTheDialog()
    {
        StartScanner(new byte[0]);
        StartScanner(new byte[0]);

        DialogResult result = Show(form =>
        {
            if (form is SelectSerialPort)
            {
                ((Button)form.CancelButton).PerformClick();
            }
        });

        Assert.Equal(DialogResult.Cancel, result);
    }

    [Fact]
    public void TransferParsesTheRecordsIntoPublicDataAndEndsWithOK()
    {
        Process scanner = StartScanner(new Frame().Record(0xA1, 4).W(38, 22, 100, 200).B(0x99, 0xAA));
        // The reply is handled on the dialog's own thread, not on the serial port's.
        List<int> threads = new List<int>();
        Control label = dialog.Controls.Find("labTransInfo", true).Single();
        label.TextChanged += (sender, e) => threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
        dialog.FormClosing += (sender, e) => threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);

        DialogResult result = Show(form => form.AcceptButton.PerformClick());

        Assert.Equal(DialogResult.OK, result);
        Assert.Equal("正在传输数据，请稍后...", label.Text);
        // Distinct collapses the thread ids, so the label changes and the closing must all have
        // run on the test thread, which runs the modal loop.
        Assert.Equal(new[] { System.Threading.Thread.CurrentThread.ManagedThreadId }, threads.Distinct());
        Assert.Equal(new[] { 38, 22 }, Assert.Single(PublicData.listDataNormal).PointList.Select(p => p.Thick));
        Assert.False(dialog.serial.IsOpen);
        // Skips the clock line, because the next thing the scanner printed is the data request.
        NextLine(scanner);
        Assert.Equal("data", NextLine(scanner));
    }

    [Fact]
    public void TransferOnTheRawDataTabKeepsTheBytesUnparsed()
    {
        Frame frame = new Frame().Record(0xA1, 4).W(38, 22, 100, 200).B(0x99, 0xAA);
        StartScanner(frame);

        DialogResult result = Show(form =>
        {
            ((TabControl)form.Controls["tabCntrlData"]).SelectedIndex = 1;
            form.AcceptButton.PerformClick();
        });

        Assert.Equal(DialogResult.OK, result);
        Assert.Equal(frame, PublicData.listByteHex);
    }

    [Theory]
    [InlineData(new byte[] { 0x88, 0xA0 })]
    [InlineData(new byte[] { 0x88, 0xA0, 1, 2, 0, 0, 0, 0, 0, 0, 0, 0, 3, 4, 0x99, 0xAA })]
    public void ShortOrEmptyReplyIsADataError(byte[] reply)
    {
        // A bare header and a sixteen-byte frame must each end in one data-error box and Cancel.
        StartScanner(reply);

        DialogResult result = Show(form => form.AcceptButton.PerformClick());

        Assert.Equal(DialogResult.Cancel, result);
        Assert.Equal(new[] { "提示信息 数据错误！请重试！" }, messages);
    }

    [Fact]
    public void WithNoScannerListedTheDialogSaysSoAndCloses()
    {
        // No Win32_PnPEntity.txt exists here, so the WMI query returns no objects.
        DialogResult result = Show(form => { });

        Assert.Equal(DialogResult.Cancel, result);
        Assert.Equal(new[] { "错误！ 没有发现仪器，请检查数据线连接！" }, messages);
    }

    [Fact]
    public void MulGetHardwareInfoListsAPropertyOfEveryInstanceAndNullWhenTheQueryFails()
    {
        File.WriteAllLines(Path.Combine(wmiFolder, "Win32_PnPEntity.txt"), new[] { "USB Root Hub", "USB-SERIAL CH340 (COM5)" });
        // A folder where the data file should be makes the read throw something other than
        // FileNotFoundException, so the query fails.
        Directory.CreateDirectory(Path.Combine(wmiFolder, "Win32_Processor.txt"));

        // Each line of the file becomes one instance's Name, in file order.
        Assert.Equal(new[] { "USB Root Hub", "USB-SERIAL CH340 (COM5)" }, DataTransfer.MulGetHardwareInfo(DataTransfer.HardwareEnum.Win32_PnPEntity, "Name"));
        // Instances whose property is null are left out.
        Assert.Empty(DataTransfer.MulGetHardwareInfo(DataTransfer.HardwareEnum.Win32_PnPEntity, "Caption"));
        Assert.Null(DataTransfer.MulGetHardwareInfo(DataTransfer.HardwareEnum.Win32_Processor, "Name"));
    }

    [Fact]
    public void PortThatCannotBeOpenedIsReportedAndTheDialogCloses()
    {
        // Nothing listens on port 1 of this machine.
        File.WriteAllText(Path.Combine(wmiFolder, "Win32_PnPEntity.txt"), "USB-SERIAL CH340 (127.0.0.1:1)\n");

        // The listed port refuses the TCP connection, so opening it fails before any user action.
        DialogResult result = Show(form => { });

        Assert.Equal(DialogResult.Cancel, result);
        Assert.StartsWith("打开串口出错！ ", Assert.Single(messages));
    }
}
