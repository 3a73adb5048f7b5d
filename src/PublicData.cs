/*
 * Holds the program-wide state: two byte buffers and one list of parsed records per record kind.
 * The fields are mutable public statics, so every form reads and writes the same instances, and
 * their contents last until something clears them.
 */
using System;
using System.Collections.Generic;

namespace 钢筋检测分析软件
{
    /// <summary>
    /// Data shared between the forms: the bytes of the last transfer and the records parsed from
    /// them, one list per record kind.
    /// </summary>
    public static class PublicData
    {
        public static List<Byte> listByteData = new List<Byte>();
        /// <summary>
        /// The raw-tab test expects this list to equal the whole reply, including its 0x88 0xA0
        /// header.
        /// </summary>
        public static List<Byte> listByteHex = new List<Byte>();

        public static List<DataNormal> listDataNormal = new List<DataNormal>();
        public static List<DataJGJ> listDataJGJ = new List<DataJGJ>();
        public static List<DataGrid> listDataGrid = new List<DataGrid>();
        public static List<DataProfile> listDataProfile = new List<DataProfile>();
        public static List<DataSignal> listDataSignal = new List<DataSignal>();
        public static List<DataImage> listDataImage = new List<DataImage>();
        public static List<DataThick> listDataThick = new List<DataThick>();
        public static List<DataDiam> listDataDiam = new List<DataDiam>();
        public static List<DataLine> listDataLine = new List<DataLine>();
        public static List<DataGridC> listDataGridC = new List<DataGridC>();
        public static List<DataProfileC> listDataProfileC = new List<DataProfileC>();
        public static List<DataPlane> listDataPlane = new List<DataPlane>();
    }
}
