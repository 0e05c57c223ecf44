/*
 * Turns a two-byte HART response status into Russian text. The high byte of StatusCode is read as
 * communication-error flags when its top bit is set, and otherwise as a command response code. The
 * low byte is read as device status flags. StatusCode has a private getter, so these three strings
 * are the only way callers can read it.
 */
namespace ServiceApplication.Hart
{
    /// <summary>
    /// Класс описывает информацию из ответа HART устройства, содержащуюся в статусных битах
    /// </summary>
    public class HartAnswerStatus
    {
        public HartAnswerStatus(){ StatusCode = 0; }
        public HartAnswerStatus(int statusCode){ StatusCode = statusCode; }
        public int StatusCode { private get; set; }

        public string DataTransmitError
        {
            get
            {                
                string ret = "Ошибки передачи данных: ";                
                // The byte cast keeps bits 8 to 15 only. For example, StatusCode 0xC840 gives
                // 0xC8, whose top bit marks a communication error, so the 0x40 parity flag and the
                // 0x08 checksum flag are both listed.
                byte val = (byte)(StatusCode >> 8);
                if ((val & 0x80) == 0x80)
                {
                    if ( (val & 0x40) == 0x40) ret += "Ошибка четности. ";
                    if ((val & 0x20) == 0x20) ret += "Ошибка переполнения буфера приемника. ";
                    if ((val & 0x10) == 0x10) ret += "Ошибка формирования фрейма. ";
                    if ((val & 0x08) == 0x08) ret += "Ошибка контрольной суммы. ";
                    if ((val & 0x04) == 0x04) ret += "Зарезерировання ошибка. ";
                    if ((val & 0x02) == 0x02) ret += "Длина команды больше размера буфера приемника. ";
                    if ((val & 0x01) == 0x01) ret += "Неизвестная ошибка. ";
                }
                else ret+= "Нет.";

                return ret;
            }
        }
        public string CommandError 
        { 
            get
            {
                string ret = string.Empty;
                byte val = (byte)(StatusCode >> 8);
                // A code with the top bit set belongs to DataTransmitError, so it reports no
                // command error here. Code 1 and unlisted values such as 17 fall through to the
                // unknown-error text. For example, 0x0840 yields 8, which lands in the 8 to 15
                // range.
                if (val != 0 && (val & 0x80) == 0)
                {
                    if (val == 2) ret = "Неверный выбор.";
                    else if (val == 3) ret = "Переданный параметр слишком велик.";
                    else if (val == 4) ret = "Переданный параметр слишком мал.";
                    else if (val == 5) ret = "Получено слишком мало байт данных.";
                    else if (val == 6) ret = "Ошибка команды, специфической для датчика.";
                    else if (val == 7) ret = "Защита от записи.";
                    else if (val > 7 && val < 16) ret = "Ошибки, характерные для команд.";
                    else if (val == 16) ret = "Доступ ограничен.";
                    else if (val == 32) ret = "Устройство занято.";
                    else if (val == 64) ret = "Команда не задействована.";
                    else ret = "Неизвестная ошибка.";
                }
                else ret = "Нет.";
                                
                return "Ошибки команд: " + ret;
            } 
        }
        
        public string DeviceStatus 
        { 
            get
            {                
                string ret = "Статус прибора: ";
                byte val = (byte)(StatusCode & 0xFF);
                // When bit 0x80 is set, the other device flags are not reported, so 0xC0 yields
                // only the malfunction text even though 0x40 is set. A zero byte leaves only the
                // prefix.
                if ((val & 0x80) == 0x80) ret += "Неисправность.";
                else
                { 
                    if ((val & 0x40) == 0x40) ret += "Изменена конфигурация. ";
                    if ((val & 0x20) == 0x20) ret += "Холодный старт. ";
                    if ((val & 0x10) == 0x10) ret += "Статусная информация доступна через команду #48. ";
                    if ((val & 0x08) == 0x08) ret += "Фиксирован выходной ток. ";
                    if ((val & 0x04) == 0x04) ret += "Насыщение аналогового выходного сигнала первичной переменной. ";
                    if ((val & 0x02) == 0x02) ret += "Непервичная переменная вышла за границы. ";
                    if ((val & 0x01) == 0x01) ret += "Первичная переменная вышла за границы. ";                    
                }
                return ret;
            } 
        }
    }
}
