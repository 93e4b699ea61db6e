using System.Runtime.InteropServices;

namespace IOLModuleConfigurator
{
    /// <summary>
    /// The calls into the module's Modbus RTU DLL. Each returns the number of registers read or
    /// written, 0 when the slave does not answer, and sets resp to the Modbus exception code, 0
    /// when there is none.
    /// </summary>
    static class dll_import
    {
        private const string ModbusDll = "modbus_rtu";

        [DllImport(ModbusDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern int modbus_read_input_registers(int slave, int addr, int nb, short[] dest, ref byte resp);

        [DllImport(ModbusDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern int modbus_write_holding_registers(int slave, int addr, int nb, short[] src, ref byte resp);
    }
}
