/*
 * Binds two native entry points in SAWrapper.dll and lists their result codes.
 */
using System;
using System.Runtime.InteropServices;

namespace com.briveria.EpubDisplayPanel
{
    class SA
    {
        private const String SA_LIBRARY_PATH = "SAWrapper.dll";

        /// <summary>
        /// Both arguments are raw IntPtr, so the caller must prepare the unmanaged path and data
        /// memory itself and keep it valid during the call.
        /// </summary>
        [DllImport(SA_LIBRARY_PATH)]
        public static extern int SAInitEPUB(IntPtr filepath, IntPtr data, int length);

        [DllImport(SA_LIBRARY_PATH)]
        public static extern int SACloseEPUB();

        /// <summary>
        /// Apart from normal (0), each code is a distinct power of two, so several can be combined
        /// in one value.
        /// </summary>
        public enum ERRORS
        {
            normal = 0x00, //正常
            need_verify_pin = 0x01, //pin密碼需要驗證
            verify_date_time_failed = 0x02, //校正日期、時間錯誤

            no_permission = 0x04,
            illegal_network = 0x08,
            connection_time_out = 0x10,
            calculate_padding_fail = 0x20,
            database_error = 0x40,
            overLimitation = 0x80//超過同時開檔數的上限
        }

       

    }
}
