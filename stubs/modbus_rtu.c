/* Stand-in for the module maker's Modbus RTU DLL and for the IO-Link module behind it,
 * neither of which can be had on these machines. Built with gcc into libmodbus_rtu.so,
 * which Mono loads for the DllImport in src/dll_import.cs. The module is a bank of 1024
 * 16-bit registers, all zero at start: holding-register writes store values, input-register
 * reads return what is stored. A request past the bank answers exception code 2 (illegal
 * data address) with 0 registers. Once bit 7 of register 398 (store config) is written, the
 * module clears it again, as it does when it has stored its configuration. A test can unplug
 * the module with modbus_rtu_stub_set_answering(0): requests then get no answer, 0 registers
 * and resp left as it was. */
#include <stdint.h>

#define BANK_SIZE 1024
#define STORE_CONFIG_REGISTER 398
#define STORE_CONFIG_FLAG 0x0080
#define ILLEGAL_DATA_ADDRESS 2

static int16_t bank[BANK_SIZE];
static int answering = 1;

void modbus_rtu_stub_set_answering(int answers)
{
    answering = answers;
}

static int outside_bank(int addr, int nb, unsigned char *resp)
{
    *resp = (addr < 0 || addr + nb > BANK_SIZE) ? ILLEGAL_DATA_ADDRESS : 0;
    return *resp != 0;
}

int modbus_read_input_registers(int slave, int addr, int nb, int16_t *dest, unsigned char *resp)
{
    if (!answering || outside_bank(addr, nb, resp))
        return 0;
    for (int i = 0; i < nb; i++)
        dest[i] = bank[addr + i];
    return nb;
}

int modbus_write_holding_registers(int slave, int addr, int nb, const int16_t *src, unsigned char *resp)
{
    if (!answering || outside_bank(addr, nb, resp))
        return 0;
    for (int i = 0; i < nb; i++)
        bank[addr + i] = src[i];
    if (addr <= STORE_CONFIG_REGISTER && STORE_CONFIG_REGISTER < addr + nb)
        bank[STORE_CONFIG_REGISTER] &= ~STORE_CONFIG_FLAG;
    return nb;
}
