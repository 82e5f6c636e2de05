using System.IO;
using System.Drawing;
using Agilent.Vee.AddIn.Utilities;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
	/// <summary>
	/// The "IO.BusMonitor" command: places a bus I/O monitor object, which the object factory knows
	/// by name, where the user clicks in the active window.
	/// </summary>
	class IoBusMonitorCommand : CommandButtonBase
	{
		private const string c_busMonitorObjectName = "BusIOMonitor";

		internal IoBusMonitorCommand()
			: base("IO.BusMonitor")
		{
			m_image = AppController.GetBitmapResourceByName("bmpIoBusMonitor");
			m_toolTipText = Resources.IOBusMonitorCmd_ToolTipText;
			m_toolTipEnabled = true;
		}

		/// <summary>
		/// Objects are added only while the program neither runs nor is paused.
		/// </summary>
		protected override void UpdateStateCore()
		{
			Enabled = !VeerunNativeMethods.dbgGetRunStateIsRunning() && !VeerunNativeMethods.dbgGetRunStateIsPaused();
		}

		protected override void ExecuteCore()
		{
			IVeeObjectFactory factory = (IVeeObjectFactory)ServiceManager.Instance.GetService(typeof(SVeeObjectFactory));
			factory.CreateObjectByNameWithUserPlacement(c_busMonitorObjectName);
		}
	}

	/// <summary>
	/// Creates one kind of extensible object that an add-in supplies: the engine places an object
	/// hosting the class of the add-in's assembly.
	/// </summary>
	class DeviceCreateEvoCommand : RoutedObjcCommand
	{
		internal DeviceCreateEvoCommand(AddInItemConfig itemConfig)
			: base("Device.Evo", MenuItemInfo.GenerateNameFromMenuText(itemConfig.FullClassName))
		{
			Caption = itemConfig.FriendlyName;
			ToolTipText = itemConfig.Description;
			ToolTipEnabled = !string.IsNullOrEmpty(itemConfig.Description);
			if (!string.IsNullOrEmpty(itemConfig.Icon) && File.Exists(itemConfig.Icon))
			{
				Image = Image.FromFile(itemConfig.Icon);
			}
			ExecuteSelectorName = "createEvo:";
			Arg1 = itemConfig.FullClassName;
			Arg2 = itemConfig.AssemblyFilePath;
			IsVisibleWhenSelectorName = "notRunning";
		}
	}
}
