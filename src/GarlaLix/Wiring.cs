/*
 * Builds a table that maps named reader and EEPROM lines to a PCI-DAS08 bit number and to whether
 * "on" is a high level. The table is static, so the first constructor call builds it and every
 * later instance shares it.
 */
using System;
using System.Data;

namespace GarreZo.Readers
{
	internal class Wiring
	{
        int Bit;
        bool OnMapsToHigh;
        /// <summary>
        /// Stays null until the first Wiring is constructed.
        /// </summary>
        static DataTable wires;
        public Wiring(string ComponentName, string CardName)
        {
            if (wires == null)
            {
                wires = GetWires();
            }
        }
        /*
         http://msdn.microsoft.com/en-us/library/bb221194.aspx
         */
        private static DataTable GetWires()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ComponentName", typeof(String));
            // Both column names include the card name, so each card needs its own bit and polarity
            // columns.
            table.Columns.Add("PCI-DAS08.BitNum", typeof(Int32));
            table.Columns.Add("PCI-DAS08.OnIsHigh", typeof(Boolean));

            //EVTARA100
            table.Rows.Add(
                    new Object[] { "EVTARA100.LED", 2, false });
            table.Rows.Add(
                    new Object[] { "EVTARA100.Buzzer", 0, false });
            table.Rows.Add(
                    new Object[] { "EVTARA100.Button", 1, false });

            // Bit numbers repeat across rows; for example, EVTARA100 Buzzer, Empty and Pull are
            // all bit 0, and EEPROM DI and DO are both bit 2.
            table.Rows.Add(
                    new Object[] { "EVTARA100.Empty", 0, false });
            table.Rows.Add(
                    new Object[] { "EVTARA100.Pull", 0, false });
            table.Rows.Add(
                    new Object[] { "EVTARA100.Hold", 1, false });


            //EVTARA200
            table.Rows.Add(
                    new Object[] { "EVTARA200.Motor", 1, false });
            table.Rows.Add(
                    new Object[] { "EVTARA200.LED", 2, false });
            table.Rows.Add(
                    new Object[] { "EVTARA200.Buzzer", 0, false });
            table.Rows.Add(
                    new Object[] { "EVTARA200.Button", 3, false });
            table.Rows.Add(
                    new Object[] { "EVTARA200.Present", 1, false });
            table.Rows.Add(
                    new Object[] { "EVTARA200.Reference", 7, false });


            //ReaderEEPROM
            table.Rows.Add(
                    new Object[] { "ReaderEeprom.CS", 3, true });
            // Only the ReaderEeprom rows mark on as high; all of the reader rows use false.
            table.Rows.Add(
                    new Object[] { "ReaderEeprom.SK", 0, true });
            table.Rows.Add(
                    new Object[] { "ReaderEeprom.DI", 2, true });
            table.Rows.Add(
                    new Object[] { "ReaderEeprom.DO", 2, true });

            // Holds 16 rows: six for each reader model and four for the EEPROM. The EVTARA100 and
            // EEPROM bit numbers are the same as the defaults in the settings class.
            return table;
        }
    }
}
