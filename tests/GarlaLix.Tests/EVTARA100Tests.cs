using System;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace GarreZo.Readers.Tests
{
	public class EVTARA100Tests : IDisposable
	{
		private Box box = new Box("EVTARA100.txt");
		private EVTARA100Reader reader;

		public EVTARA100Tests()
		{
			IAdcCard card = IAdcCardFactory.Initialize("PciDas08");
			reader = new EVTARA100Reader(card, new ReaderEeprom(card).readEEPROM());
		}

		public void Dispose()
		{
			reader.stop();
		}

		/// <summary>
		/// The dosimeter's drop at the wavelength over the gain
		/// </summary>
		private double Expected(int wavelength)
		{
			// The gain is the three chars at offset 10 of the eeprom text.
			return box.Drop[wavelength] / double.Parse(box["eeprom"].Substring(10, 3), CultureInfo.InvariantCulture);
		}

		private void DosimeterIn(int wavelength)
		{
			box["dosimeter"] = "in";
			// Polls for up to 10 seconds until the Absorbance is within 0.003 of the drop over the
			// gain.
			Box.WaitFor(() => Math.Abs(reader.Absorbance - Expected(wavelength)) < 0.003, "the Absorbance");
		}

		[Fact]
		public void ReaderMeasuresAtEitherWavelengthAgainstItsZero()
		{
			reader.run();
			reader.SetWavelength2();
			DosimeterIn(1);
			box["dosimeter"] = "out";
			Box.WaitFor(() => !reader.DosimeterPresent(), "the dosimeter out");
			reader.SetWavelength1();
			DosimeterIn(0);
		}

		[Fact]
		public void FormTakesOneRowAtTheChosenWavelength()
		{
			EVTARA100Form form = new EVTARA100Form(reader);
			form.Controls["dosimeterIDBox"].Text = "5";
			((RadioButton)form.Controls["wavelength2Button"]).Checked = true;
			DosimeterIn(1);
			// Both ticks while the button is down see it pushed, but only the first counts as a
			// new press, so one row is added.
			box.Press(form, reader.ButtonPushed);
			Measurement m = Assert.Single(form.measurements);
			Assert.Equal(636, m.Wavelength);
			Assert.Equal(Expected(1), m.Absorbance, 2);

			box["dosimeter"] = "out";
			Box.WaitFor(() => !reader.DosimeterPresent(), "the dosimeter out");
			// With no dosimeter the press only sets the status line and adds no row.
			box.Press(form, reader.ButtonPushed);
			Assert.Single(form.measurements);
			Assert.Contains("No dosimeter", form.Controls["statusLabel"].Text);
		}
	}
}
