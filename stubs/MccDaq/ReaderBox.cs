// Stand-in for the EVTARA-100 or EVTARA-200 reader box wired to the PCI-DAS08 card, part of the
// MccDaq stand-in. It is described by a box file (see README.md), read again when it changes, so
// that a person can press the button or put a dosimeter in while the program runs. Not the real box.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace MccDaq
{
	/// <summary>
	/// The box's lines, the EVTARA-200 filter wheel, the EVTARA-100 solenoid and the 93C46 EEPROM.
	/// </summary>
	internal class ReaderBox
	{
		// outputs: EEPROM CS, SK, DI; EVTARA-200 motor; EVTARA-100 pull and hold (on while low)
		private const int CS = 3, SK = 0, DI = 2, Motor = 1, Pull = 0, Hold = 1;

		// a turn of the filter wheel, in steps: the home sector, then four filter sectors
		// (dark, WL1, WL2, WL3), each starting with the reference mark
		private const int Mark = 40, Home = 1000, Filter = 2000, Turn = Home + 4 * Filter;

		private string path;
		private string text;
		private Stopwatch clock = Stopwatch.StartNew();
		private long nextLook;

		private bool isEVTARA200, buttonDown, dosimeterIn;
		private string eeprom;
		private double[] detector, drop;

		/// <summary>
		/// The card's outputs as lines of the box (true = high); all high until the card drives them.
		/// </summary>
		private bool[] line = { true, true, true, true };

		private int position;
		private bool pulledIn;

		// the EEPROM: bits taken in since CS went high, the instruction they make, and DO
		private int count, instruction;
		private bool dataOut;

		public ReaderBox(string boxFile)
		{
			path = boxFile;
			Load();
		}

		/// <summary>
		/// Reads the box file if it changed.
		/// </summary>
		private void Load()
		{
			string now = File.ReadAllText(path);
			if (now == text)
			{
				return;
			}
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string row in now.Split('\n'))
			{
				int equals = row.IndexOf('=');
				if (equals > 0 && !row.TrimStart().StartsWith("#"))
				{
					values[row.Substring(0, equals).Trim()] = row.Substring(equals + 1).Trim();
				}
			}
			detector = Volts(values["detector"]);
			drop = Volts(values["drop"]);
			isEVTARA200 = values["box"] == "EVTARA200";
			eeprom = values["eeprom"].PadRight(128);
			buttonDown = values["button"] == "down";
			dosimeterIn = values["dosimeter"] == "in";
			text = now;
		}

		private static double[] Volts(string list)
		{
			string[] items = list.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			return Array.ConvertAll(items, item => double.Parse(item, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Looks at the box file every 100 ms; one caught half written is read at the next look.
		/// Then the wheel turns a step if its motor runs.
		/// </summary>
		private void Step()
		{
			if (clock.ElapsedMilliseconds >= nextLook)
			{
				nextLook = clock.ElapsedMilliseconds + 100;
				try
				{
					Load();
				}
				catch (Exception)
				{
				}
			}
			if (isEVTARA200 && !line[Motor])
			{
				position = (position + 1) % Turn;
			}
		}

		public void Output(int bit, bool high)
		{
			bool rising = high && !line[bit];
			line[bit] = high;
			pulledIn = !line[Pull] || (pulledIn && !line[Hold]);
			if (!line[CS])
			{
				count = instruction = 0;
			}
			else if (bit == SK && rising && (count > 0 || line[DI]))
			{
				Clock();
			}
		}

		/// <summary>
		/// A rising SK while CS is high: the start bit, opcode and address are taken from DI; after
		/// the address DO gives a dummy 0, then the sixteen bits of the word, MSB first, if it is a READ (10).
		/// </summary>
		private void Clock()
		{
			count++;
			if (count <= 9)
			{
				instruction = instruction << 1 | (line[DI] ? 1 : 0);
				dataOut = false;
			}
			else if (count <= 25 && (instruction >> 6 & 3) == 2)
			{
				int address = instruction & 63;
				int word = eeprom[2 * address] << 8 | eeprom[2 * address + 1];
				dataOut = (word >> (25 - count) & 1) == 1;
			}
		}

		/// <summary>
		/// Input 0: low at the wheel's reference mark (EVTARA-200) or while a dosimeter is in (EVTARA-100);
		/// input 1: high while the button is pressed; input 2: the EEPROM's DO.
		/// </summary>
		public bool Input(int bit)
		{
			Step();
			switch (bit)
			{
				case 0:
					return isEVTARA200 ? (position < Home ? position : (position - Home) % Filter) >= Mark : !dosimeterIn;
				case 1:
					return buttonDown;
				case 2:
					return dataOut;
			}
			return true;
		}

		/// <summary>
		/// Channel 0: the detector at the wheel's filter or the solenoid's wavelength, less the dosimeter's
		/// drop while one is in, 0 V in the wheel's home and dark sectors; channel 7: about 4 V with a dosimeter in.
		/// </summary>
		public double Analog(int channel)
		{
			Step();
			if (channel == 7)
			{
				return dosimeterIn ? 4 : 0;
			}
			int wavelength = isEVTARA200 ? (position < Home ? -1 : (position - Home) / Filter - 1) : (pulledIn ? 1 : 0);
			if (channel != 0 || wavelength < 0)
			{
				return 0;
			}
			return detector[wavelength] - (dosimeterIn ? drop[wavelength] : 0);
		}
	}
}
