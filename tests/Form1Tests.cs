using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using POSdllDemo;
using Xunit;

namespace Tests
{
    [Collection("Printers")]
    public class Form1Tests
    {
        private readonly Printers printers;

        public Form1Tests(Printers printers)
        {
            this.printers = printers;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, false)[0];
        }

        private static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void RunsEachOperationFromTheWindow()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Click(form, "buttonFind");
                Assert.Equal(printers.UsbPath, Find<ComboBox>(form, "comboBoxUsb").SelectedItem);
                Click(form, "buttonOpenUsb");
                Find<TextBox>(form, "textBoxData").Text = "hello";
                Click(form, "buttonSendUsb");
                TextBox received = Find<TextBox>(form, "textBoxReceived");
                for (int i = 0; i < 100 && !received.Text.Contains("6C 6F"); i++) { Thread.Sleep(50); Application.DoEvents(); }
                Assert.Contains("68 65 6C 6C 6F", received.Text);

                Click(form, "buttonOpenLpt");
                Click(form, "buttonSendLpt");
                Assert.Equal("5 bytes sent to LPT1", Find<Label>(form, "labelStatus").Text);
                Click(form, "buttonCloseLpt");
                Click(form, "buttonCloseUsb");
                Click(form, "buttonSendUsb");
                Assert.Equal("Sending to the USB printer failed", Find<Label>(form, "labelStatus").Text);
                form.Close();
            }
        }

        [Fact]
        public void SaysWhenNothingIsThere()
        {
            string empty = Path.Combine(printers.Dir, "empty");
            Directory.CreateDirectory(empty);
            Environment.SetEnvironmentVariable("DEVICE_DIR", empty);
            try
            {
                using (Form1 form = new Form1())
                {
                    form.Show();
                    Label status = Find<Label>(form, "labelStatus");
                    Click(form, "buttonFind");
                    Assert.Equal("No USB printer found", status.Text);
                    Click(form, "buttonOpenUsb");
                    Assert.Equal("No USB printer chosen", status.Text);
                    Click(form, "buttonOpenLpt");
                    Assert.Equal("Opening LPT1 failed", status.Text);
                    Click(form, "buttonSendLpt");
                    Assert.Equal("Sending to LPT1 failed", status.Text);
                    form.Close();
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_DIR", printers.Dir);
            }
        }
    }
}
