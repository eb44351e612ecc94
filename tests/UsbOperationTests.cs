using System;
using System.IO;
using System.Text;
using System.Threading;
using libUsbContorl;
using Xunit;

namespace Tests
{
    [Collection("Printers")]
    public class UsbOperationTests
    {
        private readonly Printers printers;

        public UsbOperationTests(Printers printers)
        {
            this.printers = printers;
        }

        [Fact]
        public void FindListsOnlyPrinterInterfaces()
        {
            string comPort = Path.Combine(printers.Dir, "acpi#pnp0501#1#{86e0d1e0-8089-11d0-9ce4-08003e301f73}");
            File.WriteAllText(comPort, "");
            try
            {
                UsbOperation usb = new UsbOperation();
                Assert.True(usb.FindUSBPrinter());
                Assert.Equal(new[] { printers.UsbPath }, usb.mCurrentDevicePath);
                Assert.Equal(1, usb.USBPortCount);
            }
            finally
            {
                File.Delete(comPort);
            }
        }

        [Fact]
        public void SentBytesComeBackThroughReadParamUntilUnsubscribed()
        {
            UsbOperation usb = new UsbOperation();
            MemoryStream received = new MemoryStream();
            UsbOperation.ReadParamEventHandler handler = data => { lock (received) received.Write(data, 0, data.Length); };
            usb.ReadParam += handler;
            UsbOperation other = new UsbOperation();
            bool otherReceived = false;
            other.ReadParam += data => otherReceived = true;
            try
            {
                usb.FindUSBPrinter();
                Assert.True(usb.LinkUSB(0));
                byte[] hello = Encoding.ASCII.GetBytes("hello");
                Assert.True(usb.SendData2USB(hello, hello.Length));
                for (int i = 0; i < 100 && received.Length < hello.Length; i++) Thread.Sleep(50);
                lock (received) Assert.Equal(hello, received.ToArray());
                Assert.False(otherReceived);

                usb.ReadParam -= handler;
                Assert.True(usb.SendData2USB(hello, hello.Length));
                Thread.Sleep(500);
                lock (received) Assert.Equal(hello, received.ToArray());
            }
            finally
            {
                usb.CloseUSBPort();
            }
        }

        [Fact]
        public void OpensByPidAndVidOnlyWhenTheyMatch()
        {
            UsbOperation usb = new UsbOperation(false);
            usb.FindUSBPrinter();
            Assert.False(usb.LinkUSB(0x5721, 0x0483));
            Assert.True(usb.LinkUSB(0x5720, 0x0483));
            usb.CloseUSBPort();
        }

        [Fact]
        public void SendAfterCloseFails()
        {
            UsbOperation usb = new UsbOperation();
            Assert.True(usb.LinkUSB(printers.UsbPath));
            usb.CloseUSBPort();
            Assert.False(usb.USBState);
            Assert.False(usb.SendData2USB(new byte[] { 0x1b, 0x40 }, 2));
        }

        [Fact]
        public void CloseFromAReadParamHandlerReturns()
        {
            UsbOperation usb = new UsbOperation();
            ManualResetEvent closed = new ManualResetEvent(false);
            usb.ReadParam += data => { usb.CloseUSBPort(); closed.Set(); };
            Assert.True(usb.LinkUSB(printers.UsbPath));
            Assert.True(usb.SendData2USB(new byte[] { 0x10, 0x04, 0x01 }, 3));
            Assert.True(closed.WaitOne(5000));
            Assert.False(usb.USBState);
        }

        [Fact]
        public void LptSendReachesThePrinter()
        {
            UsbOperation usb = new UsbOperation();
            Assert.True(usb.LinkLPT("LPT1"));
            Assert.True(usb.SendData2LPT("LPT1", Encoding.ASCII.GetBytes("lpt")));
            string printed = printers.LptPath + ".out";
            for (int i = 0; i < 100 && !(File.Exists(printed) && File.ReadAllText(printed).Contains("lpt")); i++) Thread.Sleep(50);
            Assert.Contains("lpt", File.ReadAllText(printed));
            usb.CloseLptPort();
            Assert.False(usb.LptState);
            Assert.False(usb.SendData2LPT("LPT1", new byte[] { 0x0a }));
        }

        [Fact]
        public void EmptyPathAndIndexPastTheListDoNotOpen()
        {
            UsbOperation usb = new UsbOperation();
            Assert.False(usb.LinkUSB(""));
            usb.FindUSBPrinter();
            Assert.False(usb.LinkUSB(usb.USBPortCount));
        }
    }
}
