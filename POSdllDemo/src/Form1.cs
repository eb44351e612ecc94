using System;
using System.Text;
using System.Windows.Forms;
using libUsbContorl;

namespace POSdllDemo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// One instance drives both the USB and the LPT connection for this window.
        /// </summary>
        private UsbOperation usbOperation = new UsbOperation();

        public Form1()
        {
            InitializeComponent();
            // Subscribed before any port can be opened, because the reader thread drops data while
            // ReadParam has no subscriber.
            usbOperation.ReadParam += usbOperation_ReadParam;
        }

        private void buttonFind_Click(object sender, EventArgs e)
        {
            // Cleared first, so a failed search leaves SelectedIndex at -1 and Open USB then
            // reports that no printer is chosen.
            comboBoxUsb.Items.Clear();
            if (usbOperation.FindUSBPrinter())
            {
                // Items keep the order of mCurrentDevicePath, so SelectedIndex is the index
                // LinkUSB(int) expects.
                comboBoxUsb.Items.AddRange(usbOperation.mCurrentDevicePath.ToArray());
                comboBoxUsb.SelectedIndex = 0;
                labelStatus.Text = usbOperation.USBPortCount + " USB printer(s) found";
            }
            else
                labelStatus.Text = "No USB printer found";
        }

        private void buttonOpenUsb_Click(object sender, EventArgs e)
        {
            // LinkUSB(int) checks only the upper bound, so a negative index has to be stopped
            // here.
            if (comboBoxUsb.SelectedIndex < 0)
                labelStatus.Text = "No USB printer chosen";
            else if (usbOperation.LinkUSB(comboBoxUsb.SelectedIndex))
                labelStatus.Text = "USB printer opened";
            else
                labelStatus.Text = "Opening the USB printer failed";
        }

        private void buttonCloseUsb_Click(object sender, EventArgs e)
        {
            usbOperation.CloseUSBPort();
            labelStatus.Text = "USB port closed";
        }

        private void buttonOpenLpt_Click(object sender, EventArgs e)
        {
            if (usbOperation.LinkLPT(textBoxLpt.Text))
                labelStatus.Text = textBoxLpt.Text + " opened";
            else
                labelStatus.Text = "Opening " + textBoxLpt.Text + " failed";
        }

        private void buttonCloseLpt_Click(object sender, EventArgs e)
        {
            usbOperation.CloseLptPort();
            labelStatus.Text = "LPT port closed";
        }

        private void buttonSendUsb_Click(object sender, EventArgs e)
        {
            byte[] data = Encoding.Default.GetBytes(textBoxData.Text);
            if (usbOperation.SendData2USB(data, data.Length))
                labelStatus.Text = data.Length + " bytes sent to the USB printer";
            else
                labelStatus.Text = "Sending to the USB printer failed";
        }

        private void buttonSendLpt_Click(object sender, EventArgs e)
        {
            byte[] data = Encoding.Default.GetBytes(textBoxData.Text);
            if (usbOperation.SendData2LPT(textBoxLpt.Text, data))
                labelStatus.Text = data.Length + " bytes sent to " + textBoxLpt.Text;
            else
                labelStatus.Text = "Sending to " + textBoxLpt.Text + " failed";
        }

        // ReadParam comes on the reader thread, so the bytes are shown on the window's thread.
        private void usbOperation_ReadParam(byte[] sParam)
        {
            // BeginInvoke rather than Invoke, because CloseUSBPort on the window's thread waits
            // for the reader to exit, and a reader blocked in Invoke would never exit. Bytes 1B 40
            // become "1B-40", shown as "1B 40".
            BeginInvoke(new Action(() => textBoxReceived.AppendText(BitConverter.ToString(sParam).Replace('-', ' ') + Environment.NewLine)));
        }

        // The closed window closes both ports.
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            usbOperation.CloseUSBPort();
            usbOperation.CloseLptPort();
        }
    }
}
