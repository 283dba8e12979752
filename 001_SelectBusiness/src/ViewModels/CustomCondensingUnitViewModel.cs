/*
 * Display form of a user's custom condensing unit. It is filled from a stored model and given a
 * label showing its rating and fan power.
 */
using Omu.ValueInjecter;
using SelectBusiness.Models;
using System;

namespace SelectBusiness.ViewModels
{
	public class CustomCondensingUnitViewModel
	{
		public int Id { get; set; }

		public Guid UserId { get; set; }

		public string Name { get; set; }

		public string DisplayName { get; set; }

		public int CompressorId { get; set; }

		public double FanPower { get; set; }

		public SelectObjects.TemperatureRef RatingPoint { get; set; }

		public SelectObjects.CuType Type { get; set; }

		public int SeprStatus { get; set; }

		public double Rating { get; set; }

		public int FamilyId { get; set; }

		public string RefrigerantName { get; set; }

		public string FamilyName { get; set; }

		public string CompressorName { get; set; }

		public CustomCondensingUnitViewModel()
		{
		}

		public CustomCondensingUnitViewModel(CustomCondensingUnitModel customCU, string decimalSeparator)
		{
			// Copies same-named properties from the model, so Name, Rating and FanPower are set
			// before the label below is built.
			this.InjectFrom(customCU);

			// The label is Name followed by the rating and fan power in square brackets, separated
			// by a semicolon and formatted with the caller's decimal separator.
			DisplayName = Name + " [" + Rating.ToRoundedString(3, decimalSeparator) + ";" + FanPower.ToRoundedString(1, decimalSeparator) + "]";
		}
	}
}
