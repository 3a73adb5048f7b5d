using System.Windows.Forms;

namespace 钢筋检测分析软件
{
    public class RebarForm : Form
    {
        /// <summary>
        /// 保护层厚度偏差是否合格（GB 50204-2015 表 E.0.4，含边界）：
        /// 梁 -7mm ~ +10mm，板 -5mm ~ +8mm，柱按梁判定。
        /// </summary>
        /// <param name="type">构件类型：板、梁、柱</param>
        /// <param name="deviation">实测厚度与设定厚度之差(mm)</param>
        public static bool IsOrNotQualified(string type, int deviation)
        {
            if (type == "板")
            {
                return deviation >= -5 && deviation <= 8;
            }
            return deviation >= -7 && deviation <= 10;
        }
    }
}
