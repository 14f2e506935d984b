using System;

namespace GarreZo.Readers
{
	/// <summary>
	/// Different instances of this class are used to abstract the card manufacturer.  For example
	/// if the PCI-DAS08 is no longer available another card could be installed in the reader without
	/// having to change the rest of the code because all the services provided by this card would be 
	/// accessible by going through this interface.
	/// </summary>
	public interface IAdcCard : IDisposable
	{
		/// <summary>
		/// Obtain the analog value for the selected channel.
		/// </summary>
		/// <param name="ChannelNumber"></param>
		/// <returns></returns>
		int getAnalog(int ChannelNumber);

		/// <summary>
		/// Obtain the state of the selected bit.
		/// </summary>
		/// <param name="BitNumber"></param>
		/// <returns></returns>
		bool getBit(int BitNumber);

		/// <summary>
		/// Return a boolean derived from the analog value of the selected channel.
		/// This method abstracts the mechanism of checking the actual values of the voltage.
		/// </summary>
		/// <param name="ChannelNumber"></param>
		/// <returns></returns>
		bool getAnalogAsBoolean(int ChannelNumber);

		/// <summary>
		/// Set the bit so a component like an LED doesn't light.
		/// </summary>
		/// <param name="BitNumber"></param>
		void setBit(int BitNumber);

		/// <summary>
		/// Clear the selected bit so current flows through the device like for an LED to
		/// light.
		/// </summary>
		/// <param name="BitNumber"></param>
		void clearBit(int BitNumber);
	}
}
