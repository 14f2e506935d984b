// Stand-in for MccDaq, Measurement Computing's driver assembly for the PCI-DAS08 card, which no
// registry serves. Only the members that PciDas08.cs calls. Board 0 is the "PCI-DAS08" when the
// environment variable MCCDAQ_READER names a box file (see ReaderBox.cs); otherwise no board is
// registered. Not the real driver.
using System;
using System.Diagnostics;
using System.Threading;

namespace MccDaq
{
	public enum ErrorReporting { DontPrint }

	public enum ErrorHandling { DontStop }

	public enum DigitalPortType { AuxPort }

	public enum DigitalLogicState { Low, High }

	public enum Range { Bip5Volts }

	/// <summary>
	/// The driver's global settings.  The stand-in reports no errors, so there is nothing to set.
	/// </summary>
	public static class MccService
	{
		/// <summary>
		/// This does nothing in this stub. The real ErrHandling sets how MccDaq reports and handles
		/// errors, and there it and the board calls return an ErrorInfo.
		/// </summary>
		public static void ErrHandling(ErrorReporting reporting, ErrorHandling handling)
		{
		}
	}

	/// <summary>
	/// The configuration of one board.
	/// </summary>
	public class BoardConfig
	{
		private int type;

		internal BoardConfig(int boardType)
		{
			type = boardType;
		}

		/// <summary>
		/// Gives 0 when no board is registered under this number.
		/// </summary>
		public void GetBoardType(out int boardType)
		{
			boardType = type;
		}
	}

	/// <summary>
	/// One board, with the reader box wired to it.  Calls from several threads take turns on the box.
	/// Under Mono on arm64, a reader's stop (Thread.Abort) can leave its thread stuck or gone while it
	/// holds the box: a call that has waited half a second for its turn then goes on.
	/// </summary>
	public class MccBoard
	{
		/// <summary>
		/// The box on this board; null when no board is registered under this number.
		/// </summary>
		private ReaderBox box;

		public MccBoard(int boardNumber)
		{
			string path = Environment.GetEnvironmentVariable("MCCDAQ_READER");
			if (boardNumber == 0 && !string.IsNullOrEmpty(path))
			{
				box = new ReaderBox(path);
			}
			BoardConfig = new BoardConfig(box == null ? 0 : 1);
			BoardName = box == null ? "" : "PCI-DAS08";
		}

		public BoardConfig BoardConfig { get; private set; }

		public string BoardName { get; private set; }

		/// <summary>
		/// Does the work on the box in this call's turn; nothing when no board is registered.
		/// </summary>
		private void InTurn(Action work)
		{
			if (box != null)
			{
				bool taken = Monitor.TryEnter(box, 500);
				try
				{
					work();
				}
				finally
				{
					if (taken)
					{
						Monitor.Exit(box);
					}
				}
			}
		}

		/// <summary>
		/// The box inverts the card's outputs: Low drives the line high.
		/// </summary>
		public void DBitOut(DigitalPortType portType, int bitNum, DigitalLogicState bitValue)
		{
			InTurn(() => box.Output(bitNum, bitValue == DigitalLogicState.Low));
		}

		/// <summary>
		/// Reads the box's line as it is: High when the line is high.
		/// </summary>
		public void DBitIn(DigitalPortType portType, int bitNum, out DigitalLogicState bitValue)
		{
			DigitalLogicState state = DigitalLogicState.Low;
			InTurn(() => state = box.Input(bitNum) ? DigitalLogicState.High : DigitalLogicState.Low);
			bitValue = state;
		}

		/// <summary>
		/// One 12-bit conversion of -5..+5 V to 0..4095, which takes the card about 25 microseconds.
		/// </summary>
		public void AIn32(int channel, Range range, out int dataValue, int options)
		{
			int value = 0;
			InTurn(() =>
			{
				double volts = box.Analog(channel);
				value = (int)Math.Max(0, Math.Min(4095, Math.Round((volts + 5) * 409.5)));
				long done = Stopwatch.GetTimestamp() + Stopwatch.Frequency / 40000;
				while (Stopwatch.GetTimestamp() < done)
				{
				}
			});
			dataValue = value;
		}
	}
}
