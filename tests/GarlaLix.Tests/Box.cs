using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarreZo.Readers.Tests
{
	/// <summary>
	/// A copy of a shipped box file, which the MccDaq stand-in reads through MCCDAQ_READER, and which a test changes.
	/// </summary>
	internal class Box
	{
		/// <summary>
		/// One fixed file is shared by every test, which is why the assembly turns off test
		/// parallelization.
		/// </summary>
		private string path = Path.Combine(Path.GetTempPath(), "GarlaLix.Tests.box.txt");
		private string text;

		public Box(string shipped)
		{
			text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, shipped));
			Write();
			// The variable is set after the first write, so a board created from here on finds the
			// file already in place.
			Environment.SetEnvironmentVariable("MCCDAQ_READER", path);
		}

		public string this[string key]
		{
			// The key goes into the pattern unescaped, and rows must read exactly "key = value".
			// Setting a key with no such row changes nothing.
			get { return Regex.Match(text, "(?m)^" + key + " = (.*)$").Groups[1].Value; }
			set
			{
				text = Regex.Replace(text, "(?m)^" + key + " = .*$", key + " = " + value);
				Write();
			}
		}

		/// <summary>
		/// Writes the box file.  Mono may refuse it with a sharing violation while the stand-in reads it: then it tries again.
		/// </summary>
		private void Write()
		{
			// After 49 refusals, about half a second of sleeps, the 50th IOException reaches the
			// test.
			for (int tries = 1; ; tries++)
			{
				try
				{
					File.WriteAllText(path, text);
					return;
				}
				catch (IOException) when (tries < 50)
				{
					Thread.Sleep(10);
				}
			}
		}

		/// <summary>
		/// The volts that the dosimeter takes off at each wavelength
		/// </summary>
		public double[] Drop
		{
			get { return Array.ConvertAll(this["drop"].Split(' '), v => double.Parse(v, CultureInfo.InvariantCulture)); }
		}

		/// <summary>
		/// Waits up to 10 seconds for the box or the reader to come to the condition.
		/// </summary>
		public static void WaitFor(Func<bool> condition, string what)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(sw.ElapsedMilliseconds < 10000, "timed out waiting for " + what);
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Presses and lets go the button, with a tick of the form's timer at each.
		/// </summary>
		public void Press(MeasurementForm form, Func<bool> pushed)
		{
			this["button"] = "down";
			WaitFor(pushed, "the button down");
			form.buttonTimer_Tick(null, EventArgs.Empty);
			form.buttonTimer_Tick(null, EventArgs.Empty);
			this["button"] = "up";
			WaitFor(() => !pushed(), "the button up");
			form.buttonTimer_Tick(null, EventArgs.Empty);
		}
	}
}
