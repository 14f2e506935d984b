using System;
using System.Threading;
using System.ComponentModel;

namespace GarreZo.Readers
{
	/// <summary>
	/// This class is responsible for managing the EVTARA-100 Reader device
	/// </summary>
	public class EVTARA100Reader : INotifyPropertyChanged
	{
		/// <summary>
		/// This card contains the hardware analog to digital conversion and some digital I/O
		/// </summary>
		private IAdcCard card;

		/// <summary>
		/// This is the raw voltage that is measured when there is no dosimeter connected to the reader
		/// </summary>
		private double vZero;

		/// <summary>
		/// This thread runs while the reader is scanning
		/// </summary>
		private Thread t;

		/// <summary>
		/// This is the model number read from the eeprom on startup
		/// </summary>
		public string Model { get; private set; }

		/// <summary>
		/// The serial number read from the eeprom on startup
		/// </summary>
		public string SN { get; private set; }

		/// <summary>
		/// wavelength 1 read from the eeprom on startup
		/// </summary>
		public string WL1 { get; private set; }

		/// <summary>
		/// wavelength 2 read from the eeprom on startup
		/// </summary>
		public string WL2 { get; private set; }

		/// <summary>
		/// Gain - read from the eeprom on startup.  This value is used to convert the raw 
		/// voltage measured into the Absorbance value.
		/// </summary>
		public double Gain { get; set; }

		/// <summary>
		/// The absorbance measured relative to the zero reading
		/// </summary>
		public double Absorbance { get; private set; }

		/// <summary>
		/// This LED is blinked to signal the user
		/// </summary>
		private int LEDBit = Properties.Settings.Default.Led;

		/// <summary>
		/// This bit drives the buzzer
		/// </summary>
		private int BuzzerBit = Properties.Settings.Default.Buzzer;

		/// <summary>
		/// A big red button is pressed when measurements are ready to be made.
		/// </summary>
		private int ButtonBit = Properties.Settings.Default.Button;

		/// <summary>
		/// Dosimeters are inserted here.
		/// </summary>
		private int PresentBit = Properties.Settings.Default.Empty;

		/// <summary>
		/// This bit is pulsed to select wavelength 2
		/// </summary>
		private int PullBit = Properties.Settings.Default.Pull;

		/// <summary>
		/// This bit holds the current wavelength
		/// </summary>
		private int HoldBit = Properties.Settings.Default.Hold;
		
		/// <summary>
		/// This constructor takes control of IAdcCard reference and also sets the info from the eeprom data.
		/// </summary>
		/// <param name="ReaderCard"></param>
		/// <param name="eepromData"></param>
		public EVTARA100Reader(IAdcCard ReaderCard, char[] eepromData)
		{
			card = ReaderCard;
			// The eeprom data must hold at least 19 characters: model 0-5, serial 6-9, gain 10-12,
			// WL1 13-15, WL2 16-18. A shorter array throws ArgumentOutOfRangeException.
			Model = new string(eepromData,0,6);
			SN = new string(eepromData, 6, 4);
			// Throws FormatException if the three gain characters are not a number. A gain of 0
			// makes every measurement infinite or NaN rather than throwing.
			Gain = System.Convert.ToDouble(new string(eepromData, 10, 3));
			WL1 = new string(eepromData, 13, 3);
			WL2 = new string(eepromData, 16, 3);
			// Zero is taken before the worker starts, so the first Absorbance is already relative
			// to a real reference.
			zero();
			t = new Thread(new ThreadStart(workerThread));
			t.IsBackground = true;
			t.Start();

		}

		/// <summary>
		/// Our finalizer forces everything to shut down
		/// </summary>
		~EVTARA100Reader()
		{
			stop();
		}
		
		/// <summary>
		/// Starts the thread that continuously monitors the voltage read from the reader.
		/// </summary>
		public void run()
		{
			// A Thread cannot be restarted once it has ended, so a new one is created.
			if (!t.IsAlive)
			{
				t = new Thread(new ThreadStart(workerThread));
				t.IsBackground = true;
				t.Start();
			}
		}
		/// <summary>
		/// Stop the thread that is continuously monitoring voltage from the reader.
		/// </summary>
		public void stop()
		{
			t.Abort();
		}
		
		/// <summary>
		/// This thread is only used to make the access to the reading seamless on the form.
		/// </summary>
		private void workerThread()
		{
			while(true)
			{
				// Runs with no pause; each pass costs 8000 card reads. PropertyChanged is raised
				// on this worker thread, not the UI thread.
				Absorbance = vZero - getMeasurement();
				NotifyPropertyChanged("Absorbance");
			}
		}

		/// <summary>
		/// Reliably obtain a single measurement
		/// </summary>
		/// <returns></returns>
		public double getMeasurement()
		{
			// The sum is a long, so 8000 readings of any int value cannot overflow.
			int cnt = 8000;
			long result = 0;
			for(int i=0;i<cnt;i++)
			{
				result=result+card.getAnalog(0);
			}
			// The average count is divided by 409.5, then by Gain. For example, an average of
			// 2047.5 counts with Gain 1 gives 5.0.
			return (System.Convert.ToDouble(result)/cnt/ 409.5 / Gain);
		}

		/// <summary>
		/// Take a zero reading with the sensor so we can use this value as a
		/// reference when taking measurements.
		/// </summary>
		public void zero()
		{
			// After construction this samples the card at the same time as the worker thread.
			vZero = getMeasurement();
		}
		/// <summary>
		/// Sets wavelength 1
		/// </summary>
		public void SetWavelength1()
		{
			card.setBit(HoldBit);
			// The 500 ms wait comes before zero() so the reference is taken at the new wavelength.
			Thread.Sleep(500);
			zero();
		}

		/// <summary>
		/// Sets wavelength 2
		/// </summary>
		public void SetWavelength2()
		{
			// The order matters: both bits go low, then after 100 ms Pull is raised, then after
			// 400 ms the zero is taken. That is 500 ms in total, as for wavelength 1.
			card.clearBit(PullBit);
			card.clearBit(HoldBit);
			Thread.Sleep(100);
			card.setBit(PullBit);
			Thread.Sleep(400);
			zero();
		}
		
		/// <summary>
		/// Kicks off a thread that will flash the LED out on the reader.
		/// </summary>
		public void Blink()
		{
			Thread t = new Thread(new ThreadStart(BlinkThread));
			t.Start();
		}

		/// <summary>
		/// Thread worker method for blinking the LED
		/// </summary>
		private void BlinkThread()
		{
			// Clearing lights the LED and setting turns it off, so the LED is lit for 300 ms.
			card.clearBit(LEDBit);
			Thread.Sleep(300);
			card.setBit(LEDBit);
		}

		/// <summary>
		/// Starts the Beep Thread
		/// </summary>
		public void Beep()
		{
            Thread t = new Thread(new ThreadStart(BeepThread));
			t.Start();
		}

		/// <summary>
		/// This is the BeepThread method - runs on its own thread so it doesn't
		/// affect the threads that are checking hardware on a regular basis.
		/// </summary>
		private void BeepThread()
		{
			card.clearBit(BuzzerBit);
			Thread.Sleep(50);
			card.setBit(BuzzerBit);
		}
		/// <summary>
		/// Big Red Button Pressed
		/// </summary>
		/// <returns></returns>
		public bool ButtonPushed()
		{
			// On PciDas08, getBit is true for a LOW input, so this reports pushed when the input
			// reads high.
			return !card.getBit(ButtonBit);
		}
		/// <summary>
		/// Is A Dosimeter Present
		/// </summary>
		/// <returns></returns>
		public bool DosimeterPresent()
		{
			return card.getBit(PresentBit);
		}


		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyPropertyChanged(String info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
		
	}
}
