using System;
using MccDaq;
using System.Windows.Forms;

namespace GarreZo.Readers
{
	/// <summary>
	/// The PCI-DAS08 is an Analog to Digital Converter and Digital I/O card that fits into a 
	/// slot on the motherboard of the personal computer.
	/// </summary>
	public class PciDas08 : IAdcCard
	{
		/// <summary>
		/// This is the MccBoard object to work with the PCI-DAS08 card
		/// </summary>
		private MccBoard pBoard;

		/// <summary>
		/// Initializes the class by finding the MccBoard object for the PCI-DAS08 card.
		/// </summary>
        public PciDas08()
		{
			try
			{
				// With DontStop, failed library calls return error information instead of halting
				// the program.
				MccService.ErrHandling(ErrorReporting.DontPrint, ErrorHandling.DontStop);

                //find the appropiate card
                int BoardNumber;
                int BoardType;

                // Board numbers 0-99 are probed and the first whose type is nonzero and whose name
                // contains "PCI-DAS08" is kept. If none matches, the process exits with code 1.
                for (BoardNumber=0; BoardNumber<100; BoardNumber++)
                {
                    pBoard = new MccBoard(BoardNumber);
                    pBoard.BoardConfig.GetBoardType(out BoardType);

                    if ((BoardType != 0) && (pBoard.BoardName.Contains("PCI-DAS08")))
                    {
                        //found the appropriate card
                        return;
                    }
                }

                MessageBox.Show("PCI-DAS08 card not found.  Please make sure the board is installed and then run InstaCal so the driver registers the board. Close InstaCal before running this program again.", "Check Board");
                Environment.Exit(1);
			}
			catch (Exception exc)
			{
				MessageBox.Show("Error occurred when trying to initialize the PCI-DAS08 card: " + exc.Message);
                // The original exception is rethrown after the message so the caller still sees
                // it.
                throw;
			}
		}

		/// <summary>
		/// This method is called as part of the process to destroying the instance of this class to release
		/// the resource back to the operating system.  Each of bits 0-3 is set.
		/// </summary>
		public void Dispose()
		{
			// Driving bits 0-3 low leaves those outputs in their off state.
			setBit(0);
			setBit(1);
			setBit(2);
			setBit(3);
		}
		
		/// <summary>
		/// Sets the selected bit so devices like LEDs don't light.
		/// </summary>
		/// <param name="bit"></param>
		public void setBit(int bit)
		{
			// The names follow the device state, not the line level: "set" means off and drives
			// Low; "clear" means on and drives High.
			pBoard.DBitOut(DigitalPortType.AuxPort, bit, DigitalLogicState.Low);
		}

		/// <summary>
		/// Clears the selected bit so current flows thorough inputs like LEDs and makes 
		/// them light.
		/// </summary>
		/// <param name="bit"></param>
		public void clearBit(int bit)
		{
			pBoard.DBitOut(DigitalPortType.AuxPort, bit, DigitalLogicState.High);
		}

		/// <summary>
		/// Obtain the state of the selected bit (true when the input reads LOW).
		/// </summary>
		/// <param name="bit"></param>
		/// <returns></returns>
		public bool getBit(int bit)
		{
			DigitalLogicState drval;
			pBoard.DBitIn(DigitalPortType.AuxPort, bit, out drval);
			// Inverted likewise: a LOW input reads as true.
			if (drval == DigitalLogicState.Low)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Obtain the analog value for the selected channel.
		/// </summary>
		/// <param name="channel"></param>
		/// <returns></returns>
		public int getAnalog(int channel)
		{
			int drval;
			// Returns the raw count; callers convert it themselves, e.g. count / 409.5 - 5.
			pBoard.AIn32(channel, Range.Bip5Volts, out drval, 0);
			return drval;
		}

		/// <summary>
		/// Returns true if the analog value returned is less than the fixed value supplied below.
		/// </summary>
		/// <param name="channel"></param>
		/// <returns></returns>
		public bool getAnalogAsBoolean(int channel)
		{
			int drval;
			// The threshold is in raw counts. With the readers' conversion, 3000 is about 2.33 V.
			int TooHigh = 3000;
			pBoard.AIn32(channel, Range.Bip5Volts, out drval, 0);
			if (drval < TooHigh)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

}
