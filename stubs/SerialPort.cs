// Stand-in for the USB serial line to the scanner, compiled when not building on Windows: Mono's
// System.IO.Ports.SerialPort throws on ReceivedBytesThreshold, never raises DataReceived and can't
// open a pseudo-terminal. Inside namespace 钢筋检测分析软件 C# prefers this class to
// System.IO.Ports.SerialPort. PortName is "host:port" of a TCP connection on this machine (see
// stubs/instrument.py); the line settings are kept but mean nothing to TCP. While the port is
// open, a background thread raises DataReceived whenever at least ReceivedBytesThreshold bytes
// wait, as Windows does on a thread of its own.
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace 钢筋检测分析软件
{
    public class SerialPort
    {
        private TcpClient client;

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public int ReceivedBytesThreshold { get; set; } = 1;
        public int ReadTimeout { get; set; }
        public Encoding Encoding { get; set; } = Encoding.ASCII;

        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen
        {
            get { return client != null; }
        }

        public int BytesToRead
        {
            get { return Connection.Available; }
        }

        private TcpClient Connection
        {
            get
            {
                if (client == null)
                {
                    throw new InvalidOperationException("The port is closed.");
                }
                return client;
            }
        }

        public void Open()
        {
            int colon = PortName.LastIndexOf(':');
            client = new TcpClient(PortName.Substring(0, colon), int.Parse(PortName.Substring(colon + 1)));
            client.ReceiveTimeout = ReadTimeout;
            new Thread(RaiseDataReceived) { IsBackground = true }.Start(client);
        }

        public void Close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return Connection.GetStream().Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            Connection.GetStream().Write(buffer, offset, count);
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.GetBytes(text);
            Write(bytes, 0, bytes.Length);
        }

        private void RaiseDataReceived(object connection)
        {
            // SerialDataReceivedEventArgs has only an internal constructor.
            SerialDataReceivedEventArgs args = (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
            Socket socket = ((TcpClient)connection).Client;
            try
            {
                while (client == connection)
                {
                    SerialDataReceivedEventHandler handler = DataReceived;
                    if (handler != null && socket.Available >= ReceivedBytesThreshold)
                    {
                        handler(this, args);
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // Closed while waiting.
            }
        }
    }
}
