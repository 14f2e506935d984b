/*
 * Tests an EVTARA200Reader built from a PciDas08 card and the identity read from its EEPROM. They
 * check the identity fields, the absorbances measured after the zero, the form's rows and status
 * messages on a button press, and the raw data chart. xUnit makes a fresh instance per test, so
 * each test gets its own box and assigns its own reader, which Dispose then stops. Expected
 * absorbances come from box.Drop, with drop[2] as the reference subtracted from drop[0] and
 * drop[1].
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace GarreZo.Readers.Tests
{
	public class EVTARA200Tests : IDisposable
	{
		private Box box = new Box("EVTARA200.txt");
		private EVTARA200Reader reader;

		/// <summary>
		/// Starts the reader as Program.Main does
		/// </summary>
		private void Start()
		{
			IAdcCard card = IAdcCardFactory.Initialize("PciDas08");
			reader = new EVTARA200Reader(card, new ReaderEeprom(card).readEEPROM());
		}

		/// <summary>
		/// Zero with no dosimeter, then the dosimeter in: A1 and A2 are its drops less the reference's.
		/// </summary>
		private void ZeroThenDosimeterIn()
		{
			bool zeroed = false;
			// Any PropertyChanged event from the reader counts as the zero having finished.
			reader.PropertyChanged += (s, e) => zeroed = true;
			Box.WaitFor(() => zeroed, "the zero");
			box["dosimeter"] = "in";
			double[] drop = box.Drop;
			// With drops 0.50, 0.30 and 0.10, this waits for A1 near 0.40 and A2 near 0.20, within
			// 0.003 each.
			Box.WaitFor(() => Math.Abs(reader.A1 - (drop[0] - drop[2])) < 0.003 && Math.Abs(reader.A2 - (drop[1] - drop[2])) < 0.003, "A1 and A2");
		}

		/// <summary>
		/// Under Mono on arm64, aborting the reader's thread in its first milliseconds can crash the runtime
		/// when the thread exits, so the reader runs a little before it is stopped.
		/// </summary>
		public void Dispose()
		{
			Thread.Sleep(100);
			reader.stop();
		}

		[Fact]
		public void ReaderEepromGivesTheBoxIdentity()
		{
			IAdcCard card = IAdcCardFactory.Initialize("PciDas08");
			string eeprom = new string(new ReaderEeprom(card).readEEPROM());
			// The reader's EEPROM text is 128 characters, so the box's value is padded with spaces
			// to that length before comparing.
			Assert.Equal(box["eeprom"].PadRight(128), eeprom);
			reader = new EVTARA200Reader(card, eeprom.ToCharArray());
			Assert.Equal("EVT200", reader.Model);
			Assert.Equal("0042", reader.SN);
			// The three wavelengths 585, 636 and 760 join into this string; the first two reappear
			// as the rows' wavelengths below.
			Assert.Equal("585636760", reader.WL1 + reader.WL2 + reader.WL3);
		}

		[Fact]
		public void ReaderMeasuresTheDosimeterAgainstItsZero()
		{
			Start();
			reader.run();
			ZeroThenDosimeterIn();
		}

		[Fact]
		public void FormTakesTwoRowsOnANewPressWithTheDosimeterIn()
		{
			Start();
			EVTARA200Form form = new EVTARA200Form(reader);
			form.Controls["operatorBox"].Text = "Ann";
			form.Controls["dosimeterIDBox"].Text = "17";
			ZeroThenDosimeterIn();
			box.Press(form, reader.IsButtonPushed);
			double[] drop = box.Drop;
			Assert.Equal(2, form.measurements.Count);
			Assert.Equal(new UInt64[] { 1, 2 }, new UInt64[] { form.measurements[0].MeasurementID, form.measurements[1].MeasurementID });
			Assert.Equal(585, form.measurements[0].Wavelength);
			// Compared to 2 decimal places.
			Assert.Equal(drop[0] - drop[2], form.measurements[0].Absorbance, 2);
			Assert.Equal(636, form.measurements[1].Wavelength);
			Assert.Equal(drop[1] - drop[2], form.measurements[1].Absorbance, 2);
			Assert.Equal(17UL, form.measurements[1].DosimeterID);
			Assert.Equal("Ann", form.measurements[1].OperatorName);

			// A non-numeric ID must add no row and must show the error in the status label.
			form.Controls["dosimeterIDBox"].Text = "A17";
			box.Press(form, reader.IsButtonPushed);
			Assert.Equal(2, form.measurements.Count);
			Assert.Contains("must be a number", form.Controls["statusLabel"].Text);

			box["dosimeter"] = "out";
			// The reader must see the dosimeter gone before the press, or the press could still be
			// measured.
			Box.WaitFor(() => !reader.IsDosimeterPresent(), "the dosimeter out");
			box.Press(form, reader.IsButtonPushed);
			Assert.Equal(2, form.measurements.Count);
			Assert.Contains("No dosimeter", form.Controls["statusLabel"].Text);
		}

		[Fact]
		public void RawDataGraphHoldsEveryRowOfTheSample()
		{
			Start();
			Chart chart = (Chart)new EVTARA200RawDataGraph().Controls[0];
			Assert.Equal(File.ReadAllLines("rawdata.csv").Length, chart.Series[0].Points.Count);
			Assert.True(chart.Series[0].Points.Count > 1000);
		}
	}
}
