using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;

namespace libUsbContorl
{
    public class UsbOperation
    {
        [DllImport("CfgMgr32.dll", CharSet = CharSet.Unicode)]  //调用外部DLL,查询机子设备接口
        private static extern uint CM_Get_Device_Interface_List(ref Guid interfaceClassGuid, string deviceID, char[] buffer, uint bufferLength, uint flags);

        [DllImport("CfgMgr32.dll", CharSet = CharSet.Unicode)] //调用外部DLL,查询机子设备接口列表可见大小
        private static extern uint CM_Get_Device_Interface_List_Size(out uint size, ref Guid interfaceClassGuid, string deviceID, uint flags);

       

        private Thread ReadDataThread;

        public delegate void ReadParamEventHandler(byte[] sParam);//定义委托事件
        /// <summary>
        /// Each instance keeps its own subscribers, so data goes only to those of the instance
        /// that read it.
        /// </summary>
        private ReadParamEventHandler OnReadParamEvent;

        public event ReadParamEventHandler ReadParam  //定义事件对象
        {
            // Subscribers are added and removed by the same value, so the remove matches.
            add { OnReadParamEvent += value; }
            remove { if (OnReadParamEvent != null) OnReadParamEvent -= value; }
        }

        private static Mutex mutex;//声明全局Mutex对象
        /// <summary>
        /// The Mutex is created already owned; createdReader is true only for the first creator of
        /// the named mutex "UsbOperationLock" on the machine.
        /// </summary>
        private static bool CanReaderCreate()
        {
            bool createdReader;
            mutex = new Mutex(true, "UsbOperationLock", out createdReader);

            return createdReader;
        }

        private static Guid GUID_DEVINTERFACE_DISK = 
            new Guid(0x53f56307, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for cdroms
        private static Guid GUID_DEVINTERFACE_CDROM = 
            new Guid(0x53f56308, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for partitions
        private static Guid GUID_DEVINTERFACE_PARTITION = 
            new Guid(0x53f5630a, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for tapes
        private static Guid GUID_DEVINTERFACE_TAPE = 
            new Guid(0x53f5630b, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for write once disks
        private static Guid GUID_DEVINTERFACE_WRITEONCEDISK = 
            new Guid(0x53f5630c, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for volumes
        private static Guid GUID_DEVINTERFACE_VOLUME = new Guid(0x53f5630d, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for medium changers
        private static Guid GUID_DEVINTERFACE_MEDIUMCHANGER = 
            new Guid(0x53f56310, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for floppy devices
        private static Guid GUID_DEVINTERFACE_FLOPPY = 
            new Guid(0x53f56311, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);
 
        //device interface class guid for CD changer devices
        private static Guid GUID_DEVINTERFACE_CDCHANGER = 
            new Guid(0x53f56312, 0xb6bf, 0x11d0, 0x94, 0xf2, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for storage port (HBA) devices
        private static Guid GUID_DEVINTERFACE_STORAGEPORT = 
            new Guid(0x2accfe60, 0xc130, 0x11d2, 0xb0, 0x82, 0x00, 0xa0, 0xc9, 0x1e, 0xfb, 0x8b);

        //device interface class guid for the vm virtual luns
        private static Guid GUID_DEVINTERFACE_VMLUN = 
            new Guid(0x6f416619, 0x9f29, 0x42a5, 0xb2, 0x0b, 0x37, 0xe2, 0x19, 0xca, 0x02, 0xb0);

        //device interface class guid for the enclosures
        private static Guid GUID_DEVINTERFACE_SES = 
            new Guid(0x1790c9ec, 0x47d5, 0x4df3, 0xb5, 0xaf, 0x9a, 0xdf, 0x3c, 0xf2, 0x3e, 0x48);

        //device interface class for StorageDevicePredictFailureDPS
        private static Guid WDI_STORAGE_PREDICT_FAILURE_DPS_GUID = 
            new Guid(0xe9f2d03a, 0x747c, 0x41c2, 0xbb, 0x9a, 0x02, 0xc6, 0x2b, 0x6d, 0x5f, 0xcb);

        //friendly interface class for GUID_DEVINTERFACE_HIDDEN_VOLUME
        private static Guid GUID_DEVINTERFACE_HIDDEN_VOLUME = 
            new Guid(0x7f108a28, 0x9833, 0x4b3b, 0xb7, 0x80, 0x2c, 0x6b, 0x5f, 0xa5, 0xc0, 0x62);
 
        //////////////串口（COM口）设备接口泪类/////////////////
        private static Guid GUID_DEVINTERFACE_COMPORT = new Guid(0x86e0d1e0, 0x8089, 0x11d0, 0x9c, 0xe4, 0x08, 0x00, 0x3e, 0x30, 0x1f, 0x73);

        private static Guid GUID_DEVINTERFACE_SERENUM_BUS_ENUMERATOR = 
            new Guid(0x4D36E978, 0xE325, 0x11CE, 0xBF, 0xC1, 0x08, 0x00, 0x2B, 0xE1, 0x03, 0x18);
        //串行枚举器(Serenum)定义的设备上声明。它指定了可用的COM串口的关于总线的枚举信息。
        private static Guid GUID_DEVINTERFACE_SERENUM_USB_BUS_DEVICES = new Guid("36fc9e60-c465-11cf-8056-444553540000");

        private static Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED"); //USB设备接口类
        private static Guid GUID_DEVINTERFACE_USB_HUB = new Guid("F18A0E88-C30C-11D0-8815-00A0C906BED8");    //USB集线器接口类

        //////////////并行口（LPT）设备接口类////////////////////
        private static Guid GUID_DEVINTERFACE_PARALLEL = new Guid("97F76EF0-F883-11D0-AF1F-0000F800845C");

        private static Guid GUID_DEVINTERFACE_USBPRINT = new Guid("28d78fad-5a12-11d1-ae5b-0000f803a8c2");    //USB接口的打印机接口类

        //注册表中根项常量定义
        internal static readonly IntPtr HKEY_CLASSES_ROOT = new IntPtr(unchecked((int)0x80000000));
        internal static readonly IntPtr HKEY_CURRENT_USER = new IntPtr(unchecked((int)0x80000001));
        internal static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));
        internal static readonly IntPtr HKEY_USERS = new IntPtr(unchecked((int)0x80000003));
        internal static readonly IntPtr HKEY_PERFORMANCE_DATA = new IntPtr(unchecked((int)0x80000004));
        internal static readonly IntPtr HKEY_CURRENT_CONFIG = new IntPtr(unchecked((int)0x80000005));
        internal static readonly IntPtr HKEY_DYN_DATA = new IntPtr(unchecked((int)0x80000006));

        /// <summary>
        /// USB句柄
        /// </summary>
        public IntPtr UsbHandle
        {
            get
            {
                return usbHandle;
            }
            set
            {
                usbHandle = value;
            }
        }

        /// <summary>
        /// 当前USB端口数量
        /// </summary>
        public int USBPortCount
        {
            get
            {
                return mCurrentDevicePath.Count;
            }
        }

        /// <summary>
        /// LPT端口连接状态
        /// </summary>
        public bool LptState
        {
            get
            {
                return LptPortCrtl.ConnectStatus;
            }
            set
            {
                LptPortCrtl.ConnectStatus = value;
            }
        }

        /// <summary>
        /// USB端口连接状态
        /// </summary>
        public bool USBState
        {
            get
            {
                return USBPortCrtl.ConnectStatus;
            }
            set
            {
                USBPortCrtl.ConnectStatus = value;
            }
        }

        public List<string>mCurrentDevicePath=new List<string>();
        private List<string> DevicePathList = new List<string>();

        private Usbkernel32 USBPortCrtl = new Usbkernel32();
        private Usbkernel32 LptPortCrtl = new Usbkernel32();

        public bool bAutoReadThread = true;

        /// <summary>
        /// SendPackageLenght is stored but never read; sends use the length passed by the caller.
        /// </summary>
        public int SendPackageLenght=64;//发送buf的长度
        public int RevPackageLenght=64;//接收buf的长度

        public UsbOperation()
        {
 
        }
        public UsbOperation(bool autoread)
        {
            bAutoReadThread = autoread;
        }
         public UsbOperation(int SendPackageLen, int RevPackageLen)
        {
            SendPackageLenght = SendPackageLen;
            RevPackageLenght = RevPackageLen;
        }

        /// <summary>
        /// 开始读取数据
        /// </summary>
        private bool BeginRead()
        {
            if (USBState)
            {
                //新建一个线程来读取数据,并设置为后台
                ReadDataThread = new Thread(Read);
                ReadDataThread.IsBackground = true;
                ReadDataThread.Start();
                return true;
            }
            return false;
        }
        private IntPtr usbHandle;
        
        /// <summary>
        /// 持续Usb读取
        /// </summary>
        private void Read()
        {
            // The first read waits 100 ms so the adapter has time to reply.
            Thread.Sleep(100);//等是100ms，适配器回复数据
         
            while (USBState)
            {
                // A 1 ms sleep on every pass keeps the loop from spinning a full core when reads
                // return at once.
                Thread.Sleep(1);//释放当前线程

                if (USBState)//打开端口正常
                {
                    try
                    {
                        byte[]ReadData=new byte[0];
                        // ReadDataFmUSB returns true for any non-null array, so an empty array can
                        // still reach subscribers.
                        if (ReadDataFmUSB(ref ReadData))//读取数据，判断是否正确
                        {
                            // With no subscriber the field is null, the call throws, and the catch
                            // below swallows the exception, so the data is dropped.
                            OnReadParamEvent(ReadData);//将读取到的数据通知订阅者
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #region USB

        /// <summary>
        /// 枚举USB设备的路径
        /// </summary>
        /// <param name="m_guid">设备接口类GUID</param>
        private void EnumDevPath(Guid m_guid)
        {
            uint num = 0;
            uint result= CM_Get_Device_Interface_List_Size(out num, ref m_guid, null, 0);
            // A non-zero result or a size of 0 leaves DevicePathList as it was; FindUSBPrinter
            // clears it beforehand, so the list ends empty.
            if ((result == 0) && (num > 0))
            {
                char[] chArray = new char[num];
                result = CM_Get_Device_Interface_List(ref m_guid, null, chArray, (uint)chArray.Length, 0);
                if (result == 0)
                {
                    // The buffer holds NUL-separated paths followed by an extra NUL. Splitting on
                    // '\0' leaves empty entries, which the check below drops.
                    // For "A\0B\0\0" the split gives "A", "B", "", "", and only A and B are kept.
                    string[] strArray = new string(chArray).Split('\0');
                    DevicePathList = new List<string>();
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        if (strArray[i] != "")
                            DevicePathList.Add(strArray[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 查找USB打印口路径
        /// </summary>
        /// <returns>true或者false; 如果找到则mCurrentDevicePath会有设备路径信息。</returns>
        public bool FindUSBPrinter()
        {
            DevicePathList.Clear();
            mCurrentDevicePath.Clear();
            EnumDevPath(GUID_DEVINTERFACE_USBPRINT);//先搜索USB打印口
            // mCurrentDevicePath now points to the same list object as DevicePathList, not a copy.
            // The next EnumDevPath replaces DevicePathList with a new list, so the two separate
            // again.
            mCurrentDevicePath = DevicePathList;
            if(mCurrentDevicePath.Count>0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 打开指定设备路径的USB设备
        /// </summary>
        /// <param name="USBPort">USB设备路径</param>
        public bool LinkUSB(string USBPort) //连接USB端口
        {
            //检查USB端口是否存在
            if (USBPort == null||USBPort=="")
            {
                USBState = false;
                return USBState;
            }
            // Any earlier connection and its reader thread are shut down first, so a second
            // LinkUSB never leaves two readers on the port.
            CloseUSBPort();
            USBPortCrtl.Open(USBPort);
            // BeginRead starts the reader only when USBState is already true, so it relies on Open
            // having set ConnectStatus on USBPortCrtl.
            if (bAutoReadThread) BeginRead();//开启线程读取数据

            // USBState wraps USBPortCrtl.ConnectStatus, so this reads the flag back into itself;
            // the value returned is whatever Open left in ConnectStatus.
            USBState = USBPortCrtl.ConnectStatus;
            return USBState;
        }

        /// <summary>
        /// 打开USB端口
        /// </summary>
        /// <param name="USBPort">USB端口序号</param>
        public bool LinkUSB(int USBPort) //连接USB端口
        {
            //检查USB端口是否存在
            if (USBPort >= mCurrentDevicePath.Count)
            {
                USBState = false;
                return USBState;
            }
            LinkUSB(mCurrentDevicePath[USBPort]);
            USBState = USBPortCrtl.ConnectStatus;
            return USBState;
        }
        
        /// <summary>
        /// 使用指定的产品ID和厂商ID打开一个USB设备
        /// </summary>
        /// <param name="PID">产品ID</param>
        /// <param name="VID">厂商ID</param>
        /// <returns>true或者false</returns>
        public bool LinkUSB(int  PID, int VID)//连接USB端口
        {
            //寻找厂商ID和产品ID
            string tmpvidstring = String.Format("vid_{0:x4}&pid_{1:x4}", VID, PID);
           
            CloseUSBPort();
            // Every matching path is opened in turn, and each LinkUSB closes the one before, so
            // the last matching path in the list stays open. mCurrentDevicePath must be filled by
            // FindUSBPrinter first, or nothing matches.
            foreach (string tmppath in mCurrentDevicePath)
            {
                if (tmppath.ToLower().Contains(tmpvidstring.ToLower()))
                {
                    LinkUSB(tmppath);
                }
            }
            USBState = USBPortCrtl.ConnectStatus;
            return USBState;
        }
        #endregion
        #region LPT
        /// <summary>
        /// 打开LPT端口
        /// </summary>
        /// <param name="strPort">LPT设备名称比如"LPT1"</param>
        /// <returns>true或者false</returns>
        public bool LinkLPT(string strPort)
        {
            // A null string passes this check and is handed to Open.
            if (strPort != "")
            {
                if (LptPortCrtl.Open(strPort))
                {
                    LptState = true;
                    return true;
                }
                else
                {
                    LptState = false;
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region
        /// <summary>
        /// 向USB设备发送数据
        /// </summary>
        /// <param name="Senddata">待发送的数据</param>
        /// <param name="Sendlength">发送长度</param>
        /// <returns>true或者false</returns>
        public bool SendData2USB(byte[] Senddata, int Sendlength)//向USB端口发送数据
        {
            int realWrite;
            if (USBState)
            {
                realWrite = 0;
                //发送数据，如果发送成功，则返回true,否则返回false
                if (USBPortCrtl.DataWrite(Senddata, (uint)Sendlength, ref realWrite))
                {
                    // A short write counts as failure even though some bytes were sent.
                    if (realWrite == Sendlength)
                        return true;
                    else
                    {
                        return false;
                    }
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// 同步USB方式读取
        /// </summary>
        /// <param name="Readata">读取回复数据</param>
        /// <returns>true成功，false失败</returns>
        private bool ReadDataFmUSB(ref byte[] Readata)
        {
            try
            {
                Readata = new byte[0];
                if (USBState)
                {
                    // Asks for RevPackageLenght bytes per read; the constructor default is 64.
                    Readata = USBPortCrtl.CT_ReadFile(RevPackageLenght);//返回字节数组
                    if (Readata != null)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 

        /// <summary>
        /// 向LPT端口发送数据
        /// </summary>
        /// <param name="LptPort">LPT端口名称比如"LPT1"</param>
        /// <param name="Senddata">需要发送的数据</param>
        /// <returns>true或者false</returns>
        public bool SendData2LPT(string LptPort, byte[] Senddata)
        {
            int SendedLen;
            if (LptState)
            {
                SendedLen = 0;
                // The LptPort argument is not used; the write always goes to the port opened by
                // LinkLPT.
                if (LptPortCrtl.DataWrite(Senddata, (uint)Senddata.Length, ref SendedLen))
                {
                    if (SendedLen == Senddata.Length)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }
        #endregion

        #region

        /// <summary>
        /// 关闭LPT
        /// </summary>
        public void CloseLptPort()
        {
            LptPortCrtl.Close();
            LptState = false;
        }

        /// <summary>
        /// 关闭USB端口
        /// </summary>
        public bool CloseUSBPort()
        {
            // USBState is cleared before the wait because Read loops only while USBState is true;
            // setting it first is what lets the reader thread leave its loop, so the IsAlive wait
            // below can finish. A ReadParam subscriber closing from the reader thread itself skips
            // the wait, as that thread leaves its loop once the subscriber returns.
            USBState = false;
            if(ReadDataThread!=null&&ReadDataThread!=Thread.CurrentThread)
                while (ReadDataThread.IsAlive){ Thread.Sleep(10);}//等待线程是否退出
            // The extra pause comes after the wait and before the handle is closed,
            // giving a read in progress time to return before Close.
            Thread.Sleep(50);
            USBPortCrtl.Close();

            return USBState;
        }
        #endregion
        
    }




}
