using System;

namespace GarreZo.Readers
{
	/// <summary>
	/// This class offers a factory for creating and providing access to the IAdcCard
	/// </summary>
	static class IAdcCardFactory
	{
		/// <summary>
		/// Card is the Analog to Digital Converter and Digital I/O card in the Reader box
		/// </summary>
		private static IAdcCard card;

		/// <summary>
		/// If the cardName is PciDas08 then return an object that satisfies the IAdcCard interface.  Otherwise return null.
		/// </summary>
		/// <param name="cardName"></param>
		/// <returns></returns>
		public static IAdcCard Initialize(string cardName)
		{
			// Matching is exact and case-sensitive. Any other name returns null and leaves the
			// stored card unchanged.
			switch (cardName)
			{
				case "PciDas08":
					card = new PciDas08();
					return card;
			}
			return null;
		}
	}
}
