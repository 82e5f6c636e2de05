using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

/// <summary>
/// Image editor for an edit-member row that also remembers the chosen file in the row's
/// PropertySpec.StringValue, so the code can load the image from that file.
/// </summary>
public class ImageEditorWithFileName : System.Drawing.Design.ImageEditor
{
	/// <summary>
	/// Cancelling the file dialog keeps the old value.
	/// </summary>
	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.Filter = CreateFilterEntry(this);
			if (dialog.ShowDialog() != DialogResult.OK)
			{
				return value;
			}

			PropertySpecDescriptor descriptor = (context != null) ? context.PropertyDescriptor as PropertySpecDescriptor : null;
			if (descriptor != null)
			{
				descriptor.Spec.StringValue = dialog.FileName;
			}
			return Image.FromFile(dialog.FileName);
		}
	}
}
