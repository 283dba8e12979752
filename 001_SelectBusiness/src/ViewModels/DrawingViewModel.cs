/*
 * Names a drawing for display and its file. The 3D drawing name starts null, and the other two
 * start empty.
 */
using System;

namespace SelectBusiness.ViewModels
{
 public class DrawingViewModel: ViewModelBase{
  public String DisplayName { get; set; }
  public String FileName { get; set; }
  public String Drawing3dName { get; set; }
  public DrawingViewModel(): base(){
   DisplayName = String.Empty;
   FileName = String.Empty;
   Drawing3dName = null;
  }
 }
}
