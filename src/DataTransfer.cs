/*
 * Downloads test records from an instrument over a serial port and decodes them into the shared
 * PublicData lists. On Load, SearchSerialPort finds the port through a WMI device query and asks
 * the user to choose when several match. SetSerialInfo then opens the port at 115200 baud, and the
 * current Unix time is sent as a "time" command. The transfer button hooks ReceiveData to
 * DataReceived and sends "data". ReceiveData drains the port on the serial event thread and then
 * either keeps the raw bytes for the raw-data tab or hands them to ConvertData, which turns each
 * record into an object in a PublicData list. Calls from the serial thread reach the UI through
 * Invoke or BeginInvoke, and setting DialogResult ends the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using System.Management;

namespace 钢筋检测分析软件
{
    public partial class DataTransfer : Form
    {
        /// <summary>
        /// The one port object shared by all methods here. SetSerialInfo configures and opens it;
        /// btnCancel_Click, DataTransfer_FormClosed, the success path of ReceiveData and the error
        /// paths of Load and btnStartTrans_Click close it.
        /// </summary>
        public SerialPort serial = new SerialPort();
        /// <summary>
        /// Holds a port name such as "COM3" chosen by SearchSerialPort. Null means no device name
        /// passed the filter there, which Load reports before closing the form.
        /// </summary>
        public string serialPortName;
        /// <summary>
        /// Signature that ShowMessage uses to marshal a message box onto the UI thread through
        /// Invoke.
        /// </summary>
        delegate void MessageBoxShow(string msg);//声明委托类型

        /// <summary>
        /// Only builds the designer layout. The port is searched for and opened later, in
        /// DataTransfer_Load.
        /// </summary>
        public DataTransfer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The port search runs before anything is sent. The DialogResult test covers the case
        /// where the user cancelled the port choice inside SearchSerialPort. That path has already
        /// set Cancel and called Close, so no command is written.
        /// </summary>
        private void DataTransfer_Load(object sender, EventArgs e)
        {
            SearchSerialPort();
            try
            {
                if (serialPortName == null)
                {
                    // Shown when the WMI query gave no usable name. The form then closes without
                    // opening a port.
                    MessageBox.Show("没有发现仪器，请检查数据线连接！", "错误！", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.Close();
                }
                else if (this.DialogResult != DialogResult.Cancel)
                {
                    this.Text = "仪器已经连接";
                    // If opening fails, SetSerialInfo only shows a message and leaves the port
                    // closed. SerialPort.Write on a closed port then throws
                    // InvalidOperationException, and the catch below closes the form.
                    SetSerialInfo(serialPortName, 115200);
                    System.Threading.Thread.Sleep(100);
                    // TimeZone.ToLocalTime treats the unspecified 1970-01-01 as UTC, so startTime
                    // is the epoch in local time. The difference below is therefore the number of
                    // seconds since the Unix epoch. ConvertData adds stored seconds to the same
                    // base, so sending and decoding use one reference point.
                    DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    // Convert.ToUInt32 rounds fractional seconds to the nearest whole number
                    // instead of truncating them. For example, 12.7 seconds becomes 13.
                    uint timestamp = Convert.ToUInt32((DateTime.Now - startTime).TotalSeconds);
                    List<Byte> list = new List<byte>();
                    // The command is the text "time", then the 4 timestamp bytes in the machine's
                    // byte order (little-endian on usual Windows hardware), then CR LF. That makes
                    // 10 bytes in all, written in one call.
                    list.AddRange(System.Text.Encoding.Default.GetBytes("time"));
                    list.AddRange(BitConverter.GetBytes(timestamp));
                    list.AddRange(System.Text.Encoding.Default.GetBytes("\r\n"));
                    serial.Write(list.ToArray(), 0, list.Count);
                }
            }
            catch (Exception ex)
            {
                // Any exception while opening or sending ends with the port closed and the form
                // closed.
                serial.Close();
                this.Close();
            }
        }
        private void ReceiveData1(object sender, SerialDataReceivedEventArgs e)
        {
            labTransInfo.Text = "正在传输数据，请稍后...";

            int byteRead = serial.BytesToRead;
            byte[] bufferTemp;//临时存放读回的所有数据的缓冲区
            bufferTemp = new byte[byteRead];
            serial.Read(bufferTemp, 0, bufferTemp.Length);
            PublicData.listByteData.AddRange(bufferTemp);
            ReceiveAndProcessingDataFromCOM();
        }

        void ReceiveAndProcessingDataFromCOM()
        {
            bool tag = true;
            while (tag)
            {
                if (PublicData.listByteData.Count == 4)
                {
                    ShowMessage("仪器中没有数据！");
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                if (PublicData.listByteData[0] == 0x88 && PublicData.listByteData[1] == 0xA0)
                {
                    if (PublicData.listByteData[PublicData.listByteData.Count - 2] == 0x99 && PublicData.listByteData[PublicData.listByteData.Count - 1] == 0xAA)
                    {
                        ConvertData(PublicData.listByteData);
                        serial.Close();
                        this.DialogResult = DialogResult.OK;
                        tag = false;
                        PublicData.listByteData.Clear();
                    }
                    
                    break;
                }
                else
                {
                    PublicData.listByteData.RemoveAt(0);
                }
            }

           
        }
        /// <summary>
        /// Runs on the serial port's event thread, not the UI thread, so the label and DialogResult
        /// are set through BeginInvoke. It drains the port until a 50 ms pause passes with nothing
        /// new, so one event normally collects the whole download. A later event starts again from
        /// an empty buffer.
        /// </summary>
        private void ReceiveData(object sender, SerialDataReceivedEventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(() => labTransInfo.Text = "正在传输数据，请稍后..."));
            // Both buffers are emptied at the start of every event. Bytes from an earlier event
            // are therefore never mixed into this parse.
            PublicData.listByteData.Clear();
            PublicData.listByteHex.Clear();
            try
            {
                while (true)
                {
                    // The drain loop also stops if the port has been closed, for example by the
                    // Cancel button or FormClosed on the UI thread while bytes are still arriving.
                    if (serial == null || !serial.IsOpen)
                    {
                        break;
                    }
                    try
                    {
                        // A zero count or a read exception ends the drain, and whatever was
                        // collected so far goes on to the tab-dependent handling below.
                        int byteRead = serial.BytesToRead;
                        if (byteRead == 0)
                        {
                            break;
                        }
                        byte[] bufferTemp;//临时存放读回的所有数据的缓冲区
                        bufferTemp = new byte[byteRead];
                        serial.Read(bufferTemp, 0, byteRead);
                        if (bufferTemp.Length == 0)
                        {
                            break;
                        }
                        PublicData.listByteData.AddRange(bufferTemp);
                    }
                    catch
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(50);
                }

                // On the raw-data tab the collected bytes are copied unchanged into listByteHex
                // without parsing. listByteData is cleared just below, so only listByteHex keeps
                // them.
                if (tabCntrlData.SelectedTab == tabPageBinData)
                {
                    PublicData.listByteHex.AddRange(PublicData.listByteData.ToArray());
                }
                else
                {
                    // Drops leading bytes until the list starts with 0x88 0xA0, but it never
                    // shrinks the list below four bytes. Example: 00 7F 88 A0 … loses its first
                    // two bytes. A list that has no such pair ends up holding only its last four
                    // bytes.
                    while (PublicData.listByteData.Count > 4)
                    {
                        if (PublicData.listByteData[0] == 0x88 && PublicData.listByteData[1] == 0xA0)
                        {
                            break;
                        }
                        PublicData.listByteData.RemoveAt(0);
                    }
                    // This count can only be below four if fewer than four bytes were received at
                    // all, including an empty read. The case is reported as an error and the
                    // dialog result is set to Cancel.
                    if (PublicData.listByteData.Count < 4)
                    {
                        ShowMessage("数据错误！请重试！");
                        this.BeginInvoke(new MethodInvoker(() => this.DialogResult = DialogResult.Cancel));
                        return;
                    }
                    // A reply of exactly 16 bytes is also rejected when bytes 4 to 11 add up to
                    // zero. The bytes are unsigned, so the sum is zero only when all eight of them
                    // are 0x00.
                    if (PublicData.listByteData.Count == 16)
                    {
                        int ntmp = 0;
                        for (int i = 4; i < 12; i++)
                        {
                            ntmp += PublicData.listByteData[i];
                        }
                        if (ntmp == 0)
                        {
                            ShowMessage("数据错误！请重试！");
                            this.BeginInvoke(new MethodInvoker(() => this.DialogResult = DialogResult.Cancel));
                            return;
                        }
                    }
                    // ConvertData removes the two header bytes from this same list and then
                    // refills the PublicData record lists from the rest.
                    ConvertData(PublicData.listByteData);
                }
                // Shared success path for both tabs: the buffer is emptied and the port closed. OK
                // is then posted through BeginInvoke, which closes the form when it is shown
                // modally. An exception anywhere above skips all three steps.
                PublicData.listByteData.Clear();
                serial.Close();
                this.BeginInvoke(new MethodInvoker(() => this.DialogResult = DialogResult.OK));
            }
            catch (Exception ex)
            { 
            }
        }

        /// <summary>
        /// Decodes one download into record objects. The first two bytes of listByte are removed in
        /// place, so the caller's list is shorter afterwards. The twelve record lists are cleared
        /// first, so they end up holding only this download. Index i walks the array. A recognised
        /// header pair hands off to a branch that reads one record with k and then sets i to k; any
        /// other byte moves i forward by one. Every multi-byte read uses BitConverter in the
        /// machine's byte order, and any read past the array end throws out of the method.
        /// </summary>
        public static void ConvertData(List<Byte> listByte)
        {
            // Removes the header pair that ReceiveData found at the front. All indices below count
            // from the byte after it.
            listByte.RemoveRange(0, 2);
            byte[] bytes = listByte.ToArray();
            // Scratch buffer for putting together the 32-bit ID in the extended-ID case of the
            // 0x88 A-records.
            Byte[] buffer = new Byte[4];
            int k = 0;
            PublicData.listDataNormal.Clear();
            PublicData.listDataGrid.Clear();
            PublicData.listDataProfile.Clear();
            PublicData.listDataJGJ.Clear();
            PublicData.listDataSignal.Clear();
            PublicData.listDataImage.Clear();
            PublicData.listDataThick.Clear();
            PublicData.listDataDiam.Clear();
            PublicData.listDataLine.Clear();
            PublicData.listDataGridC.Clear();
            PublicData.listDataProfileC.Clear();
            PublicData.listDataPlane.Clear();
            // 0x88 followed by A1 to A6 selects one of six record layouts. 0xB0 0x01 near the
            // start selects the packaged layout. Any other byte moves the scan forward by one.
            for (int i = 0; i < bytes.Length;)
            {
                // A1 layout, also used by A2, A4 and A5: a 2-byte ID and an optional 6-byte ID
                // extension. Then 4 bytes of seconds, 4 name bytes and a 2-byte name number. Then
                // 2 bytes each for state, end position, current position and value count. Ten
                // bytes of settings follow, and then the values.
                if (bytes[i] == 0x88 && bytes[i + 1] == 0XA1)
                {
                    //常规测试
                    DataNormal tmp_dataNormal = new DataNormal();
                    tmp_dataNormal.PointList = new List<PointInfo>();
                    // The ID is first read as 16 bits. The marker test below may widen it.
                    k = i + 2;
                    UInt32 ReadFIDNum = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    // When the bytes at k, k+1, k+4 and k+5 are 250, 251, 234 and 235, the ID is
                    // rebuilt as 32 bits. Its low half is the two bytes already read and its high
                    // half the two bytes between the markers. k then skips all six bytes. Without
                    // these markers k stays where it is.
                    if (bytes[k] == 250 && bytes[k + 1] == 251 && bytes[k + 4] == 234 && bytes[k + 5] == 235)
                    {
                        buffer[0] = bytes[k - 2];
                        buffer[1] = bytes[k - 1];
                        buffer[2] = bytes[k + 2];
                        buffer[3] = bytes[k + 3];
                        ReadFIDNum = BitConverter.ToUInt32(buffer, 0);
                        k += 6;
                    }
                    // The stored seconds are added to the epoch in local time, the same base that
                    // Load uses, and the result is kept as a string in the current culture's
                    // format. Example: 86400 gives a date one day after the epoch.
                    tmp_dataNormal.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                    k += 4;
                    String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                    k += 4;
                    UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    // The name is the first two characters decoded from the 4 UTF-8 bytes,
                    // followed by the number padded to four digits. Example: characters "AB" and
                    // number 7 give "AB0007".
                    tmp_dataNormal.Name = name.Substring(0, 2) + nametemp.ToString("0000");
                    UInt16 state = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataNormal.FinalPosition = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    int CurrentPos = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataNormal.PointsCnt = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 xyTest = bytes[k];
                    k += 1;
                    tmp_dataNormal.ScanType = "常规扫描";
                    UInt16 typeRebar = bytes[k];
                    k += 1;
                    // A byte of 0 or 1 picks the first or second structure string. Every other
                    // value, not only 2, falls through to the third string.
                    if (typeRebar == 0)
                    {
                        tmp_dataNormal.Type = "板";
                    }
                    else if (typeRebar == 1)
                    {
                        tmp_dataNormal.Type = "梁";
                    }
                    else
                    {
                        tmp_dataNormal.Type = "柱";
                    }
                    // Diameter table indexed by a settings byte. Index 0 gives 6 and index 9 gives
                    // 25. An index of 15 or more throws IndexOutOfRangeException.
                    UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                    UInt16 setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataNormal.SetDiam = aDiam[setDiamIndex];
                    // This layout also has a second diameter byte here. The A3 and A6 layouts
                    // store it as SetDiamY.
                    setDiamIndex = bytes[k];
                    k += 1;
                    // The set thickness is a single byte, so it can only be 0 to 255.
                    tmp_dataNormal.SetThick = bytes[k];
                    k += 1;
                    UInt16 time = bytes[k];
                    k += 1;
                    int indstruction = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 pStep_ts = bytes[k];
                    k += 1;
                    UInt16 diamR = bytes[k];
                    k += 1;
                    // Only 0 gives the first bar-type string. Every other value gives the second.
                    if (diamR == 0)
                    {
                        tmp_dataNormal.RebarType = "螺纹钢";
                    }
                    else
                    {
                        tmp_dataNormal.RebarType = "圆钢";
                    }

                    List<int> PointContent = new List<int>();
                    List<int> PointPostion = new List<int>();
                    // PointsCnt counts 16-bit values, not points. The first PointsCnt/2 values are
                    // contents and the rest are positions. Example: PointsCnt 7 reads 3 contents
                    // and 4 positions (14 bytes), and the loop below builds 3 points.
                    for (int j = 0; j < tmp_dataNormal.PointsCnt; j++)
                    {
                        if (j < tmp_dataNormal.PointsCnt / 2)
                        {
                            //点内容
                            PointContent.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                        else
                        {
                            //点位置
                            PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                    }

                    // Content j is paired with position j, and PointNum starts at "0".
                    // IsOrNotQualified receives the deviation Thick minus SetThick; for example,
                    // 32 measured against 30 set passes 2.
                    for (int j = 0; j < tmp_dataNormal.PointsCnt / 2; j++)
                    {
                        PointInfo tmpPoint = new PointInfo();
                        tmpPoint.PointNum = j.ToString();
                        tmpPoint.Thick = PointContent[j];
                        tmpPoint.Position = PointPostion[j];
                        tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataNormal.Type, tmpPoint.Thick - tmp_dataNormal.SetThick);
                        tmp_dataNormal.PointList.Add(tmpPoint);
                    }
                    PublicData.listDataNormal.Add(tmp_dataNormal);
                    // The scan continues at the first byte after this record's last value.
                    i = k;
                }
                else if (bytes[i] == 0x88 && bytes[i + 1] == 0xA2)
                {
                    //规程
                    DataJGJ tmp_dataJgj = new DataJGJ();
                    // The header is the same as A1. After it come PointsCnt/2 pairs of 16-bit
                    // readings, two readings per point and 4 bytes per pair.
                    tmp_dataJgj.PointJGJList = new List<PointJGJ>();
                    k = i + 2;
                    UInt32 ReadFIDNum = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    if (bytes[k] == 250 && bytes[k + 1] == 251 && bytes[k + 4] == 234 && bytes[k + 5] == 235)
                    {
                        buffer[0] = bytes[k - 2];
                        buffer[1] = bytes[k - 1];
                        buffer[2] = bytes[k + 2];
                        buffer[3] = bytes[k + 3];
                        ReadFIDNum = BitConverter.ToUInt32(buffer, 0);
                        k += 6;
                    }
                    tmp_dataJgj.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                    k += 4;
                    String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                    k += 4;
                    UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataJgj.Name = name.Substring(0, 2) + nametemp.ToString("0000");
                    UInt16 state = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataJgj.FinalPosition = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    int CurrentPos = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataJgj.PointsCnt = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 xyTest = bytes[k];
                    k += 1;
                    tmp_dataJgj.ScanType = "规程扫描";
                    UInt16 typeRebar = bytes[k];
                    k += 1;
                    if (typeRebar == 0)
                    {
                        tmp_dataJgj.Type = "板";
                    }
                    else if (typeRebar == 1)
                    {
                        tmp_dataJgj.Type = "梁";
                    }
                    else
                    {
                        tmp_dataJgj.Type = "柱";
                    }
                    UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                    UInt16 setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataJgj.SetDiam = aDiam[setDiamIndex];
                    setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataJgj.SetThick = bytes[k];
                    k += 1;
                    UInt16 time = bytes[k];
                    k += 1;
                    int indstruction = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 pStep_ts = bytes[k];
                    k += 1;
                    UInt16 diamR = bytes[k];
                    k += 1;
                    if (diamR == 0)
                    {
                        tmp_dataJgj.RebarType = "螺纹钢";
                    }
                    else
                    {
                        tmp_dataJgj.RebarType = "圆钢";
                    }
                    // Example: PointsCnt 6 reads three pairs. Readings of 30 and 34 give a Thick
                    // of 32, which is judged against SetThick like an A1 point.
                    for (int j = 0; j < tmp_dataJgj.PointsCnt / 2; j++)
                    {
                        PointJGJ tmpPointJGJ = new PointJGJ();
                        tmpPointJGJ.Thick1 = BitConverter.ToUInt16(bytes, k);
                        k += 2;
                        tmpPointJGJ.Thick2 = BitConverter.ToUInt16(bytes, k);
                        k += 2;
                        tmpPointJGJ.Thick = (tmpPointJGJ.Thick1 + tmpPointJGJ.Thick2) / 2;
                        tmpPointJGJ.Qualified = RebarForm.IsOrNotQualified(tmp_dataJgj.Type, tmpPointJGJ.Thick - tmp_dataJgj.SetThick);
                        tmp_dataJgj.PointJGJList.Add(tmpPointJGJ);
                    }
                    // These records keep their points only in PointJGJList; PointList is left
                    // null.
                    tmp_dataJgj.PointList = null;
                    PublicData.listDataJGJ.Add(tmp_dataJgj);
                    i = k;
                }
                else if (bytes[i] == 0x88 && bytes[i + 1] == 0xA3)
                {
                    //网格
                    DataGrid tmp_dataGrid = new DataGrid();
                    // Grid records have separate X and Y point lists, each with its own value
                    // count, set diameter and set thickness.
                    tmp_dataGrid.PointList = new List<PointInfo>();
                    tmp_dataGrid.PointListY = new List<PointInfo>();
                    k = i + 2;
                    UInt32 ReadFIDNum = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    if (bytes[k] == 250 && bytes[k + 1] == 251 && bytes[k + 4] == 234 && bytes[k + 5] == 235)
                    {
                        buffer[0] = bytes[k - 2];
                        buffer[1] = bytes[k - 1];
                        buffer[2] = bytes[k + 2];
                        buffer[3] = bytes[k + 3];
                        ReadFIDNum = BitConverter.ToUInt32(buffer, 0);
                        k += 6;
                    }
                    tmp_dataGrid.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                    k += 4;
                    String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                    k += 4;
                    UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataGrid.Name = name.Substring(0, 2) + nametemp.ToString("0000");
                    UInt16 state = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataGrid.FinalPosition = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    // FinalPositionY takes the slot that A1 reads as the current position, so the
                    // header length does not change.
                    tmp_dataGrid.FinalPositionY = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataGrid.PointsCnt = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 xyTest = bytes[k];
                    k += 1;
                    tmp_dataGrid.ScanType = "网格扫描";
                    UInt16 typeRebar = bytes[k];
                    k += 1;
                    if (typeRebar == 0)
                    {
                        tmp_dataGrid.Type = "板";
                    }
                    else if (typeRebar == 1)
                    {
                        tmp_dataGrid.Type = "梁";
                    }
                    else
                    {
                        tmp_dataGrid.Type = "柱";
                    }
                    UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                    UInt16 setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataGrid.SetDiam = aDiam[setDiamIndex];
                    setDiamIndex = bytes[k];
                    k += 1;
                    // Here the second diameter byte becomes SetDiamY instead of being passed over.
                    tmp_dataGrid.SetDiamY = aDiam[setDiamIndex];
                    tmp_dataGrid.SetThick = bytes[k];
                    k += 1;
                    tmp_dataGrid.SetThickY = bytes[k];
                    k += 1;
                    // PointsCntY takes the two bytes that A1 reads as indstruction, and SetThickY
                    // takes A1's single time byte, so this header is as long as the A1 header.
                    tmp_dataGrid.PointsCntY = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 pStep_ts = bytes[k];
                    k += 1;
                    UInt16 diamR = bytes[k];
                    k += 1;
                    if (diamR == 0)
                    {
                        tmp_dataGrid.RebarType = "螺纹钢";
                    }
                    else
                    {
                        tmp_dataGrid.RebarType = "圆钢";
                    }
                    List<int> PointContent = new List<int>();
                    List<int> PointPostion = new List<int>();
                    // The X block comes first and is split as in A1: half contents, half
                    // positions.
                    for (int j = 0; j < tmp_dataGrid.PointsCnt; j++)
                    {
                        if (j < tmp_dataGrid.PointsCnt / 2)
                        {
                            //点内容
                            PointContent.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                        else
                        {
                            //点位置
                            PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                    }

                    for (int j = 0; j < tmp_dataGrid.PointsCnt / 2; j++)
                    {
                        PointInfo tmpPoint = new PointInfo();
                        tmpPoint.PointNum = j.ToString();
                        tmpPoint.Thick = PointContent[j];
                        tmpPoint.Position = PointPostion[j];
                        tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataGrid.Type, tmpPoint.Thick - tmp_dataGrid.SetThick);
                        tmp_dataGrid.PointList.Add(tmpPoint);
                    }
                    PointContent.Clear();
                    PointPostion.Clear();
                    // The Y block follows in the same form, sized by PointsCntY, and its points
                    // are judged against SetThickY. Example: PointsCnt 8 and PointsCntY 6 use 16 +
                    // 12 = 28 bytes and give 4 X points and 3 Y points.
                    for (int j = 0; j < tmp_dataGrid.PointsCntY; j++)
                    {
                        if (j < tmp_dataGrid.PointsCntY / 2)
                        {
                            //点内容
                            PointContent.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                        else
                        {
                            //点位置
                            PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                    }
                    for (int j = 0; j < tmp_dataGrid.PointsCntY / 2; j++)
                    {
                        PointInfo tmpPoint = new PointInfo();
                        tmpPoint.PointNum = j.ToString();
                        tmpPoint.Thick = PointContent[j];
                        tmpPoint.Position = PointPostion[j];
                        tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataGrid.Type, tmpPoint.Thick - tmp_dataGrid.SetThickY);
                        tmp_dataGrid.PointListY.Add(tmpPoint);
                    }
                    PublicData.listDataGrid.Add(tmp_dataGrid);
                    i = k;
                }
                else if (bytes[i] == 0x88 && bytes[i + 1] == 0xA4)
                {
                    //剖面
                    DataProfile tmp_dataProfile = new DataProfile();
                    // The layout and point rules are the same as A1; only the ScanType string and
                    // the target list differ.
                    tmp_dataProfile.PointList = new List<PointInfo>();
                    k = i + 2;
                    UInt32 ReadFIDNum = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    if (bytes[k] == 250 && bytes[k + 1] == 251 && bytes[k + 4] == 234 && bytes[k + 5] == 235)
                    {
                        buffer[0] = bytes[k - 2];
                        buffer[1] = bytes[k - 1];
                        buffer[2] = bytes[k + 2];
                        buffer[3] = bytes[k + 3];
                        ReadFIDNum = BitConverter.ToUInt32(buffer, 0);
                        k += 6;
                    }
                    tmp_dataProfile.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                    k += 4;
                    String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                    k += 4;
                    UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataProfile.Name = name.Substring(0, 2) + nametemp.ToString("0000");
                    UInt16 state = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataProfile.FinalPosition = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    int CurrentPos = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataProfile.PointsCnt = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 xyTest = bytes[k];
                    k += 1;
                    tmp_dataProfile.ScanType = "剖面扫描";
                    UInt16 typeRebar = bytes[k];
                    k += 1;
                    if (typeRebar == 0)
                    {
                        tmp_dataProfile.Type = "板";
                    }
                    else if (typeRebar == 1)
                    {
                        tmp_dataProfile.Type = "梁";
                    }
                    else
                    {
                        tmp_dataProfile.Type = "柱";
                    }
                    UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                    UInt16 setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataProfile.SetDiam = aDiam[setDiamIndex];
                    setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataProfile.SetThick = bytes[k];
                    k += 1;
                    UInt16 time = bytes[k];
                    k += 1;
                    int indstruction = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 pStep_ts = bytes[k];
                    k += 1;
                    UInt16 diamR = bytes[k];
                    k += 1;
                    if (diamR == 0)
                    {
                        tmp_dataProfile.RebarType = "螺纹钢";
                    }
                    else
                    {
                        tmp_dataProfile.RebarType = "圆钢";
                    }
                    List<int> PointContent = new List<int>();
                    List<int> PointPostion = new List<int>();
                    for (int j = 0; j < tmp_dataProfile.PointsCnt; j++)
                    {
                        if (j < tmp_dataProfile.PointsCnt / 2)
                        {
                            //点内容
                            PointContent.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                        else
                        {
                            //点位置
                            PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                    }

                    for (int j = 0; j < tmp_dataProfile.PointsCnt / 2; j++)
                    {
                        PointInfo tmpPoint = new PointInfo();
                        tmpPoint.PointNum = j.ToString();
                        tmpPoint.Thick = PointContent[j];
                        tmpPoint.Position = PointPostion[j];
                        tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataProfile.Type, tmpPoint.Thick - tmp_dataProfile.SetThick);
                        tmp_dataProfile.PointList.Add(tmpPoint);
                    }
                    PublicData.listDataProfile.Add(tmp_dataProfile);
                    i = k;
                }
                else if (bytes[i] == 0x88 && listByte[i + 1] == 0xA5)
                {
                    //精细  
                    DataSignal tmp_dataSignal = new DataSignal();
                    // The header and point block are as in A1. They may be followed by a waveform
                    // block, and WaveList stays empty when that block is absent.
                    tmp_dataSignal.PointList = new List<PointInfo>();
                    tmp_dataSignal.WaveList = new List<int>();
                    k = i + 2;
                    UInt32 ReadFIDNum = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    if (bytes[k] == 250 && bytes[k + 1] == 251 && bytes[k + 4] == 234 && bytes[k + 5] == 235)
                    {
                        buffer[0] = bytes[k - 2];
                        buffer[1] = bytes[k - 1];
                        buffer[2] = bytes[k + 2];
                        buffer[3] = bytes[k + 3];
                        ReadFIDNum = BitConverter.ToUInt32(buffer, 0);
                        k += 6;
                    }
                    tmp_dataSignal.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                    k += 4;
                    String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                    k += 4;
                    UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataSignal.Name = name.Substring(0, 2) + nametemp.ToString("0000");
                    UInt16 state = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataSignal.FinalPosition = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    int CurrentPos = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataSignal.PointsCnt = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 xyTest = bytes[k];
                    k += 1;
                    tmp_dataSignal.ScanType = "精细扫描";
                    UInt16 typeRebar = bytes[k]; //0为板 1为梁 2为柱
                    k += 1;
                    if (typeRebar == 0)
                    {
                        tmp_dataSignal.Type = "板";
                    }
                    else if (typeRebar == 1)
                    {
                        tmp_dataSignal.Type = "梁";
                    }
                    else
                    {
                        tmp_dataSignal.Type = "柱";
                    }
                    UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                    UInt16 setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataSignal.SetDiam = aDiam[setDiamIndex];
                    setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataSignal.SetThick = bytes[k];
                    k += 1;
                    UInt16 time = bytes[k];
                    k += 1;
                    int indstruction = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 pStep_ts = bytes[k];
                    k += 1;
                    UInt16 diamR = bytes[k];
                    k += 1;
                    if (diamR == 0)
                    {
                        tmp_dataSignal.RebarType = "螺纹钢";
                    }
                    else
                    {
                        tmp_dataSignal.RebarType = "圆钢";
                    }
                    List<int> PointContent = new List<int>();
                    List<int> PointPostion = new List<int>();
                    for (int j = 0; j < tmp_dataSignal.PointsCnt; j++)
                    {
                        if (j < tmp_dataSignal.PointsCnt / 2)
                        {
                            //点内容
                            PointContent.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                        else
                        {
                            //点位置
                            PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                            k += 2;
                        }
                    }

                    for (int j = 0; j < tmp_dataSignal.PointsCnt / 2; j++)
                    {
                        PointInfo tmpPoint = new PointInfo();
                        tmpPoint.PointNum = j.ToString();
                        tmpPoint.Thick = PointContent[j];
                        tmpPoint.Position = PointPostion[j];
                        tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataSignal.Type, tmpPoint.Thick - tmp_dataSignal.SetThick);
                        tmp_dataSignal.PointList.Add(tmpPoint);
                    }
                    // The waveform block starts with 0x88 0xB1 right after the points and holds
                    // FinalPosition/2 16-bit samples, read in chunks of 250. Example:
                    // FinalPosition 1200 gives wave 2, so two chunks of 250 and then a last chunk
                    // of 600 % 250 = 100, which is 600 samples. FinalPosition 1000 gives two full
                    // chunks and an empty last chunk.
                    if ((bytes[k] == 0x88) && (bytes[k + 1] == 0XB1))
                    {
                        k += 2;
                        int wave = tmp_dataSignal.FinalPosition / 500;
                        for (int j = 0; j < wave + 1; j++)
                        {
                            int temp1;
                            if (j == wave)
                            {
                                temp1 = tmp_dataSignal.FinalPosition / 2 % 250;
                            }
                            else
                            {
                                temp1 = 250;
                            }
                            for (int l = 0; l < temp1; l++)
                            {
                                tmp_dataSignal.WaveList.Add(BitConverter.ToUInt16(bytes, k));
                                k += 2;
                            }
                        }
                    }
                    PublicData.listDataSignal.Add(tmp_dataSignal);
                    i = k;

                }
                else if (bytes[i] == 0x88 && bytes[i + 1] == 0xA6)
                {
                    //图像
                    DataImage tmp_dataImage = new DataImage();
                    // Image records put Area_Id in the A1 step-byte slot. Their points come as
                    // tagged rows that are sorted into X and Y row lists, and the flat point lists
                    // are only created empty.
                    tmp_dataImage.PointList = new List<PointInfo>();
                    tmp_dataImage.PointListY = new List<PointInfo>();
                    tmp_dataImage.PointsRowList = new List<PointsRowImage>();
                    tmp_dataImage.PointsRowListY = new List<PointsRowImage>();
                    k = i + 2;
                    UInt32 ReadFIDNum = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    if (bytes[k] == 250 && bytes[k + 1] == 251 && bytes[k + 4] == 234 && bytes[k + 5] == 235)
                    {
                        buffer[0] = bytes[k - 2];
                        buffer[1] = bytes[k - 1];
                        buffer[2] = bytes[k + 2];
                        buffer[3] = bytes[k + 3];
                        ReadFIDNum = BitConverter.ToUInt32(buffer, 0);
                        k += 6;
                    }
                    tmp_dataImage.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                    k += 4;
                    String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                    k += 4;
                    UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataImage.Name = name.Substring(0, 2) + nametemp.ToString("0000");
                    UInt16 state = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataImage.FinalPosition = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataImage.FinalPositionY = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataImage.PointsCnt = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    UInt16 xyTest = bytes[k];
                    k += 1;
                    tmp_dataImage.ScanType = "图像扫描";
                    UInt16 typeRebar = bytes[k];
                    k += 1;
                    if (typeRebar == 0)
                    {
                        tmp_dataImage.Type = "板";
                    }
                    else if (typeRebar == 1)
                    {
                        tmp_dataImage.Type = "梁";
                    }
                    else
                    {
                        tmp_dataImage.Type = "柱";
                    }
                    UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                    UInt16 setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataImage.SetDiam = aDiam[setDiamIndex];
                    setDiamIndex = bytes[k];
                    k += 1;
                    tmp_dataImage.SetDiamY = aDiam[setDiamIndex];
                    tmp_dataImage.SetThick = bytes[k];
                    k += 1;
                    tmp_dataImage.SetThickY = bytes[k];
                    k += 1;
                    tmp_dataImage.PointsCntY = BitConverter.ToUInt16(bytes, k);
                    k += 2;
                    tmp_dataImage.Area_Id = bytes[k];
                    k += 1;
                    // The row count follows from Area_Id: RowsCnt = (Area_Id + 2) * 2. For
                    // example, Area_Id 1 gives 6 rows, 3 per direction.
                    tmp_dataImage.RowsCnt = (tmp_dataImage.Area_Id + 2) * 2;
                    UInt16 diamR = bytes[k];
                    k += 1;
                    if (diamR == 0)
                    {
                        tmp_dataImage.RebarType = "螺纹钢";
                    }
                    else
                    {
                        tmp_dataImage.RebarType = "圆钢";
                    }
                    for (int j = 0; j < tmp_dataImage.RowsCnt; j++)
                    {
                        PointsRowImage tmpPointRow = new PointsRowImage();
                        tmpPointRow.PointList = new List<PointInfo>();
                        // If fewer than two bytes are left before a row, the whole conversion
                        // stops. This image record is not added and nothing after it is parsed,
                        // but records added earlier stay in their lists.
                        if (k + 1 >= bytes.Length)
                        {
                            return;
                        }
                        // Each row holds the marker B1 B1, then RowNum, RowfinalPos and
                        // RowPointsCnt (2 bytes each), then RowPointsCnt contents and then
                        // RowPointsCnt positions. Here the count is of points, not values.
                        // Example: RowPointsCnt 5 takes 8 + 20 = 28 bytes.
                        if (bytes[k] == 0xB1 && bytes[k + 1] == 0xB1)
                        {
                            k += 2;
                            tmpPointRow.RowNum = BitConverter.ToUInt16(bytes, k);
                            k += 2;
                            tmpPointRow.RowfinalPos = BitConverter.ToUInt16(bytes, k);
                            k += 2;
                            tmpPointRow.RowPointsCnt = BitConverter.ToUInt16(bytes, k);
                            k += 2;
                            List<int> PointContent = new List<int>();
                            List<int> PointPostion = new List<int>();
                            for (int mm = 0; mm < tmpPointRow.RowPointsCnt; mm++)
                            {
                                //点内容
                                PointContent.Add(BitConverter.ToUInt16(bytes, k));
                                k += 2;
                            }
                            for (int mm = 0; mm < tmpPointRow.RowPointsCnt; mm++)
                            {
                                //点位置
                                PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                                k += 2;
                            }
                            for (int mm = 0; mm < tmpPointRow.RowPointsCnt; mm++)
                            {
                                PointInfo tmpPoint = new PointInfo();
                                tmpPoint.PointNum = mm.ToString();
                                tmpPoint.Thick = PointContent[mm];
                                tmpPoint.Position = PointPostion[mm];
                                // A row whose RowNum is below Area_Id + 2 is an X row and is
                                // judged against SetThick; later rows use SetThickY. With Area_Id
                                // 1, rows 0 to 2 are X and rows 3 to 5 are Y.
                                tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataImage.Type, tmpPoint.Thick - ((tmpPointRow.RowNum / (tmp_dataImage.Area_Id + 2)) == 0 ? tmp_dataImage.SetThick : tmp_dataImage.SetThickY));
                                tmpPointRow.PointList.Add(tmpPoint);
                            }
                            // A row may end with an extra C5 C5 pair, which is skipped when
                            // present.
                            if (bytes[k] == 0xC5 && bytes[k + 1] == 0xC5)
                            {
                                k += 2;
                            }
                            if ((tmpPointRow.RowNum / (tmp_dataImage.Area_Id + 2)) == 0)
                            {
                                tmp_dataImage.PointsRowList.Add(tmpPointRow);
                            }
                            else
                            {
                                tmp_dataImage.PointsRowListY.Add(tmpPointRow);
                            }
                        }
                        else
                        {
                            // A missing row marker ends row parsing. The record keeps the rows
                            // read so far, and the scan resumes at k.
                            break;
                        }
                    }
                    PublicData.listDataImage.Add(tmp_dataImage);
                    i = k;

                }
                else if (bytes[i] == 0xB0 && bytes[i + 1] == 0x01 && i < 10)
                {
                    // The packaged layout is only accepted within the first ten bytes. After the
                    // pair come a 4-byte value read into temp, a 4-byte package count and the
                    // marker B0 02. Without that marker the method returns at once.
                    k = i + 2;
                    Int32 temp = BitConverter.ToInt32(bytes, k);
                    k += 4;
                    Int32 dataCntPackage = BitConverter.ToInt32(bytes, k);
                    k += 4;
                    if (bytes[k] == 0xB0 && bytes[k + 1] == 0x02)
                    {
                        k += 2;
                        // Each package starts with dataNum and dataCnt (2 bytes each) and a type
                        // byte. Types 0 to 5 choose the layout below, and dataNum becomes
                        // PointsCnt, counted in 16-bit values. A type above 5 uses up only these
                        // five bytes.
                        for (int j = 0; j < dataCntPackage; j++)
                        {
                            int dataNum = BitConverter.ToUInt16(bytes, k);
                            k += 2;
                            int dataCnt = BitConverter.ToUInt16(bytes, k);
                            k += 2;

                            UInt16 type = bytes[k];
                            k += 1;
                            //交互界面
                            if (type == 0x00) //厚度测试
                            {
                                // This header uses a different order from the A-records. It holds
                                // the structure, building and floor bytes, then 4 name bytes, two
                                // diameter bytes, a 2-byte field, the seconds and the name number.
                                // Two type bytes, the set thickness and one more byte follow, and
                                // then the end position and another 2-byte field. That is 25 bytes
                                // in all.
                                DataThick tmp_dataThick = new DataThick();
                                tmp_dataThick.PointList = new List<PointInfo>();
                                tmp_dataThick.PointsCnt = dataNum;
                                tmp_dataThick.ScanType = "厚度测试";
                                type = bytes[k];
                                k += 1;
                                if (type == 0)
                                {
                                    tmp_dataThick.Type = "板";
                                }
                                else if (type == 1)
                                {
                                    tmp_dataThick.Type = "梁";
                                }
                                else
                                {
                                    tmp_dataThick.Type = "柱";
                                }
                                // C# evaluates the operands from left to right, so the first k++
                                // reads the building number and the second the floor. Example:
                                // bytes 3 and 12 give "楼号:3 楼层:12".
                                tmp_dataThick.Description = "楼号:" + bytes[k++] + " 楼层:" + bytes[k++];
                                String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                                k += 4;
                                UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                                UInt16 setDiamIndex = bytes[k];
                                k += 1;
                                tmp_dataThick.SetDiam = aDiam[setDiamIndex];
                                setDiamIndex = bytes[k];
                                k += 1;
                                UInt16 time = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataThick.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                                k += 4;
                                UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                // Unlike the A-records, all four name characters are kept.
                                // Example: "ABCD" with number 12 gives "ABCD0012".
                                tmp_dataThick.Name = name.Substring(0, 4) + nametemp.ToString("0000");
                                UInt16 type1 = bytes[k];
                                k += 1;
                                UInt16 type2 = bytes[k];
                                k += 1;
                                tmp_dataThick.SetThick = bytes[k];
                                k += 1;
                                UInt16 b1 = bytes[k];
                                k += 1;
                                tmp_dataThick.FinalPosition = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                int indstruction = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                List<int> PointContent = new List<int>();
                                // Thickness tests carry contents only: PointsCnt values, one per
                                // point. There is no position block, so Position keeps its default
                                // value.
                                for (int mm = 0; mm < tmp_dataThick.PointsCnt; mm++)
                                {
                                    //点内容
                                    PointContent.Add(BitConverter.ToUInt16(bytes, k));
                                    k += 2;
                                }

                                for (int mm = 0; mm < tmp_dataThick.PointsCnt; mm++)
                                {
                                    PointInfo tmpPoint = new PointInfo();
                                    tmpPoint.PointNum = mm.ToString();
                                    tmpPoint.Thick = PointContent[mm];
                                    tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataThick.Type, tmpPoint.Thick - tmp_dataThick.SetThick);
                                    tmp_dataThick.PointList.Add(tmpPoint);
                                }
                                PublicData.listDataThick.Add(tmp_dataThick);
                                i = k;
                            }
                            else if (type == 0x01) //直径测试
                            {
                                // This uses the same 25-byte header as the thickness layout. The
                                // data differ in that each point has a position as well.
                                DataDiam tmp_dataDiam = new DataDiam();
                                tmp_dataDiam.PointList = new List<PointInfo>();
                                tmp_dataDiam.PointsCnt = dataNum;
                                tmp_dataDiam.ScanType = "直径测试";
                                type = bytes[k];
                                k += 1;
                                if (type == 0)
                                {
                                    tmp_dataDiam.Type = "板";
                                }
                                else if (type == 1)
                                {
                                    tmp_dataDiam.Type = "梁";
                                }
                                else
                                {
                                    tmp_dataDiam.Type = "柱";
                                }
                                tmp_dataDiam.Description = "楼号:" + bytes[k++] + " 楼层:" + bytes[k++];
                                String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                                k += 4;
                                UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                                UInt16 setDiamIndex = bytes[k];
                                k += 1;
                                tmp_dataDiam.SetDiam = aDiam[setDiamIndex];
                                setDiamIndex = bytes[k];
                                k += 1;
                                UInt16 time = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataDiam.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                                k += 4;
                                UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataDiam.Name = name.Substring(0, 4) + nametemp.ToString("0000");
                                UInt16 type1 = bytes[k];
                                k += 1;
                                UInt16 type2 = bytes[k];
                                k += 1;
                                tmp_dataDiam.SetThick = bytes[k];
                                k += 1;
                                UInt16 b1 = bytes[k];
                                k += 1;
                                tmp_dataDiam.FinalPosition = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                int indstruction = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                List<int> PointContent = new List<int>();
                                List<int> PointPostion = new List<int>();
                                // Values alternate position and content, PointsCnt/2 pairs in all.
                                // Example: dataNum 6 reads three pairs (12 bytes) and builds three
                                // points numbered from "0".
                                for (int mm = 0; mm < tmp_dataDiam.PointsCnt / 2; mm++)
                                {
                                    //点位置
                                    PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                                    k += 2;
                                    //点内容
                                    PointContent.Add(BitConverter.ToUInt16(bytes, k));
                                    k += 2;

                                }

                                for (int mm = 0; mm < tmp_dataDiam.PointsCnt / 2; mm++)
                                {
                                    PointInfo tmpPoint = new PointInfo();
                                    tmpPoint.PointNum = mm.ToString();
                                    tmpPoint.Thick = PointContent[mm];
                                    tmpPoint.Position = PointPostion[mm];
                                    tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataDiam.Type, tmpPoint.Thick - tmp_dataDiam.SetThick);
                                    tmp_dataDiam.PointList.Add(tmpPoint);
                                }
                                PublicData.listDataDiam.Add(tmp_dataDiam);
                                i = k;
                            }
                            else if (type == 0x02) //单线测试
                            {
                                // This uses the same 25-byte header as the thickness layout.
                                DataLine tmp_dataLine = new DataLine();
                                tmp_dataLine.PointList = new List<PointInfo>();
                                tmp_dataLine.PointsCnt = dataNum;
                                tmp_dataLine.ScanType = "单线测试";
                                type = bytes[k];
                                k += 1;
                                if (type == 0)
                                {
                                    tmp_dataLine.Type = "板";
                                }
                                else if (type == 1)
                                {
                                    tmp_dataLine.Type = "梁";
                                }
                                else
                                {
                                    tmp_dataLine.Type = "柱";
                                }
                                tmp_dataLine.Description = "楼号:" + bytes[k++] + " 楼层:" + bytes[k++];
                                String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                                k += 4;
                                UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                                UInt16 setDiamIndex = bytes[k];
                                k += 1;
                                tmp_dataLine.SetDiam = aDiam[setDiamIndex];
                                setDiamIndex = bytes[k];
                                k += 1;
                                UInt16 time = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataLine.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                                k += 4;
                                UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataLine.Name = name.Substring(0, 4) + nametemp.ToString("0000");
                                UInt16 type1 = bytes[k];
                                k += 1;
                                UInt16 type2 = bytes[k];
                                k += 1;
                                tmp_dataLine.SetThick = bytes[k];
                                k += 1;
                                UInt16 b1 = bytes[k];
                                k += 1;
                                tmp_dataLine.FinalPosition = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                int indstruction = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                List<int> PointContent = new List<int>();
                                List<int> PointPostion = new List<int>();
                                // A block of contents comes first and then a block of positions,
                                // PointsCnt/2 values each. For example, dataNum 6 reads 3 contents
                                // and then 3 positions.
                                for (int mm = 0; mm < tmp_dataLine.PointsCnt / 2; mm++)
                                {
                                    //点内容
                                    PointContent.Add(BitConverter.ToUInt16(bytes, k));
                                    k += 2;
                                }
                                for (int mm = 0; mm < tmp_dataLine.PointsCnt / 2; mm++)
                                {
                                    //点位置
                                    PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                                    k += 2;
                                }

                                // Points are built from index 1, so the first content and position
                                // are read but never become a point. With dataNum 6 the points
                                // come from indices 1 and 2 and are numbered "1" and "2".
                                for (int mm = 1; mm < tmp_dataLine.PointsCnt / 2; mm++)
                                {
                                    PointInfo tmpPoint = new PointInfo();
                                    tmpPoint.PointNum = mm.ToString();
                                    tmpPoint.Thick = PointContent[mm];
                                    tmpPoint.Position = PointPostion[mm];
                                    tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataLine.Type, tmpPoint.Thick - tmp_dataLine.SetThick);
                                    tmp_dataLine.PointList.Add(tmpPoint);
                                }
                                PublicData.listDataLine.Add(tmp_dataLine);
                                i = k;
                            }
                            else if (type == 0x03) //网格
                            {
                                // The header has the thickness layout's length. The second
                                // diameter byte becomes SetDiamY, SetThickY takes the single byte
                                // after SetThick, and FinalPositionY takes the last 2-byte field.
                                DataGridC tmp_dataGrid = new DataGridC();
                                tmp_dataGrid.PointList = new List<PointInfo>();
                                tmp_dataGrid.PointListY = new List<PointInfo>();
                                tmp_dataGrid.PointsCnt = dataNum;
                                tmp_dataGrid.ScanType = "网格扫描";
                                type = bytes[k];
                                k += 1;
                                if (type == 0)
                                {
                                    tmp_dataGrid.Type = "板";
                                }
                                else if (type == 1)
                                {
                                    tmp_dataGrid.Type = "梁";
                                }
                                else
                                {
                                    tmp_dataGrid.Type = "柱";
                                }
                                tmp_dataGrid.Description = "楼号:" + bytes[k++] + " 楼层:" + bytes[k++];
                                String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                                k += 4;
                                UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                                UInt16 setDiamIndex = bytes[k];
                                k += 1;
                                tmp_dataGrid.SetDiam = aDiam[setDiamIndex];
                                setDiamIndex = bytes[k];
                                k += 1;
                                tmp_dataGrid.SetDiamY = aDiam[setDiamIndex];
                                UInt16 time = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataGrid.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                                k += 4;
                                UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataGrid.Name = name.Substring(0, 4) + nametemp.ToString("0000");
                                UInt16 type1 = bytes[k];
                                k += 1;
                                UInt16 type2 = bytes[k];
                                k += 1;
                                tmp_dataGrid.SetThick = bytes[k];
                                k += 1;
                                tmp_dataGrid.SetThickY = bytes[k];
                                k += 1;

                                tmp_dataGrid.FinalPosition = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataGrid.FinalPositionY = BitConverter.ToUInt16(bytes, k);
                                k += 2;

                                List<int> PointContent = new List<int>();
                                List<int> PointPostion = new List<int>();
                                // Values alternate content and position. For example, dataNum 20
                                // gives ten of each and uses 40 bytes.
                                for (int mm = 0; mm < tmp_dataGrid.PointsCnt; mm++)
                                {
                                    if (mm % 2 == 0)
                                    {
                                        //点内容
                                        PointContent.Add(BitConverter.ToUInt16(bytes, k));
                                        k += 2;
                                    }
                                    else
                                    {
                                        //点位置
                                        PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                                        k += 2;
                                    }

                                }

                                // X and Y points share one list and are split at the first pair,
                                // from index 1 on, whose content and position are both zero. Once
                                // a pair is found, PointsCnt drops to that index, so the loop
                                // condition fails on the next step and later zero pairs are not
                                // looked at. For dataNum 20 (10 pairs) with the zero pair at index
                                // 4, PointsCnt becomes 4 and PointsCntY becomes 6. Without a zero
                                // pair, PointsCnt becomes 10 and all points are X points.
                                tmp_dataGrid.PointsCnt = tmp_dataGrid.PointsCnt / 2;
                                for (int mm = 1; mm < tmp_dataGrid.PointsCnt; mm++)
                                {
                                    if (PointContent[mm] == 0 && PointPostion[mm] == 0)
                                    {
                                        tmp_dataGrid.PointsCntY = tmp_dataGrid.PointsCnt - mm;
                                        tmp_dataGrid.PointsCnt = mm;
                                    }
                                }

                                // X points start at index 1, so index 0 is passed over. With the
                                // split at 4, the X points come from indices 1 to 3.
                                for (int mm = 1; mm < tmp_dataGrid.PointsCnt; mm++)
                                {
                                    PointInfo tmpPoint = new PointInfo();
                                    tmpPoint.PointNum = mm.ToString();
                                    tmpPoint.Thick = PointContent[mm];
                                    tmpPoint.Position = PointPostion[mm];
                                    tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataGrid.Type, tmpPoint.Thick - tmp_dataGrid.SetThick);
                                    tmp_dataGrid.PointList.Add(tmpPoint);
                                }
                                // Y points start just after the zero pair at index PointsCnt and
                                // run to the end of the lists. With PointsCnt 4 and PointsCntY 6
                                // they come from indices 5 to 9, are numbered "1" to "5" and are
                                // judged against SetThickY.
                                for (int mm = tmp_dataGrid.PointsCnt + 1; mm < tmp_dataGrid.PointsCnt + tmp_dataGrid.PointsCntY; mm++)
                                {
                                    PointInfo tmpPoint = new PointInfo();
                                    tmpPoint.PointNum = (mm - tmp_dataGrid.PointsCnt).ToString();
                                    tmpPoint.Thick = PointContent[mm];
                                    tmpPoint.Position = PointPostion[mm];
                                    tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataGrid.Type, tmpPoint.Thick - tmp_dataGrid.SetThickY);
                                    tmp_dataGrid.PointListY.Add(tmpPoint);
                                }
                                PublicData.listDataGridC.Add(tmp_dataGrid);
                                i = k;
                            }
                            else if (type == 0x04) //剖面
                            {
                                // The header is as in the thickness layout, with the byte after
                                // SetThick read into t_b.
                                DataProfileC tmp_dataProfile = new DataProfileC();
                                tmp_dataProfile.PointList = new List<PointInfo>();
                                tmp_dataProfile.PointsCnt = dataNum;
                                tmp_dataProfile.ScanType = "剖面扫描";
                                type = bytes[k];
                                k += 1;
                                if (type == 0)
                                {
                                    tmp_dataProfile.Type = "板";
                                }
                                else if (type == 1)
                                {
                                    tmp_dataProfile.Type = "梁";
                                }
                                else
                                {
                                    tmp_dataProfile.Type = "柱";
                                }
                                tmp_dataProfile.Description = "楼号:" + bytes[k++] + " 楼层:" + bytes[k++];
                                String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                                k += 4;
                                UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                                UInt16 setDiamIndex = bytes[k];
                                k += 1;
                                tmp_dataProfile.SetDiam = aDiam[setDiamIndex];
                                setDiamIndex = bytes[k];
                                k += 1;
                                UInt16 time = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataProfile.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                                k += 4;
                                UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataProfile.Name = name.Substring(0, 4) + nametemp.ToString("0000");
                                UInt16 type1 = bytes[k];
                                k += 1;
                                UInt16 type2 = bytes[k];
                                k += 1;
                                tmp_dataProfile.SetThick = bytes[k];
                                k += 1;
                                UInt16 t_b = bytes[k];
                                k += 1;
                                tmp_dataProfile.FinalPosition = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                int indstruction = BitConverter.ToUInt16(bytes, k);
                                k += 2;

                                List<int> PointContent = new List<int>();
                                List<int> PointPostion = new List<int>();
                                // A block of contents comes first and then a block of positions,
                                // PointsCnt/2 values each.
                                for (int mm = 0; mm < tmp_dataProfile.PointsCnt / 2; mm++)
                                {
                                    //点内容
                                    PointContent.Add(BitConverter.ToUInt16(bytes, k));
                                    k += 2;
                                }
                                for (int mm = 0; mm < tmp_dataProfile.PointsCnt / 2; mm++)
                                {
                                    //点位置
                                    PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                                    k += 2;
                                }

                                // As in the single-line layout, index 0 is read but not turned
                                // into a point, so numbering starts at "1".
                                for (int mm = 1; mm < tmp_dataProfile.PointsCnt / 2; mm++)
                                {
                                    PointInfo tmpPoint = new PointInfo();
                                    tmpPoint.PointNum = mm.ToString();
                                    tmpPoint.Thick = PointContent[mm];
                                    tmpPoint.Position = PointPostion[mm];
                                    tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataProfile.Type, tmpPoint.Thick - tmp_dataProfile.SetThick);
                                    tmp_dataProfile.PointList.Add(tmpPoint);
                                }
                                PublicData.listDataProfileC.Add(tmp_dataProfile);
                                i = k;
                            }
                            else if (type == 0x05) //平面
                            {
                                // The header matches GridC up to the name number. After it come an
                                // area byte, one type byte, SetThick, SetThickY, FinalPosition,
                                // FinalPositionY, a 2-byte field and Ycenter, which makes 29
                                // bytes.
                                DataPlane tmp_dataPlane = new DataPlane();
                                tmp_dataPlane.PointList = new List<PointInfo>();
                                tmp_dataPlane.PointListY = new List<PointInfo>();
                                tmp_dataPlane.PointsRowList = new List<PointsRowImage>();
                                tmp_dataPlane.PointsRowListY = new List<PointsRowImage>();
                                tmp_dataPlane.PointsCnt = dataNum;
                                tmp_dataPlane.ScanType = "平面测试";

                                type = bytes[k];
                                k += 1;
                                if (type == 0)
                                {
                                    tmp_dataPlane.Type = "板";
                                }
                                else if (type == 1)
                                {
                                    tmp_dataPlane.Type = "梁";
                                }
                                else
                                {
                                    tmp_dataPlane.Type = "柱";
                                }
                                tmp_dataPlane.Description = "楼号:" + bytes[k++] + " 楼层:" + bytes[k++];
                                String name = System.Text.Encoding.UTF8.GetString(bytes, k, 4);
                                k += 4;
                                UInt16[] aDiam = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };
                                UInt16 setDiamIndex = bytes[k];
                                k += 1;
                                tmp_dataPlane.SetDiam = aDiam[setDiamIndex];
                                setDiamIndex = bytes[k];
                                k += 1;
                                tmp_dataPlane.SetDiamY = aDiam[setDiamIndex];
                                UInt16 time = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataPlane.TestDate = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(BitConverter.ToUInt32(bytes, k)).ToString();
                                k += 4;
                                UInt16 nametemp = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataPlane.Name = name.Substring(0, 4) + nametemp.ToString("0000");

                                // Area_Id is stored as the raw byte minus 2, so RowsCnt works out
                                // to twice the raw byte; a raw 3 gives Area_Id 1 and a RowsCnt of
                                // 6. The row loop below is bounded by PointsCnt, not by RowsCnt.
                                tmp_dataPlane.Area_Id = bytes[k] - 2;
                                k += 1;
                                tmp_dataPlane.RowsCnt = (tmp_dataPlane.Area_Id + 2) * 2;
                                UInt16 type1 = bytes[k];
                                k += 1;
                                tmp_dataPlane.SetThick = bytes[k];
                                k += 1;
                                tmp_dataPlane.SetThickY = bytes[k];
                                k += 1;

                                tmp_dataPlane.FinalPosition = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                tmp_dataPlane.FinalPositionY = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                UInt16 indstruction = BitConverter.ToUInt16(bytes, k);
                                k += 2;
                                UInt16 Ycenter = BitConverter.ToUInt16(bytes, k);
                                k += 2;

                                UInt16 counteryCnt = 0;
                                // mm counts the 16-bit values consumed, starting at 2. Each row
                                // adds 1 through the loop step and 2 for every point, so dataNum =
                                // 2 + the sum of (1 + 2 × RowPointsCnt). Example: rows of 3 and 2
                                // points give 2 + 7 + 5 = 14, and with dataNum 14 mm goes 2 → 9 →
                                // 14, so two rows are read.
                                for (int mm = 2; mm < tmp_dataPlane.PointsCnt; mm++)
                                {
                                    PointsRowImage tmpPointRow = new PointsRowImage();
                                    tmpPointRow.PointList = new List<PointInfo>();
                                    // Row numbers come from counteryCnt and run 0, 1, 2 and so on.
                                    // Every row gets Ycenter as its end position.
                                    tmpPointRow.RowNum = counteryCnt;
                                    tmpPointRow.RowfinalPos = Ycenter;
                                    tmpPointRow.RowPointsCnt = BitConverter.ToUInt16(bytes, k);
                                    k += 2;
                                    List<int> PointContent = new List<int>();
                                    List<int> PointPostion = new List<int>();
                                    // Within a row, each point is stored as a position followed by
                                    // a content, 4 bytes per point.
                                    for (int jj = 0; jj < tmpPointRow.RowPointsCnt; jj++)
                                    {
                                        mm++;
                                        //点位置
                                        PointPostion.Add(BitConverter.ToUInt16(bytes, k));
                                        k += 2;

                                        mm++;
                                        //点内容
                                        PointContent.Add(BitConverter.ToUInt16(bytes, k));
                                        k += 2;
                                    }

                                    counteryCnt++;
                                    for (int jj = 0; jj < tmpPointRow.RowPointsCnt; jj++)
                                    {
                                        PointInfo tmpPoint = new PointInfo();
                                        tmpPoint.PointNum = jj.ToString();
                                        tmpPoint.Thick = PointContent[jj];
                                        tmpPoint.Position = PointPostion[jj];
                                        tmpPoint.Qualified = RebarForm.IsOrNotQualified(tmp_dataPlane.Type, tmpPoint.Thick - ((tmpPointRow.RowNum / (tmp_dataPlane.Area_Id + 2)) == 0 ? tmp_dataPlane.SetThick : tmp_dataPlane.SetThickY));
                                        tmpPointRow.PointList.Add(tmpPoint);
                                    }
                                    // Rows numbered below Area_Id + 2 go to the X list and were
                                    // judged against SetThick; later rows go to the Y list and
                                    // were judged against SetThickY. With a raw area byte of 3,
                                    // rows 0 to 2 are X.
                                    if ((tmpPointRow.RowNum / (tmp_dataPlane.Area_Id + 2)) == 0)
                                    {
                                        tmp_dataPlane.PointsRowList.Add(tmpPointRow);
                                    }
                                    else
                                    {
                                        tmp_dataPlane.PointsRowListY.Add(tmpPointRow);
                                    }
                                }
                                PublicData.listDataPlane.Add(tmp_dataPlane);
                                i = k;
                            }
                        }
                        // After the last package the outer scan resumes at the byte that follows
                        // it.
                        i = k;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // The byte at i starts no known record, so the scan moves on by one byte and
                    // tests for a header again.
                    i++;
                }
            }

        }

        private void ReceiveDataTitle()
        {
            int byteTitle = 2;//最小长度数据

            while (PublicData.listByteData.Count >= byteTitle)
            {
                //数据错误：串口中数据量为2
                if (PublicData.listByteData.Count == 2)
                {
                    ShowMessage("仪器中没有数据！");
                    this.Close();
                    return;
                }
                //判断数据是否正确：首个字节为0x55 第二个字节为0xA0
                if (PublicData.listByteData[0] == 0x55 && PublicData.listByteData[1] == 0xA0)
                {
                    if (PublicData.listByteData.Count > byteTitle + 2) //仪器中还有数据
                    {
                        byteTitle += 6;
                    }
                    else //仪器中没有数据
                    {
                        if (PublicData.listByteData.Count > byteTitle)
                        {
                            return;
                        }
                        //数据传输完成 
                        ShowMessage("数据传输完成！");
                        return;
                    }
                }
                else //数据头非正常数据头
                {
                    PublicData.listByteData.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Fills serialPortName from the WMI device list. When several devices match, the user
        /// picks one through SelectSerialPort.
        /// </summary>
        private void SearchSerialPort()//查找串口控制端口名
        {
            // Asks WMI for the Name property of every Plug and Play device.
            String[] driveInfoList = MulGetHardwareInfo(DataTransfer.HardwareEnum.Win32_PnPEntity, "Name");
            serialPortName = null;
            List<String> serialPortList = new List<String>();
            foreach (String foundInfo in driveInfoList)
            {
                // Names shorter than 23 characters are skipped before the text test.
                if (foundInfo.Length < 23)
                {
                    continue;
                }
                // A name that contains both substrings is read as ending with the port name in
                // parentheses. The text between the last "(" and the last ")" is kept; for
                // example, a name ending "(COM3)" gives "COM3". serialPortName ends up holding the
                // last such match.
                if (foundInfo.Contains("CH340") && foundInfo.Contains("USB"))
                {
                    int lIndex = foundInfo.LastIndexOf("(");
                    int rIndex = foundInfo.LastIndexOf(")");
                    serialPortName = foundInfo.Substring(lIndex + 1, rIndex - lIndex - 1);
                    serialPortList.Add(serialPortName);
                }
            }
            // With one match, that port is used directly. With several, the user picks one, and
            // cancelling closes the port and the form, so Load sends nothing. With none,
            // serialPortName stays null, which Load reports.
            if (serialPortList.Count > 1)
            {
                SelectSerialPort tmpSelect = new SelectSerialPort();
                tmpSelect.GetSerialPortNameTocmbBox(serialPortList);
                DialogResult result = tmpSelect.ShowDialog();
                if (result == DialogResult.OK)
                {
                    serialPortName = tmpSelect.SerialPortStrs;
                }
                else
                {
                    serial.Close();
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Applies the port settings and opens the port. On failure it only shows a message, and
        /// the caller carries on with the port closed.
        /// </summary>
        private void SetSerialInfo(string portName, int baudRate)
        {
            try
            {
                // The port is closed first so that the new name and settings take effect on a
                // fresh Open.
                if (serial.IsOpen)
                    serial.Close();

                serial.PortName = portName;
                serial.BaudRate = baudRate;
                // These lines set no parity, 8 data bits and one stop bit; together with the baud
                // rate from Load they make 115200 8N1.
                serial.Parity = Parity.None;
                serial.DataBits = 8;
                serial.StopBits = StopBits.One;
                // DataReceived fires as soon as one byte is waiting. ReceiveData then drains the
                // rest of the data itself.
                serial.ReceivedBytesThreshold = 1;
                // A blocking Read waits at most 2000 ms before it throws TimeoutException.
                serial.ReadTimeout = 2000;
                // String writes such as "data\r\n" in btnStartTrans_Click are encoded with the
                // system's default code page.
                serial.Encoding = System.Text.Encoding.Default;
                serial.Open();
            }
            catch (Exception ex)
            {
                // The exception text is shown in a message box. The error is not passed on, so
                // Load's following Write throws and its catch closes the form.
                MessageBox.Show(ex.Message, "打开串口出错！", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Each member's name becomes the WMI class in MulGetHardwareInfo's query, so a member name
        /// must match a WMI class exactly. Only Win32_PnPEntity is used in this file.
        /// </summary>
        public enum HardwareEnum
        {
            // 硬件
            Win32_Processor, // CPU 处理器
            Win32_PhysicalMemory, // 物理内存条
            Win32_Keyboard, // 键盘
            Win32_PointingDevice, // 点输入设备，包括鼠标。
            Win32_FloppyDrive, // 软盘驱动器
            Win32_DiskDrive, // 硬盘驱动器
            Win32_CDROMDrive, // 光盘驱动器
            Win32_BaseBoard, // 主板
            Win32_BIOS, // BIOS 芯片
            Win32_ParallelPort, // 并口
            Win32_SerialPort, // 串口
            Win32_SerialPortConfiguration, // 串口配置
            Win32_SoundDevice, // 多媒体设置，一般指声卡。
            Win32_SystemSlot, // 主板插槽 (ISA & PCI & AGP)
            Win32_USBController, // USB 控制器
            Win32_NetworkAdapter, // 网络适配器
            Win32_NetworkAdapterConfiguration, // 网络适配器设置
            Win32_Printer, // 打印机
            Win32_PrinterConfiguration, // 打印机设置
            Win32_PrintJob, // 打印机任务
            Win32_TCPIPPrinterPort, // 打印机端口
            Win32_POTSModem, // MODEM
            Win32_POTSModemToSerialPort, // MODEM 端口
            Win32_DesktopMonitor, // 显示器
            Win32_DisplayConfiguration, // 显卡
            Win32_DisplayControllerConfiguration, // 显卡设置
            Win32_VideoController, // 显卡细节。
            Win32_VideoSettings, // 显卡支持的显示模式。
            // 操作系统
            Win32_TimeZone, // 时区
            Win32_SystemDriver, // 驱动程序
            Win32_DiskPartition, // 磁盘分区
            Win32_LogicalDisk, // 逻辑磁盘
            Win32_LogicalDiskToPartition, // 逻辑磁盘所在分区及始末位置。
            Win32_LogicalMemoryConfiguration, // 逻辑内存配置
            Win32_PageFile, // 系统页文件信息
            Win32_PageFileSetting, // 页文件设置
            Win32_BootConfiguration, // 系统启动配置
            Win32_ComputerSystem, // 计算机信息简要
            Win32_OperatingSystem, // 操作系统信息
            Win32_StartupCommand, // 系统自动启动程序
            Win32_Service, // 系统安装的服务
            Win32_Group, // 系统管理组
            Win32_GroupUser, // 系统组帐号
            Win32_UserAccount, // 用户帐号
            Win32_Process, // 系统进程
            Win32_Thread, // 系统线程
            Win32_Share, // 系统共享
            Win32_NetworkClient, // 已安装的网络客户端
            Win32_NetworkProtocol, // 已安装的网络协议
            Win32_PnPEntity
        }

        /// <summary>
        /// 通过 ManagementObjectSearcher 类获取硬件的信息
        /// WMI（Windows Management Instrumentation，Windows 管理规范)
        /// </summary>
        /// <param name="hardType">硬件类型</param>
        /// <param name="propKey">硬件属性关键字</param>
        /// <returns>返回硬件信息</returns>
        public static String[] MulGetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            // Collects one string per WMI object whose requested property is not null. The result
            // is an empty array when nothing matches and null when the query or a property lookup
            // throws.
            List<String> strs = new List<String>();
            try
            {
                // The query text is "select * from " followed by the enum member's name, such as
                // "select * from Win32_PnPEntity".
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + hardType.ToString()))
                {
                    var hardInfos = searcher.Get();

                    foreach (var hardInfo in hardInfos)
                    {
                        // Objects whose property value is null are skipped, so the array can be
                        // shorter than the number of devices.
                        if (hardInfo.Properties[propKey].Value != null)
                        {
                            strs.Add(hardInfo.Properties[propKey].Value.ToString());
                        }
                    }
                    searcher.Dispose();
                }
                // ToArray copies the list before the finally block runs, so setting strs to null
                // there does not change the returned array.
                return strs.ToArray();
            }
            catch
            {
                // Any exception, such as a WMI failure or an unknown property name, makes the
                // method return null instead of throwing.
                return null;
            }
            finally
            {
                strs = null;
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until the box is closed. When ReceiveData calls this on
        /// the serial thread, it does not post Cancel until the user has acknowledged the error.
        /// Called from the UI thread, Invoke runs the method directly.
        /// </summary>
        public void ShowMessage(String msg)
        {
            this.Invoke(new MessageBoxShow(this.MessageBoxShow_F), new object[] { msg });//这里是使用了一个方法
        }

        private void MessageBoxShow_F(String msg)
        {
            MessageBox.Show(msg, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// The designer sets this button's DialogResult to Cancel, so Windows Forms also closes a
        /// modal dialog after the click. This handler only closes the port.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            serial.Close();
        }

        private void btnStartTrans_Click(object sender, EventArgs e)
        {
            labTransInfo.Text = "请操作仪器进行传输！";
            // The button is disabled after the first click, so ReceiveData is subscribed to
            // DataReceived only once for each form.
            btnStartTrans.Enabled = false;
            try
            {
                // Empties the shared buffer before the request goes out. ReceiveData clears it
                // again at the start of each event.
                PublicData.listByteData.Clear();
                // ReceiveData is attached before the request is written so that it is in place
                // when the reply arrives.
                serial.DataReceived += new SerialDataReceivedEventHandler(ReceiveData);
                // Waits 200 ms between subscribing and sending the request.
                System.Threading.Thread.Sleep(200);
                // The request is the text "data" followed by CR LF, encoded with serial.Encoding.
                serial.Write("data\r\n");
            }
            catch (Exception ex)
            {
                // If the write fails, for example on a port that never opened, the port and the
                // form are closed.
                serial.Close();
                this.Close();
            }
        }

        /// <summary>
        /// The port is closed whenever the form closes, whichever path ended the dialog.
        /// </summary>
        private void DataTransfer_FormClosed(object sender, FormClosedEventArgs e)
        {
            serial.Close();
        }
    }
}
