/*
 * Starts the program: shows a splash screen, reloads settings, opens the PciDas08 card, reads the
 * reader EEPROM, then runs the form that matches the model found there.
 */
using System;
using System.Windows.Forms;

namespace GarreZo.Readers
{
	static class Program
	{

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Form splash = new SplashScreen();
			splash.Show();
			// Lets the splash screen paint before the hardware setup below holds up the UI thread.
			Application.DoEvents();

			LoadSettings();
			IAdcCard card = IAdcCardFactory.Initialize("PciDas08");
			ReaderEeprom readerEeprom = new ReaderEeprom(card);
			char[] result=readerEeprom.readEEPROM();
			string model = new string(result, 0, 6);
			
			splash.Close();
			// Only a model ending in 100 opens the EVTARA100 form; every other value, including
			// unrecognised text, opens EVTARA200.
			if (model.EndsWith("100"))
			{
				Application.Run(new EVTARA100Form(new EVTARA100Reader(card, result)));
			}
			else
			{
				Application.Run(new EVTARA200Form(new EVTARA200Reader(card, result)));
			}
			// After the form closes, bits 0 to 3 are set, as PciDas08.Dispose also does.
			card.setBit(0);
			card.setBit(1);
			card.setBit(2);
			card.setBit(3);
		}

		/// <summary>
		/// Loads the settings for the application.
		/// </summary>
		private static void LoadSettings()
		{
			Properties.Settings.Default.Reload();
		}


	}

}
