/*
 * Lets any raw window handle, set through Handle, serve as an IWin32Window owner.
 */
using System;
using System.Windows.Forms;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile
{
	public class ModalWindow : IWin32Window
	{
	
		public IntPtr Handle{ get; set; }
	}
}
