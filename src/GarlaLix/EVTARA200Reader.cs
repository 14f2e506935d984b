using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace GarreZo.Readers
{
	/// <summary>
	/// Manages the EVTARA200 Hardware
	/// </summary>
	public class EVTARA200Reader : INotifyPropertyChanged
	{

		/// <summary>
		/// This card contains the hardware analog to digital conversion and some digital I/O
		/// </summary>
		private IAdcCard card;
		
		/// <summary>
		/// This bit controls the motor
		/// </summary>
		private int MotorBit = 1;
		
		/// <summary>
		/// This LED is on all the time except when instructed to blink by the program.
		/// </summary>
		private int LEDBit = 2;

		/// <summary>
		/// This bit is part of the bitbang serial interface used to read the
		/// identification information for the reader from the eeprom
		/// </summary>
		private int CSBit = 3;

		/// <summary>
		/// A big red button must be pressed when measurements are taken.
		/// </summary>
		private int ButtonBit = 1;
		
		/// <summary>
		/// Is the dosimeter present
		/// </summary>
		private int PresentBit = 7;

		/// <summary>
		/// This bit drives the buzzer
		/// </summary>
		private int BuzzerBit;

		/// <summary>
		/// Reference bit
		/// </summary>
		private int RefBit;
		
		/// <summary>
		/// This is the model number read from the eeprom on startup
		/// </summary>
		public string Model {get;set;}

		/// <summary>
		/// The serial number read from the eeprom on startup
		/// </summary>
		public string SN { get; set; }

		/// <summary>
		/// wavelength 1 read from the eeprom on startup
		/// </summary>
		public string WL1 { get; set; }

		/// <summary>
		/// wavelength 2 read from the eeprom on startup
		/// </summary>
		public string WL2 { get; set; }

		/// <summary>
		/// wavelength 3 read from the eeprom on startup
		/// </summary>
		public string WL3 { get; set; }

		/// <summary>
		/// Gain - read from the eeprom on startup.  This value is used to convert the raw 
		/// voltage measured into the Absorbance value.
		/// </summary>
		public string Gain { get; set; }
		
		/// <summary>
		/// Absorbance for low detection wavelength, relative to the reference wavelength
		/// </summary>
		public double A1 {get;set;}

		/// <summary>
		/// Absorbance for high detection wavelength, relative to the reference wavelength
		/// </summary>
		public double A2 { get; set; }

		/// <summary>
		/// Raw voltage measured for low detection wavelength
		/// </summary>
		public double N1 { get; set; }

		/// <summary>
		/// raw voltage measured for high detection wavelength.
		/// </summary>
		public double N2 { get; set; }

		/// <summary>
		/// raw voltage measured for reference wavelength
		/// </summary>
		public double N3 { get; set; }

		/// <summary>
		/// This thread runs while the reader is scanning
		/// </summary>
		private Thread t;

		/// <summary>
		/// This is the raw voltages that is measured when there is no dosimeter connected to the reader
		/// This value is used as a basis for calculating the difference of the raw voltages, the A1 and 
		/// A2 values.
		/// </summary>
		private double[] vZero = new double[3];
		/// <summary>
		/// True if zero needs to be taken
		/// </summary>
		public bool pleaseZero;

		/// <summary>
		/// Raw measurements for each wavelength are stored here.
		/// </summary>
		private double[] voltage = new double[3];

		/// <summary>
		/// Holds the data gathered by the hardware.  Used to detect which values are
		/// the proper ones to use.
		/// </summary>
		private double[] reading = new double[4];

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ReaderCard"></param>
		/// <param name="eepromData"></param>
		public EVTARA200Reader(IAdcCard ReaderCard, char[] eepromData)
		{
			card = ReaderCard;
			// Needs at least 22 characters; WL3 is at 19-21. Gain is kept as text and never parsed
			// here.
			Model = new string(eepromData, 0, 6);
			SN = new string(eepromData, 6, 4);
			Gain = new string(eepromData, 10, 3);
			WL1 = new string(eepromData, 13, 3);
			WL2 = new string(eepromData, 16, 3);
			WL3 = new string(eepromData, 19, 3);
			MotorOn();//must be first or we won't get correct zero

			// vZero[2] is already 0 from array creation. All three are replaced on the first full
			// cycle because pleaseZero is set.
			vZero[0]=vZero[1]=0;
			pleaseZero = true;
			// This blocks the constructor for about one second of sampling plus the file write. It
			// runs before the gathering thread starts, so nothing else reads the card meanwhile.
			testRawData();
			t = new Thread(new ThreadStart(DataGatheringThread));
			t.IsBackground = true;
			t.Start();
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~EVTARA200Reader()
		{
			stop();
		}

		/// <summary>
		/// Start the data gathering thread
		/// </summary>
		public void run()
		{
			MotorOn();
			if (!t.IsAlive)
			{
				t = new Thread(new ThreadStart(DataGatheringThread));
				t.IsBackground = true;
				t.Start();
			}
		}

		/// <summary>
		/// Stop the data gathering thread
		/// </summary>
		public void stop()
		{
			t.Abort();
			MotorOff();
		}

		/// <summary>
		/// This method is used to test the raw data being delivered from the reader.
		/// </summary>
		private void testRawData()
		{
			// Each entry holds the elapsed milliseconds, the raw count and whether the wheel was
			// at the reference mark.
			List<Tuple<long, int, bool>> l = GetRawData();//Take a 1 second sample
			Stopwatch sw = new Stopwatch();
			sw.Start();
			ProfileFiltersAndWheel(l);
			sw.Stop();
			//This will write to the current working directory
			StreamWriter writer = new StreamWriter("rawdata.csv");
			foreach (Tuple<long, int, bool> t in l)
			{
				writer.WriteLine(t.Item1 + ", " + t.Item2 + ", " + t.Item3);
			}
			writer.Close();
		}
		
		/// <summary>
		/// Given the points obtained by getRawData(), find the max / min for each filter.  Also return the time it took 
		/// to get from one filter to the next, give or take 1ms.
		/// </summary>
		/// <param name="data"></param>
		/// <returns>The item1 is the minimum from the wheel, item2 is the max, and item3 is the time it took to spin.</returns>
		private Tuple<long, long, long> ProfileFiltersAndWheel(List<Tuple<long, int, bool>> data)
		{
			long min, max;
			// GetRawData always returns at least one entry, so data[0] exists for that caller. The
			// loop stops at Count-2, so the last two samples are left out of min/max. Item3 is the
			// timestamp of the last sample, about 1000 ms.
			min = max = data[0].Item2;
			for (int i = 1; i < data.Count - 2; i++)
			{
				if (data[i].Item2 > max)
				{
					max = data[i].Item2;
				}
				if (data[i].Item2 < min)
				{
					min = data[i].Item2;
				}
			}
			return new Tuple<long, long, long>(min, max, data[data.Count-1].Item1);
		}
		
		/// <summary>
		/// Just to test the raw data.
		/// </summary>
		/// <returns></returns>
		private List<Tuple<long, int, bool>> GetRawData()
		{
			Stopwatch sw = new Stopwatch();
			List<Tuple<long, int, bool>> l = new List<Tuple<long, int, bool>>();

			int counter = 0;
			bool atRef = false;
			sw.Start();
			do
			{
				// atRef stays true while the wheel sits on the mark; counter counts one pass each
				// time the wheel leaves it.
				if (!IsAtReferencePosition())
				{
					if (atRef)
					{
						//count the times wheel hits  home position.
						atRef = false;
						counter++;
					}

				}
				else
				{
					atRef = true;
				}
				l.Add(new Tuple<long,int,bool>(sw.ElapsedMilliseconds,getAnalog(), atRef));
			}
			while (sw.ElapsedMilliseconds < 1000);
			sw.Stop();
			return l;
		}
		
		/// <summary>
		/// This thread collects the data necessary on each rotation of the detector wheel.
		/// It then does the calculations and makes this information available for use.
		/// </summary>
		private void DataGatheringThread()
		{
			int counter;
			double result, minDiff;
			int avgOver = 20;
			minDiff = .01;
			counter = 0;

			while (true)
			{
				// After the mark, four windows are read in turn into reading[0..3]. Only slots 1-3
				// feed the voltages.
				WaitForEndOfReferenceMark();
                
                result = GetMaxAverage(avgOver);
                // -1 means the mark arrived mid-window. The cycle restarts at slot 0 so the slots
                // stay aligned with the wheel.
                while (result == -1)
                {
                    counter = 0;
                    WaitForEndOfReferenceMark();
                    result = GetMaxAverage(avgOver);
                }

                //if the value we just got is close to the one we got last time
                if (Math.Abs(result - reading[counter]) < minDiff)
                {
                    //halfway inbetween if within tolerance
                    reading[counter] = reading[counter] + 0.5 * (result - reading[counter]);
                }
                else
                {
                    //otherwise, assume something wrong, take exact reading
                    reading[counter] = result;
                }
                counter++;


				if (counter >= 4)
				{
					//These are 'Raw' readings meaning they are voltage.
					voltage[0] = reading[1] / 409.5 - 5;
					voltage[1] = reading[2] / 409.5 - 5;
					voltage[2] = reading[3] / 409.5 - 5;
					// Setting pleaseZero to true re-zeroes on the next full cycle; the flag clears
					// itself.
					if (pleaseZero)
					{
						vZero[0] = voltage[0];
						vZero[1] = voltage[1];
						vZero[2] = voltage[2];
						pleaseZero = false;
					}
					N1 = vZero[0] - voltage[0];
					N2 = vZero[1] - voltage[1];
					N3 = vZero[2] - voltage[2];
					// Both detection values are taken relative to the reference channel N3.
					A1 = N1 - N3;
					A2 = N2 - N3;
					counter = 0;
					// A single "Absorbance" notice covers A1, A2 and N1-N3, so listeners must read
					// all of them. It is raised on the worker thread.
					NotifyPropertyChanged("Absorbance");
				}
			}
		}

		/// <summary>
		/// Find the maximum range of readings by scanning through 900 measurements while keeping a running
		/// average of the last numberToAverage measurements.
		/// </summary>
		/// <param name="numberToAverage"></param>
		/// <returns></returns>
		private double GetMaxAverage(int numberToAverage)
		{
			int count = 900;
			int[] measurements;
			// The first numberToAverage slots are zeros, so the running total starts empty. Slot
			// numberToAverage is skipped and stays 0. With 20, it reads 899 samples.
			measurements = new int[count + numberToAverage];
			int number;
			long max = 0;
			long total = 0;
			for (int i = 0; i < numberToAverage; i++)
			{
				measurements[i] = 0;
			}

			for (int i = numberToAverage + 1; i < count + numberToAverage; i++)
			{
				number = getAnalog();
				measurements[i] = number;
				// total is the sum of the last numberToAverage samples, so max / numberToAverage
				// is the highest windowed average. Early windows include zeros and can only
				// understate it.
				total = total + number - measurements[i - numberToAverage];
				if (total > max)
				{
					max = total;
				}
				if (IsAtReferencePosition())
				{
					return -1;
				}
			}
			return Convert.ToDouble(max) / numberToAverage;
		}

		#region Property Change
		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyPropertyChanged(String info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
		#endregion
		
		/// <summary>
		/// Get the voltage from the detector
		/// </summary>
		/// <returns></returns>
		public int getAnalog()
		{
			return card.getAnalog(0);
		}

		/// <summary>
		/// Waits until the wheel reaches the reference mark and then passes it
		/// </summary>
		private void WaitForEndOfReferenceMark()
		{
			// These busy-waits spin a CPU core and never return if the reference input stops
			// changing, for example with the motor off.
			while (!IsAtReferencePosition())
			{
			}
			while (IsAtReferencePosition())
			{
			}
		}
		
		/// <summary>
		/// Turn the motor on
		/// </summary>
		public void MotorOn()
		{
			// MotorOn also drives the CS line before starting the motor.
			card.clearBit(CSBit);//CSb to LO
			card.clearBit(MotorBit);
		}
		/// <summary>
		/// Turn the motor off
		/// </summary>
		public void MotorOff()
		{
			card.setBit(MotorBit);
		}

		/// <summary>
		/// Kicks off a thread that will flash the LED out on the reader.
		/// </summary>
		public void BlinkLight()
		{
			Thread t = new Thread(new ThreadStart(BlinkLightThread));
			t.Start();
		}
		
		/// <summary>
		/// Thread worker method for blinking the LED
		/// </summary>
		private void BlinkLightThread()
		{
			card.clearBit(LEDBit);
			Thread.Sleep(100);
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
		/// Thread worker method for beeping the buzzer
		/// </summary>
		private void BeepThread()
		{
			card.clearBit(BuzzerBit);
			Thread.Sleep(50);
			card.setBit(BuzzerBit);
		}
		
		/// <summary>
		/// Is the big red button pressed?
		/// </summary>
		/// <returns></returns>
		public bool IsButtonPushed()
		{
			return !card.getBit(ButtonBit);
		}

		/// <summary>
		/// Is the dosimeter present in the reader?
		/// </summary>
		/// <returns></returns>
		public bool IsDosimeterPresent()
		{
			// PresentBit is used here as analog channel 7. The dosimeter counts as present when it
			// reads 3000 counts or more.
			return !card.getAnalogAsBoolean(PresentBit);
		}
		
		/// <summary>
		/// Is the wheel rotated to the reference position
		/// </summary>
		/// <returns></returns>
		public bool IsAtReferencePosition()
		{
			return card.getBit(RefBit);
		}
	}
}
