// The calling program's part: opens the 自动导入数据 dialog and prints what it imported.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using 钢筋检测分析软件;
using DataGrid = 钢筋检测分析软件.DataGrid;

static class Program
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment on the thread that runs the message loop of
    /// ShowDialog.
    /// </summary>
    [STAThread]
    static void Main()
    {
        DialogResult result;
        // The form is disposed as soon as it closes, and only its result is kept, because what it
        // imported stays in PublicData's static lists.
        using (DataTransfer dialog = new DataTransfer())
        {
            result = dialog.ShowDialog();
        }
        if (result != DialogResult.OK)
        {
            Console.WriteLine("没有导入数据。");
            return;
        }
        // Only a download from the 原始数据 tab fills listByteHex.
        if (PublicData.listByteHex.Count > 0)
        {
            // BitConverter gives dash-separated hex such as 88-A0-01, and Replace turns that into
            // 88 A0 01.
            Console.WriteLine(BitConverter.ToString(PublicData.listByteHex.ToArray()).Replace('-', ' '));
            return;
        }
        // Each list holds a subclass of DataNormal, so IEnumerable covariance lets them be
        // chained; records print grouped by kind in this order.
        IEnumerable<DataNormal> records = PublicData.listDataNormal.Concat(PublicData.listDataJGJ)
            .Concat(PublicData.listDataGrid).Concat(PublicData.listDataProfile).Concat(PublicData.listDataSignal)
            .Concat(PublicData.listDataImage).Concat(PublicData.listDataThick).Concat(PublicData.listDataDiam)
            .Concat(PublicData.listDataLine).Concat(PublicData.listDataGridC).Concat(PublicData.listDataProfileC)
            .Concat(PublicData.listDataPlane);
        foreach (DataNormal record in records)
        {
            Console.WriteLine("{0}  {1}  {2}  {3}  设定厚度:{4}  设定直径:{5}",
                record.Name, record.ScanType, record.Type, record.TestDate, record.SetThick, record.SetDiam);
            PrintPoints("", record.PointList);
            // These are separate ifs, not else-if: a DataImage is also a DataGrid, so an image
            // record prints its Y list and then its rows.
            if (record is DataJGJ jgj)
            {
                PrintPoints("", jgj.PointJGJList);
            }
            if (record is DataGrid grid)
            {
                PrintPoints("Y ", grid.PointListY);
            }
            if (record is DataImage image)
            {
                foreach (PointsRowImage row in image.PointsRowList)
                {
                    // Each point of row 2 of the X rows prints with the prefix X2.
                    PrintPoints("X" + row.RowNum + " ", row.PointList);
                }
                foreach (PointsRowImage row in image.PointsRowListY)
                {
                    PrintPoints("Y" + row.RowNum + " ", row.PointList);
                }
            }
        }
    }

    static void PrintPoints(string prefix, IEnumerable<PointInfo> points)
    {
        // Returns on null, so a list that a record kind leaves unset prints nothing.
        if (points == null)
        {
            return;
        }
        foreach (PointInfo point in points)
        {
            Console.WriteLine("    {0}{1,3}  厚度:{2}  位置:{3}  {4}",
                prefix, point.PointNum, point.Thick, point.Position, point.Qualified ? "合格" : "不合格");
        }
    }
}
