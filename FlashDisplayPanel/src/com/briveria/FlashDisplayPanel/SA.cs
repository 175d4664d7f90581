using System;
using System.Runtime.InteropServices;

namespace com.briveria.FlashDisplayPanel
{
    class SA
    {
#if WIN64
	private const string SA_LIBRARY_PATH = "SAWrapper.dll"; 
#else
        private const string SA_LIBRARY_PATH = "SAWrapper.dll"; 
#endif
        [DllImport(SA_LIBRARY_PATH)]
        private static extern int SAOpenWithWchar(IntPtr _name, ref IntPtr fd);

        [DllImport(SA_LIBRARY_PATH)]
        private static extern int SARead(IntPtr pBuf, uint nCount, ref uint lpNumberOfBytesRead, IntPtr context);

        [DllImport(SA_LIBRARY_PATH)]
        private static extern int SAClose(IntPtr fd);

        //gets the file size
        [DllImport(SA_LIBRARY_PATH)]
        private static extern Int64 SAGetLength();

        /// <summary>
        /// 開啟Flash檔案
        /// </summary>
        /// <param name="filepath">檔案路徑名稱</param>
        /// <returns></returns>
        public static byte[] GetSAFileAllBytes(string filepath)
        {
            IntPtr fp = Marshal.StringToBSTR(@filepath);
            IntPtr fd = IntPtr.Zero;

            SA.SAOpenWithWchar(fp, ref fd);
            Marshal.FreeBSTR(fp);


            int length = Convert.ToInt32(SA.SAGetLength());

            if (length == 0)
            {
                if (fd != IntPtr.Zero)
                    SA.SAClose(fd);
                return null;
            }

            uint readLen = 0;

            byte[] input_buf = new byte[length];
            IntPtr pbuf;

            if (fd == IntPtr.Zero)
                return null;

            unsafe
            {
                fixed (byte* readBuft = input_buf)
                {
                    pbuf = new IntPtr(readBuft);
                    SA.SARead(pbuf, Convert.ToUInt32(length), ref readLen, fd);
                }
            }

            SA.SAClose(fd);

            // A failed or short read gives no content rather than a zero-padded buffer.
            if (readLen != length)
                return null;

            return input_buf;
        }

        

        /// <summary>
        /// 定義錯誤代碼
        /// </summary>
        public enum ERRORS
        {
            normal = 0,
            need_verify_pin = 1,
            verify_date_time_failed = 2,
            no_permission = 4,
            illegal_network = 8,
            connection_time_out = 16,
            calculate_padding_fail = 32,
            database_error = 64,
            overLimitation = 128
        }
    }
}
