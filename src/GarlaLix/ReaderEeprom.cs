using System;

namespace GarreZo.Readers
{
	/// <summary>
	/// The 93C46 serial EEPROM in the reader box holds the identification information for the reader.
	/// It is read through the bitbang Microwire interface on the digital I/O of the card.
	/// </summary>
	public class ReaderEeprom
	{
		/// <summary>
		/// The card that the EEPROM is wired to
		/// </summary>
		private IAdcCard card;

		/// <summary>
		/// Chip select: the EEPROM listens while it is high
		/// </summary>
		private int CSBit = Properties.Settings.Default.CS;

		/// <summary>
		/// Serial clock: bits move on its rising edge
		/// </summary>
		private int SKBit = Properties.Settings.Default.SK;

		/// <summary>
		/// Data into the EEPROM
		/// </summary>
		private int DIBit = Properties.Settings.Default.DI;

		/// <summary>
		/// Data out of the EEPROM
		/// </summary>
		private int DOBit = Properties.Settings.Default.DO;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ReaderCard"></param>
		public ReaderEeprom(IAdcCard ReaderCard)
		{
			card = ReaderCard;
		}

		/// <summary>
		/// Reads all 64 words of the EEPROM.
		/// </summary>
		/// <returns>Two chars for each word, high byte first: 128 chars.</returns>
		public char[] readEEPROM()
		{
			char[] data = new char[128];
			for (int address = 0; address < 64; address++)
			{
				int word = readWord(address);
				// Each char holds one byte, 0..255; e.g. word 0x4556 gives chars 0x45 then 0x56.
				data[2 * address] = (char)(word >> 8);
				data[2 * address + 1] = (char)(word & 0xFF);
			}
			return data;
		}

		/// <summary>
		/// The READ instruction: start bit 1, opcode 10 and the six address bits go in on DI,
		/// then the sixteen data bits come out on DO, MSB first (getBit is true while DO is low, so a 1 reads as
		/// false).  SK is left high between words.
		/// </summary>
		/// <param name="address"></param>
		/// <returns></returns>
		private int readWord(int address)
		{
			card.setBit(CSBit);
			// 0x180 puts the start bit and opcode 10 in bits 8..6 and the address in bits 5..0,
			// e.g. address 5 gives 0x185. An address above 63 would spill into the opcode.
			int instruction = 0x180 | address;
			// Nine bits, MSB first, each set on DI before its rising edge.
			for (int i = 8; i >= 0; i--)
			{
				if (((instruction >> i) & 1) == 1)
				{
					card.setBit(DIBit);
				}
				else
				{
					card.clearBit(DIBit);
				}
				clock();
			}
			int word = 0;
			for (int i = 0; i < 16; i++)
			{
				// Clocking before each read passes over the dummy 0 that follows the address, so
				// the first bit read is D15.
				clock();
				word = (word << 1) | (card.getBit(DOBit) ? 0 : 1);
			}
			// CS going low ends the READ, so the next word starts again with its start bit.
			card.clearBit(CSBit);
			return word;
		}

		/// <summary>
		/// A rising edge on SK
		/// </summary>
		private void clock()
		{
			// SK is left high, so it is brought low first for the set to make a rising edge.
			card.clearBit(SKBit);
			card.setBit(SKBit);
		}
	}
}
