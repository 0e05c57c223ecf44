/*
 * Builds the request that writes six coefficient values and ties it to its reply type. The
 * constructor tags it with CommandsIGen.SetCoeffs and appends the bytes of each value to Data.
 * CreateAnswer makes the driver decode the reply as Driver520IGenAnswerSetCoeffs.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
    public class Driver520IGenRequestSetCoeffs : Driver520Request
    {
      public Driver520IGenRequestSetCoeffs(UInt32 code1, UInt32 code2, float value1, float value2, float standard1, float standard2)
      {
        this.Code = new CommandCode(CommandsIGen.SetCoeffs);
        // The append order gives 24 bytes at offsets 0, 4, 8, 12, 16 and 20, which is the layout
        // Driver520IGenAnswerGetCoeffs reads.
        this.Data.AddRange(BitConverter.GetBytes(code1));
        this.Data.AddRange(BitConverter.GetBytes(code2));
        this.Data.AddRange(BitConverter.GetBytes(value1));
        this.Data.AddRange(BitConverter.GetBytes(value2));
        this.Data.AddRange(BitConverter.GetBytes(standard1));
        this.Data.AddRange(BitConverter.GetBytes(standard2));
      }

      internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
      {
        return new Driver520IGenAnswerSetCoeffs(driver, request, array, length);
      }
    }
}
