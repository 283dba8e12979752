using System;
using System.Linq;
using SelectBusiness.SelectObjects;
using Xunit;
using Xunit.Abstractions;

namespace Select.Tests.Desktop {
	[Collection("Desktop")]
	public class ZzExplore012b {
		private readonly DesktopWiring _w; private readonly ITestOutputHelper _o;
		public ZzExplore012b(DesktopWiring w, ITestOutputHelper o) { _w = w; _o = o; }
		[Fact]
		public void Explore() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			_o.WriteLine("h " + s.SelectionList.ColumnHeader1.Name + " v " + s.SelectedBaseModel.DataItem1.DisplayValue + " sgr " + s.SuctionGasReturn + " useSGR " + s.UseSGR + " sh " + s.SuctionSuperheat + " liq " + s.LiquidTemperature + " sc " + s.Subcooling + " usesc " + s.UseSubcooling);
			s.UseSGR = true;
			s.LiquidTemperature = s.CondensingTemperature - s.Subcooling;
			s.UseSubcooling = false;
			s.SuctionLinePd = 2;
			s.SystemView = true;
			s.StatusUpdate();
			_o.WriteLine("sel " + s.SelectedBaseModel?.BaseModel.Name + " v " + s.SelectedBaseModel?.DataItem1.DisplayValue + " sv " + s.Conditions.SystemView + " slpd " + s.Conditions.SuctionLinePd + " rows " + string.Join(",", s.SelectionList.Rows.Select(r => r.BaseModel.Name + " " + r.DataItem1.DisplayValue + " " + r.ToolTip)));
		}
	}
}
