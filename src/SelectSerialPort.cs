/*
 * Lets the user pick one port. The caller fills the list with GetSerialPortNameTocmbBox, shows the
 * form modally and, on OK, reads the chosen name from SerialPortStrs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace 钢筋检测分析软件
{
    /// <summary>
    /// 发现多台仪器时，由用户选择要连接的串口。
    /// </summary>
    public partial class SelectSerialPort : Form
    {
        public string SerialPortStrs;

        public SelectSerialPort()
        {
            InitializeComponent();
        }

        public void GetSerialPortNameTocmbBox(List<String> serialPortList)
        {
            cmbSerialPort.Items.Clear();
            cmbSerialPort.Items.AddRange(serialPortList.ToArray());
            if (cmbSerialPort.Items.Count > 0)
            {
                // Preselecting the first entry means that OK alone returns a name; an empty list
                // leaves nothing selected.
                cmbSerialPort.SelectedIndex = 0;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            SerialPortStrs = cmbSerialPort.Text;
            this.DialogResult = DialogResult.OK;
        }
    }
}
