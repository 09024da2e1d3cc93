/*
 * Empty form whose settings come from its resources; messageBoxShow shows an invisible instance of
 * it to own message boxes.
 */
using System.Windows.Forms;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile
{
	public class DummyForm : Form
	{
		private System.ComponentModel.IContainer components = null;
	
		protected override void Dispose(bool disposing)
		{
			if ((disposing && (components != null)))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DummyForm));
			this.SuspendLayout();
			// 
			// DummyForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Font = null;
			this.Name = "DummyForm";
			this.ResumeLayout(false);

		}
		
		public DummyForm()
		{
			InitializeComponent();
		}
	}
}
