namespace BrinoTra.Main.Options
{
	using System.Drawing;
	using System.Windows.Forms;
	using BrinoTra.Main.Options;

public class BaseOptionsControl:UserControl
{
	public virtual OptionsSaveResult Save()
	{
		return OptionsSaveResult.Ok;
	}
	
	private void InitializeComponent()
	{
		// 
		// BaseOptionsControl
		// 
		this.SuspendLayout();
		this.Name = "BaseOptionsControl";
		this.Size = new System.Drawing.Size(157, 178);
		this.ResumeLayout(false);
	}
}
}
