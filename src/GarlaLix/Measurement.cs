/*
 * Holds one reading's identifiers, operator name, time read, wavelength and absorbance as plain
 * settable properties.
 */
using System;

namespace GarreZo.Readers
{
	class Measurement
	{
		public UInt64 MeasurementID {get;set;}
		public UInt64 DosimeterID { get; set; }
		public String OperatorName { get; set; }
		public DateTime TimeRead {get;set;}
		public Int16 Wavelength {get;set;}
		public Double Absorbance { get; set; }
	}
}
