using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using 钢筋检测分析软件;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A frame built byte by byte from the layouts that the comments in DataTransfer.cs give,
/// starting with the 0x88 0xA0 header that ConvertData strips.
/// </summary>
class Frame : List<byte>
{
    public const uint Stamp = 1705000000;

    public Frame() { B(0x88, 0xA0); }

    public Frame B(params int[] values) { foreach (int v in values) Add((byte)v); return this; }

    public Frame W(params int[] words) { foreach (int w in words) AddRange(BitConverter.GetBytes((ushort)w)); return this; }

    public Frame D(uint value) { AddRange(BitConverter.GetBytes(value)); return this; }

    /// <summary>A 0x88 record up to its points: id, date, name "AB" number 3, then the header with
    /// diameter index 9 (25 mm), second index 2 (10 mm) and set thickness 30. slot3, thickY, word
    /// and area fill the slots that grid and image records read as FinalPositionY, SetThickY,
    /// PointsCntY and Area_Id.</summary>
    public Frame Record(int marker, int cnt, int kind = 1, int plain = 0, bool idExtension = false, int final = 1234,
        int slot3 = 0, int thickY = 0, int word = 0, int area = 0)
    {
        B(0x88, marker).W(7);
        if (idExtension) B(250, 251).W(1).B(234, 235);
        return D(Stamp).B('A', 'B', '1', '2').W(3, 0, final, slot3, cnt).B(0, kind, 9, 2, 30, thickY).W(word).B(area, plain);
    }

    public Frame Package(int count) { return B(0xB0, 0x01).D(0).D((uint)count).B(0xB0, 0x02); }

    /// <summary>A package record up to its type-specific part: a beam in building 3, floor 12,
    /// named "CDEF" number 5, diameter indices 9 and 2.</summary>
    public Frame Entry(int words, int type)
    {
        return W(words, 0).B(type, 1, 3, 12).B('C', 'D', 'E', 'F').B(9, 2).W(0).D(Stamp).W(5);
    }
}

public class ConvertDataTests
{
    static readonly string Date = DateTimeOffset.FromUnixTimeSeconds(Frame.Stamp).LocalDateTime.ToString();

    static IEnumerable<DataNormal> AllRecords()
    {
        return PublicData.listDataNormal.Concat(PublicData.listDataJGJ).Concat(PublicData.listDataGrid)
            .Concat(PublicData.listDataProfile).Concat(PublicData.listDataSignal).Concat(PublicData.listDataImage)
            .Concat(PublicData.listDataThick).Concat(PublicData.listDataDiam).Concat(PublicData.listDataLine)
            .Concat(PublicData.listDataGridC).Concat(PublicData.listDataProfileC).Concat(PublicData.listDataPlane);
    }

    static string[] Points(IEnumerable<PointInfo> points)
    {
        return points.Select(p => $"{p.PointNum} {p.Thick} {p.Position} {p.Qualified}").ToArray();
    }

    [Theory]
    [InlineData(0xA1, "常规扫描", typeof(DataNormal), false, 1, "梁", 0, "螺纹钢")]
    [InlineData(0xA1, "常规扫描", typeof(DataNormal), true, 0, "板", 1, "圆钢")]
    [InlineData(0xA4, "剖面扫描", typeof(DataProfile), false, 2, "柱", 0, "螺纹钢")]
    [InlineData(0xA5, "精细扫描", typeof(DataSignal), false, 1, "梁", 0, "螺纹钢")]
    public void SingleAxisRecordFillsItsFieldsAndPoints(int marker, string scanType, Type recordType, bool idExtension,
        int kind, string kindName, int plain, string rebarType)
    {
        // Four words: contents 38 and 22, then positions 100 and 200; the trailer follows.
        Frame frame = new Frame().Record(marker, 4, kind, plain, idExtension).W(38, 22, 100, 200).B(0x99, 0xAA);

        DataTransfer.ConvertData(frame);

        DataNormal record = Assert.Single(AllRecords());
        Assert.IsType(recordType, record);
        Assert.Equal(new object[] { scanType, "AB0003", Date, kindName, rebarType, 25, 30, 1234, 4 },
            new object[] { record.ScanType, record.Name, record.TestDate, record.Type, record.RebarType, record.SetDiam, record.SetThick, record.FinalPosition, record.PointsCnt });
        Assert.Equal(new[] { "0 38 100 True", "1 22 200 False" }, Points(record.PointList));
    }

    [Fact]
    public void JgjPointAveragesItsTwoReadings()
    {
        DataTransfer.ConvertData(new Frame().Record(0xA2, 4).W(31, 34, 20, 21));

        DataJGJ record = Assert.Single(PublicData.listDataJGJ);
        Assert.Equal("规程扫描", record.ScanType);
        Assert.Null(record.PointList);
        Assert.Equal(new[] { "31 34 32 True", "20 21 20 False" },
            record.PointJGJList.Select(p => $"{p.Thick1} {p.Thick2} {p.Thick} {p.Qualified}"));
    }

    [Fact]
    public void GridRecordReadsItsYSettingsAndTheYBlockAfterTheXBlock()
    {
        // Y points are judged against SetThickY 20: 22 passes there, though not against SetThick 30.
        DataTransfer.ConvertData(new Frame().Record(0xA3, 4, slot3: 800, thickY: 20, word: 2).W(38, 22, 100, 200, 22, 300));

        DataGrid record = Assert.Single(PublicData.listDataGrid);
        Assert.Equal(new object[] { "网格扫描", 800, 10, 20, 2 },
            new object[] { record.ScanType, record.FinalPositionY, record.SetDiamY, record.SetThickY, record.PointsCntY });
        Assert.Equal(new[] { "0 38 100 True", "1 22 200 False" }, Points(record.PointList));
        Assert.Equal(new[] { "0 22 300 True" }, Points(record.PointListY));
    }

    [Fact]
    public void WaveBlockHoldsHalfTheFinalPositionInSamplesAndParsingGoesOnAfterIt()
    {
        // FinalPosition 1234: two chunks of 250 samples and a last one of 117.
        Frame frame = new Frame().Record(0xA5, 4).W(38, 22, 100, 200).B(0x88, 0xB1).W(Enumerable.Range(1, 617).ToArray());
        frame.Record(0xA1, 0).B(0x99, 0xAA);

        DataTransfer.ConvertData(frame);

        DataSignal record = Assert.Single(PublicData.listDataSignal);
        Assert.Equal(Enumerable.Range(1, 617), record.WaveList);
        Assert.Single(PublicData.listDataNormal);
    }

    [Fact]
    public void ImageRowsGoToXBelowAreaIdPlusTwoAndToYFromThere()
    {
        // Area_Id 1: rows 0 to 2 are X rows. Row 2 has the optional 0xC5 0xC5 trailer; the
        // frame trailer, which is no row marker, ends the rows. Y rows are judged against SetThickY.
        Frame frame = new Frame().Record(0xA6, 0, slot3: 800, thickY: 20, area: 1)
            .B(0xB1, 0xB1).W(2, 500, 2, 38, 22, 100, 200).B(0xC5, 0xC5)
            .B(0xB1, 0xB1).W(3, 600, 1, 22, 150)
            .B(0x99, 0xAA);

        DataTransfer.ConvertData(frame);

        DataImage record = Assert.Single(PublicData.listDataImage);
        Assert.Equal(new object[] { "图像扫描", 1, 6, 800, 20 },
            new object[] { record.ScanType, record.Area_Id, record.RowsCnt, record.FinalPositionY, record.SetThickY });
        PointsRowImage x = Assert.Single(record.PointsRowList);
        Assert.Equal(new[] { 2, 500, 2 }, new[] { x.RowNum, x.RowfinalPos, x.RowPointsCnt });
        Assert.Equal(new[] { "0 38 100 True", "1 22 200 False" }, Points(x.PointList));
        PointsRowImage y = Assert.Single(record.PointsRowListY);
        Assert.Equal(new[] { "0 22 150 True" }, Points(y.PointList));
    }

    [Fact]
    public void PackageRecordsOfThicknessDiameterLineAndProfileAreParsedInTurn()
    {
        Frame frame = new Frame().Package(4)
            .Entry(2, 0).B(0, 0, 30, 0).W(900, 0).W(38, 22)
            .Entry(4, 1).B(0, 0, 30, 0).W(900, 0).W(100, 38, 200, 22)
            .Entry(6, 2).B(0, 0, 30, 0).W(900, 0).W(99, 38, 22, 0, 100, 200)
            .Entry(6, 4).B(0, 0, 30, 0).W(900, 0).W(99, 38, 22, 0, 100, 200);

        DataTransfer.ConvertData(frame);

        Assert.Equal(new[] { "厚度测试", "直径测试", "单线测试", "剖面扫描" }, AllRecords().Select(r => r.ScanType));
        foreach (DataNormal record in AllRecords())
        {
            Assert.Equal(new object[] { "CDEF0005", "楼号:3 楼层:12", Date, "梁", 25, 30, 900 },
                new object[] { record.Name, record.Description, record.TestDate, record.Type, record.SetDiam, record.SetThick, record.FinalPosition });
        }
        Assert.Equal(new[] { "0 38 0 True", "1 22 0 False" }, Points(PublicData.listDataThick[0].PointList));
        Assert.Equal(new[] { "0 38 100 True", "1 22 200 False" }, Points(PublicData.listDataDiam[0].PointList));
        // Line and profile records leave index 0 out.
        Assert.Equal(new[] { "1 38 100 True", "2 22 200 False" }, Points(PublicData.listDataLine[0].PointList));
        Assert.Equal(new[] { "1 38 100 True", "2 22 200 False" }, Points(PublicData.listDataProfileC[0].PointList));
    }

    [Fact]
    public void PackageGridIsSplitIntoXAndYAtTheFirstZeroPair()
    {
        // Content, position pairs: index 0 is left out, index 2 is the separator. Y points are
        // judged against SetThickY 20.
        Frame frame = new Frame().Package(1)
            .Entry(10, 3).B(0, 0, 30, 20).W(900, 800).W(99, 99, 38, 100, 0, 0, 22, 300, 38, 400);

        DataTransfer.ConvertData(frame);

        DataGridC record = Assert.Single(PublicData.listDataGridC);
        Assert.Equal(new object[] { "网格扫描", 10, 20, 800, 2, 3 },
            new object[] { record.ScanType, record.SetDiamY, record.SetThickY, record.FinalPositionY, record.PointsCnt, record.PointsCntY });
        Assert.Equal(new[] { "1 38 100 True" }, Points(record.PointList));
        Assert.Equal(new[] { "1 22 300 True", "2 38 400 False" }, Points(record.PointListY));
    }

    [Fact]
    public void PackagePlaneRowsAreReadByWordCountAndSplitAtAreaIdPlusTwo()
    {
        // Area byte 2 (Area_Id 0): rows 0 and 1 are X rows. 11 words: the two header words and
        // three one-point rows of a count and a position, content pair. Y rows are judged against
        // SetThickY 20.
        Frame frame = new Frame().Package(1)
            .Entry(11, 5).B(2, 0, 30, 20).W(900, 800, 0, 450).W(1, 100, 38, 1, 200, 22, 1, 300, 22);

        DataTransfer.ConvertData(frame);

        DataPlane record = Assert.Single(PublicData.listDataPlane);
        Assert.Equal(new object[] { "平面测试", 0, 4, 20, 800 },
            new object[] { record.ScanType, record.Area_Id, record.RowsCnt, record.SetThickY, record.FinalPositionY });
        Assert.Equal(new[] { "0 450 0 38 100 True", "1 450 0 22 200 False" },
            record.PointsRowList.Select(r => $"{r.RowNum} {r.RowfinalPos} {Points(r.PointList).Single()}"));
        PointsRowImage y = Assert.Single(record.PointsRowListY);
        Assert.Equal(new[] { "2 450 0 22 300 True" }, new[] { $"{y.RowNum} {y.RowfinalPos} {Points(y.PointList).Single()}" });
    }
}
