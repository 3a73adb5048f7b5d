/*
 * Plain data holders for parsed scan records. DataNormal carries the settings and point list that
 * every kind shares, and each scan kind derives from it and adds only what it needs. The grid kind
 * adds a Y axis and the image kind adds rows on top of grid, while several kinds add nothing and
 * differ only by type. List properties stay null until set.
 */
using System.Collections.Generic;

namespace 钢筋检测分析软件
{
    /// <summary>
    /// 一个测点：编号、保护层厚度(mm)、位置，以及厚度偏差是否合格。
    /// </summary>
    public class PointInfo
    {
        /// <summary>
        /// Held as text; parsed records number points from 0, or from 1 where a leading entry is
        /// left out.
        /// </summary>
        public string PointNum { get; set; }
        /// <summary>
        /// For a JGJ point this is the average of Thick1 and Thick2; for example, 31 and 34 give
        /// 32.
        /// </summary>
        public int Thick { get; set; }
        public int Position { get; set; }
        public bool Qualified { get; set; }
    }

    /// <summary>
    /// 规程扫描的测点：两次读数，Thick 为其平均值。
    /// </summary>
    public class PointJGJ : PointInfo
    {
        public int Thick1 { get; set; }
        public int Thick2 { get; set; }
    }

    /// <summary>
    /// 图像扫描和平面测试中的一行测点。
    /// </summary>
    public class PointsRowImage
    {
        public int RowNum { get; set; }
        public int RowfinalPos { get; set; }
        public int RowPointsCnt { get; set; }
        public List<PointInfo> PointList { get; set; }
    }

    /// <summary>
    /// 常规扫描的记录，也是其他各种记录共有的部分。
    /// </summary>
    public class DataNormal
    {
        public string Name { get; set; }
        public string TestDate { get; set; }
        public string ScanType { get; set; }
        public string Type { get; set; }
        public string RebarType { get; set; }
        public string Description { get; set; }
        public int SetDiam { get; set; }
        public int SetThick { get; set; }
        public int FinalPosition { get; set; }
        /// <summary>
        /// In records parsed from 0x88 frames this counts words, not points, so four words hold two
        /// points.
        /// </summary>
        public int PointsCnt { get; set; }
        public List<PointInfo> PointList { get; set; }
    }

    /// <summary>
    /// 规程扫描
    /// </summary>
    public class DataJGJ : DataNormal
    {
        public List<PointJGJ> PointJGJList { get; set; }
    }

    /// <summary>
    /// 剖面扫描
    /// </summary>
    public class DataProfile : DataNormal
    {
    }

    /// <summary>
    /// 精细扫描：测点之后还有波形数据。
    /// </summary>
    public class DataSignal : DataNormal
    {
        /// <summary>
        /// The tests expect FinalPosition / 2 samples here; for example, a FinalPosition of 1234
        /// gives 617.
        /// </summary>
        public List<int> WaveList { get; set; }
    }

    /// <summary>
    /// 网格扫描：X 方向的设定和测点在共有部分中，Y 方向的另列。
    /// </summary>
    public class DataGrid : DataNormal
    {
        public int SetDiamY { get; set; }
        public int SetThickY { get; set; }
        public int FinalPositionY { get; set; }
        public int PointsCntY { get; set; }
        public List<PointInfo> PointListY { get; set; }
    }

    /// <summary>
    /// 图像扫描：测点按行存放，分为 X 行和 Y 行。
    /// </summary>
    public class DataImage : DataGrid
    {
        /// <summary>
        /// Rows numbered below Area_Id + 2 are X rows and go to PointsRowList, and the rest go to
        /// PointsRowListY.
        /// </summary>
        public int Area_Id { get; set; }
        public int RowsCnt { get; set; }
        public List<PointsRowImage> PointsRowList { get; set; }
        public List<PointsRowImage> PointsRowListY { get; set; }
    }

    /// <summary>
    /// 厚度测试
    /// </summary>
    public class DataThick : DataNormal
    {
    }

    /// <summary>
    /// 直径测试
    /// </summary>
    public class DataDiam : DataNormal
    {
    }

    /// <summary>
    /// 单线测试
    /// </summary>
    public class DataLine : DataNormal
    {
    }

    /// <summary>
    /// 网格扫描（数据包中的记录）
    /// </summary>
    public class DataGridC : DataGrid
    {
    }

    /// <summary>
    /// 剖面扫描（数据包中的记录）
    /// </summary>
    public class DataProfileC : DataNormal
    {
    }

    /// <summary>
    /// 平面测试
    /// </summary>
    public class DataPlane : DataImage
    {
    }
}
